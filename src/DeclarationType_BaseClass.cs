/*
 * Provides the shared save, load and delete path for declaration-type records that are held in a
 * DataSet table and pushed to SQL Server through one SqlDataAdapter. A derived class supplies the
 * table-specific parts: copying between a DataRow and the FieldName struct, the SQL text, and the
 * command parameters. SaveRecord_DBAdapter stores the dataset, access object and table name in
 * fields and builds or edits the row. UpdateAdapter_DBType then runs Set_MSSQLString before wiring
 * the commands and calling Update. The MYSQL branch does nothing.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

using SolvoRio.Library;
using SolvoRio.Library.DBComponents;

using SolvoRio.Library_Resources;

using SolvoRio.IXNEDEX;
using SolvoRio.IXNEDEX.CDSuite;

namespace SolvoRio.IXNEDEX.CDSuite
{
    public abstract class DeclarationType_BaseClass
    {
        /// <summary>
        /// A single adapter is reused for every save and delete, and its three commands are
        /// replaced on each call.
        /// </summary>
        private SqlDataAdapter CDS_MSSQLDBAdapter = new SqlDataAdapter();

        /// <summary>
        /// SaveRecord_DBAdapter replaces this with the caller's dataset, and UpdateAdapter_DBType
        /// sends changes from this field, so a save must set it first. DeleteRecords never sets it.
        /// </summary>
        private DataSet DBDataset = new System.Data.DataSet();
        private DBMethods DBAccess = new DBMethods();
        private string DBTableName;

        /// <summary>
        /// Recomputed from the database on every save; the mode passed in through CDSKey is read
        /// but then overwritten.
        /// </summary>
        private string EntryMode = "";
        private Appl_MainKey CDS_Key = new Appl_MainKey();

        public struct FieldName
        {
            public string BranchID;
            public string Job_No;

            public bool With_GE;
            public string GE_ExptType;
            public string GE_RefNo;

            public bool With_SP;
            public string SP_ExptType;
            public string SP_RefNo;

            public bool With_STax;
            public string STax_ExptType;
            public string STax_RefNo;
            public string STax_Station;
            public DateTime STax_RegisterDate;
        }


        /// <summary>
        /// Every string is empty, every flag false and the register date
        /// GlobalParameter.DefaultDate, so a record that is not found still yields a blank struct
        /// with no null strings.
        /// </summary>
        public FieldName Init_FieldName()
        {
            FieldName FN_DeclType = new FieldName();
            FN_DeclType.BranchID = "";
            FN_DeclType.Job_No = "";

            FN_DeclType.With_GE = false; FN_DeclType.GE_ExptType = ""; FN_DeclType.GE_RefNo = "";
            FN_DeclType.With_SP = false; FN_DeclType.SP_ExptType = ""; FN_DeclType.SP_RefNo = "";
            FN_DeclType.With_STax = false; FN_DeclType.STax_ExptType = ""; FN_DeclType.STax_RefNo = "";
            FN_DeclType.STax_Station = ""; FN_DeclType.STax_RegisterDate = GlobalParameter.DefaultDate;

            return (FN_DeclType);
        }


        /// <summary>
        /// Quotes in the key are doubled, so AB'C becomes AB''C, and a null branch or job becomes
        /// an empty string. The table name is inserted as given. The result is whatever
        /// DBAccess.FetchRecord reports for this count query.
        /// </summary>
        public bool CheckRecordExist(Appl_MainKey CDSKey, DBMethods DBAccess)
        {
            bool Status = false;

            string SQlText = "Select Count(Job_NO) from " + CDSKey.TableName +
                             " where BranchID = '" + (CDSKey.BranchID ?? "").Replace("'", "''") +
                             "' and Job_NO ='" + (CDSKey.Job_No ?? "").Replace("'", "''") + "'";

            Status = DBAccess.FetchRecord(SQlText);

            return (Status);
        }


        /// <summary>
        /// Searches the already loaded table, not the database, and uses the first row that matches
        /// the trimmed job and branch. With no match the blank struct is returned. A null Job_No or
        /// BranchID throws, and the table must already exist in the dataset.
        /// </summary>
        public FieldName FetchRecord(Appl_MainKey MainKey, DataSet DBDataset)
        {
            string SearchCriteria = "";
            DataRow dr = null;

            string dbTableName = MainKey.TableName;
            FieldName FN_DeclType = new FieldName();
            FN_DeclType = Init_FieldName();

            DataRow[] rows;
            SearchCriteria = " Job_No='" + MainKey.Job_No.Trim().ToString().Replace("'", "''") + 
                             "' and  BranchID ='" + MainKey.BranchID.Trim().Replace("'", "''") + "'";

           rows = DBDataset.Tables[dbTableName].Select(SearchCriteria);
            if (rows.Length > 0)
            {
                dr = rows[0];
                FN_DeclType = Update_FieldName(dr);
            }

            return (FN_DeclType);
        }


        /// <summary>
        /// The existence check runs against the database outside the try block, so its errors reach
        /// the caller. Errors while building rows are shown in a message box and give false. The
        /// ref dataset is never reassigned; its rows are changed in place.
        /// </summary>
        public bool SaveRecord_DBAdapter(Appl_MainKey CDSKey, ref DataSet pDBDataset, DBMethods pDBAccess, FieldName FieldName_Info)
        {
            bool Status = false;
            DataRow dr = null; 

            CDS_Key = CDSKey;
            EntryMode = CDSKey.EntryMode.ToUpper();

            DBDataset = pDBDataset;
            DBAccess = pDBAccess;
            DBTableName = CDSKey.TableName;


            bool Exist = CheckRecordExist(CDSKey, DBAccess);
            // A record is edited whenever the database already has it, even if the caller asked
            // for a new entry, so a repeated save does not insert it twice.
            EntryMode = (Exist) ? "EDIT" : "NEW";

            try
            {
                if(EntryMode == "NEW")
                {
                    dr = DBDataset.Tables[DBTableName].NewRow();
                    SaveTableRow(dr, FieldName_Info);
                    DBDataset.Tables[DBTableName].Rows.Add(dr);
                }
                else
                {
                    string FilterCriteria = "Job_No='" + CDSKey.Job_No.Trim().ToString().Replace("'", "''") +
                                                 "' and  BranchID ='" + CDSKey.BranchID.Trim().Replace("'", "''") + "'";

                    DataRow[] rows = DBDataset.Tables[DBTableName].Select(FilterCriteria);
                    // The row can exist in the database but not yet in the loaded dataset. In that
                    // case a new row is added and marked modified, so the adapter sends an UPDATE.
                    if( rows.Length > 0)
                    {
                        dr = rows[0];
                        SaveTableRow(dr, FieldName_Info);
                    }
                    else
                    {
                        dr = DBDataset.Tables[DBTableName].NewRow();
                        SaveTableRow(dr, FieldName_Info);
                        DBDataset.Tables[DBTableName].Rows.Add(dr);
                        // AcceptChanges first turns the Added row into Unchanged, because
                        // SetModified only accepts an Unchanged row. Left as Added, the row would
                        // be sent as an INSERT.
                        dr.AcceptChanges();
                        dr.SetModified();
                    }
                }

                Status = UpdateAdapter_DBType(DBTableName);
                if (Status == false)
                {
                    return (false);
                }

                Status = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Source + "\n" + err.Message, "Job Header");
                Status = false;
            }

            return (Status);
        }


        /// <summary>
        /// Set_MSSQLString must run before the commands are built, because SetSQLCommand_DBAdapter
        /// reads SQLCmd_String. The adapter sends Added rows through InsertCommand, Modified rows
        /// through UpdateCommand and Deleted rows through DeleteCommand. Any type other than MSSQL
        /// skips the update but still returns true; only an exception gives false.
        /// </summary>
        public bool UpdateAdapter_DBType(string DBTableName)
        {
            bool Status = false;

            try
            {
                Set_MSSQLString(DBTableName);
                SetSQLCommand_DBAdapter(DBTableName);

                switch (DBPara.DBType)
                {
                    case "MSSQL":
                        CDS_MSSQLDBAdapter.Update(DBDataset, DBTableName);  // Send the whole dataset and rows changes will happen here.
                        break;

                    case "MYSQL":
                        break;
                }

                Status = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Source + "\n" + err.Message, "Update Warehouse Adapter");
            }
            return (Status);
        }

        /// <summary>
        /// Each command gets its own parameter set from the derived class. For any type other than
        /// MSSQL, the adapter keeps the commands from the previous call.
        /// </summary>
        private void SetSQLCommand_DBAdapter(string DBTableName)
        {
            switch (DBPara.DBType)
            {
                case "MSSQL":

                    SqlCommand Insert_Cmd = new SqlCommand();
                    Insert_Cmd.CommandText = SQLCmd_String.Insert_SQLString;
                    SetSQLParameter_DBAdapter(ref Insert_Cmd, DBAccess);
                    CDS_MSSQLDBAdapter.InsertCommand = Insert_Cmd;

                    SqlCommand Update_Cmd = new SqlCommand();
                    Update_Cmd.CommandText = SQLCmd_String.Update_SQLString;
                    SetSQLParameter_DBAdapter(ref Update_Cmd, DBAccess);
                    CDS_MSSQLDBAdapter.UpdateCommand = Update_Cmd;

                    SqlCommand Delete_Cmd = new SqlCommand();
                    Delete_Cmd.CommandText = SQLCmd_String.Delete_SQLString;
                    SetSQLParameter_DBAdapter(ref Delete_Cmd, DBAccess);
                    CDS_MSSQLDBAdapter.DeleteCommand = Delete_Cmd;

                    break;
          
                case "MYSQL":
                    break;

            }
        }

        /// <summary>
        /// Derived classes map between one DataRow of their table and FieldName, and supply the SQL
        /// text and parameters for that table.
        /// </summary>
        public abstract FieldName Update_FieldName(DataRow dr);
        public abstract void Set_MSSQLString(string DBTableName);
        public abstract void SaveTableRow(DataRow dr, FieldName DeclarationType_Info);
        public abstract void SetSQLParameter_DBAdapter(ref SqlCommand cmd, DBMethods DBAccess);


        /// <summary>
        /// Removes only rows the caller has already marked deleted. Update pushes every pending
        /// change in pDBDataset's table, and that dataset is used directly rather than stored in
        /// DBDataset.
        /// </summary>
        public bool DeleteRecords(Appl_MainKey CDSKey, DataSet pDBDataset, DBMethods pDBAccess)
        {
            bool Status = false; ;

            DBTableName = CDSKey.TableName;
            DBAccess = pDBAccess;

            try
            {
                Set_MSSQLString(DBTableName);
                SetSQLCommand_DBAdapter(DBTableName);

                switch (DBPara.DBType)
                {
                    case "MSSQL":
                        CDS_MSSQLDBAdapter.Update(pDBDataset, DBTableName);
                        break;

                    case "MYSQL":
                        break;
                }

                Status = true ;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Source + "\n" + err.Message, "Delete Record Adapter");
            }

            return (Status);
        }

    }
}
