/*
 * Base class for warehouse record classes. Each one moves a record between a FieldName struct and
 * a table row in a DataSet, then writes the table's changes to SQL Server. Subclasses supply,
 * through the four abstract members, the column mapping in both directions, the SQL texts and the
 * command parameters. SaveRecord_DBAdapter first asks the database whether the key exists, edits
 * or adds the row to match, then UpdateAdapter_DBType builds the commands and runs the adapter.
 * DeleteRecords runs the same adapter step on a data set whose rows the caller has already
 * changed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using SolvoRio.Library.DBComponents;
using SolvoRio.Library_Resources;

namespace SolvoRio.IXNEDEX.CDSuite
{
    public abstract class Warehouse_BaseClass
    {
        #region " Public Data Structure "

        /// <summary>
        /// One record layout shared by all subclasses. The table comes from the key's TableName, so
        /// the same struct serves whichever table a subclass maps.
        /// </summary>
        public struct FieldName
        {
            public string BranchID;
            public string Job_No;
            public string Code;

            public string Name;

            public string Address1;

            public string Address2;

            public string Address3;

            public string Station;

            public string License_Type;

            public string License_No;

            public string Receipt_No;

            public System.DateTime Register_Date;

            public System.DateTime Deposit_Date;



        }
        #endregion

        private string DBTableName;
        /// <summary>
        /// This class calls the abstract members in a fixed order. Set_MSSQLString runs just before
        /// SetSQLCommand_DBAdapter reads SQLCmd_String. SetSQLParameter_DBAdapter runs once for
        /// each of the three commands. SaveTableRow runs when saving, and Update_FieldName runs
        /// when fetching.
        /// </summary>
        public abstract Warehouse_BaseClass.FieldName Update_FieldName(DataRow dr);
        public abstract void Set_MSSQLString(string DBTableName);
        public abstract void SaveTableRow(DataRow dr, Warehouse_BaseClass.FieldName Warehouse_Info);
        public abstract void SetSQLParameter_DBAdapter(ref SqlCommand cmd, DBMethods DBAccess);

        

        #region " Public Method "
        /// <summary>
        /// Every string starts empty, and both dates start at GlobalParameter.DefaultDate.
        /// </summary>
        public FieldName Init_FieldName()
        {
            FieldName udtFieldName = new FieldName();

            udtFieldName.BranchID = "";
            udtFieldName.Job_No = "";
            udtFieldName.Code = "";
            udtFieldName.Name = "";
            udtFieldName.Address1 = "";
            udtFieldName.Address2 = "";
            udtFieldName.Address3 = "";
            udtFieldName.Station = "";
            udtFieldName.License_Type = "";
            udtFieldName.License_No = "";
            udtFieldName.Receipt_No = "";
            udtFieldName.Register_Date = GlobalParameter.DefaultDate;
            udtFieldName.Deposit_Date = GlobalParameter.DefaultDate;

            
            return udtFieldName;
        }

        /// <summary>
        /// Queries the database directly rather than the data set, counting rows with the key's
        /// branch and job number. DBAccess.FetchRecord turns that query into the returned flag.
        /// Quotes in the key values are doubled by SqlQuote, but the table name is used as given.
        /// </summary>
        public bool CheckRecordExist(Appl_MainKey CDSKey, DBMethods DBAccess)
        {
            bool Result = false;
            string strSQL;

            strSQL = "Select Count(Job_NO) from " +
                        CDSKey.TableName +
                        " where BranchID = '" + SqlQuote(CDSKey.BranchID) + "' and Job_NO ='" + SqlQuote(CDSKey.Job_No) + "'";
            
            Result = DBAccess.FetchRecord(strSQL);
            
            return  Result;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted SQL literal; for example,
        /// a'b becomes a''b. A null value stays null, and string concatenation then treats it as
        /// empty.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Searches only the rows already loaded for the key's table. The first match is mapped by
        /// the subclass's Update_FieldName; with no match, the Init_FieldName defaults are
        /// returned.
        /// </summary>
        public FieldName FetchRecord(Appl_MainKey MainKey, DataSet DBDataset)
        {
            string sSQLString = "";
            DataRow dr = null;
            string tmpDBTableName = MainKey.TableName;
            FieldName udtFieldName = new FieldName();

            udtFieldName = Init_FieldName();

            sSQLString = " Job_No='" + SqlQuote(MainKey.Job_No.Trim().ToString()) + "' and  " +"BranchID ='" + SqlQuote(MainKey.BranchID.Trim()) + "'";

            DataRow[] CDRow = DBDataset.Tables[tmpDBTableName].Select(sSQLString);

            if (CDRow.Length > 0)
            {
                dr = CDRow[0];
                udtFieldName = Update_FieldName(dr);

            }
            return udtFieldName;

        }

        /// <summary>
        /// The entry mode from the key is stored and then replaced by the database check, so a key
        /// already in the database is saved as an edit and any other key as an insert.
        /// CheckRecordExist and the ToUpper call run before the try block, so their exceptions
        /// reach the caller instead of the message box.
        /// </summary>
        public bool SaveRecord_DBAdapter(Appl_MainKey CDSKey, ref DataSet pDBDataset, DBMethods pDBAccess, FieldName FieldName_Info)
        {
            bool Result = false;
            DataRow dr = null;

            CDS_Key = CDSKey;
            EntryMode = CDSKey.EntryMode.ToUpper();
            
            DBDataset = pDBDataset;
            DBAccess = pDBAccess;

            DBTableName = CDSKey.TableName;
            bool Flag = CheckRecordExist(CDSKey, DBAccess);

            EntryMode = Flag ? "EDIT" : "NEW";
            
            try
            {
                if (EntryMode == "NEW")
                {
                    dr = DBDataset.Tables[DBTableName].NewRow();
                    SaveTableRow(dr, FieldName_Info);
                    DBDataset.Tables[DBTableName].Rows.Add(dr);
                }
                else
                {
                    // The data set may not hold the database row yet; then a new row is added
                    // here and marked modified, so the adapter updates the database's row.
                    string sSQLString = "Job_No='" + SqlQuote(CDSKey.Job_No.Trim().ToString()) + "' and  " +
                                        "BranchID ='" + SqlQuote(CDSKey.BranchID.Trim()) + "'";

                    DataRow[] CDRow = DBDataset.Tables[DBTableName].Select(sSQLString);

                    if (CDRow.Length > 0)
                    {
                        dr = CDRow[0];
                        SaveTableRow(dr, FieldName_Info);
                    }
                    else
                    {
                        dr = DBDataset.Tables[DBTableName].NewRow();
                        SaveTableRow(dr, FieldName_Info);
                        DBDataset.Tables[DBTableName].Rows.Add(dr);
                        // AcceptChanges makes the new row Unchanged and records its values as the
                        // Original version, which lets SetModified mark it. Any parameter bound to
                        // the Original version then reads this row's own values.
                        dr.AcceptChanges();
                        dr.SetModified();
                    }

                }

                if (!UpdateAdapter_DBType(DBTableName))
                {
                    Result = false;
                }
                else
                {
                    Result = true;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + "\n" + ex.Message, "Job Header");
                Result = false;
            }

            return Result;
        }

        /// <summary>
        /// Public, but it relies on DBDataset and DBAccess, which are set by SaveRecord_DBAdapter;
        /// DeleteRecords sets only DBAccess. Any exception is shown in a message box and returns
        /// false.
        /// </summary>
        public bool UpdateAdapter_DBType(string DBTableName)
        {
            bool Result = false;

            try
            {
                Set_MSSQLString(DBTableName);
                SetSQLCommand_DBAdapter(DBTableName);

                switch (DBPara.DBType)
                {
                    case "MSSQL":
                        CDS_MSSQLDBAdapter.Update(DBDataset, DBTableName);
                        break;
                    case "MYSQL":
                        break;
                }

                Result = true;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + "\n" + ex.Message, "Update Warehouse Adapter");
            }

            return Result;
        }

        private void SetSQLCommand_DBAdapter(string DBTableName)
        {
            SqlCommand cmd_Insert;
            SqlCommand cmd_Update;
            SqlCommand cmd_Delete;

            switch (DBPara.DBType)
            {
                case "MSSQL":
                    cmd_Insert = new SqlCommand();
                    cmd_Insert.CommandText = SQLCmd_String.Insert_SQLString;
                    SetSQLParameter_DBAdapter(ref cmd_Insert, DBAccess);
                    CDS_MSSQLDBAdapter.InsertCommand = cmd_Insert;

                    cmd_Update = new SqlCommand();
                    cmd_Update.CommandText = SQLCmd_String.Update_SQLString;
                    SetSQLParameter_DBAdapter(ref cmd_Update, DBAccess);
                    CDS_MSSQLDBAdapter.UpdateCommand = cmd_Update;

                    cmd_Delete = new SqlCommand();
                    cmd_Delete.CommandText = SQLCmd_String.Delete_SQLString;
                    SetSQLParameter_DBAdapter(ref cmd_Delete, DBAccess);
                    CDS_MSSQLDBAdapter.DeleteCommand = cmd_Delete;
                    break;
                case "MYSQL":
                    break;
            }
        }

        /// <summary>
        /// Stores the caller's DBAccess so the commands get a connection, but passes the caller's
        /// data set straight to the adapter without storing it. Rows the caller marked as deleted
        /// go through the delete command. Any added or modified rows in that table are sent through
        /// the insert and update commands too.
        /// </summary>
        public bool DeleteRecords(Appl_MainKey CDSKey, DataSet pDBDataset, DBMethods pDBAccess)
        {
            bool Result = false;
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

                Result = true;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + "\n" + ex.Message, "Delete Record Adapter");
            }

            return Result;
        }

        #endregion

        /// <summary>
        /// The commands are rebuilt before each adapter update, both in UpdateAdapter_DBType and in
        /// DeleteRecords.
        /// </summary>
        private SqlDataAdapter CDS_MSSQLDBAdapter = new SqlDataAdapter();

        private DataSet DBDataset = new DataSet();
        private DBMethods DBAccess = new DBMethods();
        private string EntryMode = "";
        private Appl_MainKey CDS_Key = new Appl_MainKey();

       }
}
