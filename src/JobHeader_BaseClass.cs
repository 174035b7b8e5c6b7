/*
 * Base for job header storage: it reads a header row from a DataSet into a FieldName value and
 * writes one back through a SqlDataAdapter. Derived classes supply, through the abstract members,
 * the row-to-struct and struct-to-row copies, the SQL texts and the command parameters. A save
 * sets the DataSet, DBMethods and table name fields, then adds or edits the row according to the
 * key's EntryMode. UpdateAdapter_DBType then calls Set_MSSQLString, builds commands from the texts
 * in SQLCmd_String and sends the table's changes.
 */
#region "Using"
using System;
using System.Windows.Forms;
using System.Resources;
using System.Data.SqlClient;
using System.Data;
using SolvoRio.Library.DBComponents;
using SolvoRio.Library_Resources;

#endregion
namespace SolvoRio.IXNEDEX.CDSuite
{
    public abstract class JobHeader_BaseClass
    {
        #region "Variables "

        /// <summary>
        /// Each save or delete replaces these fields, and UpdateAdapter_DBType and
        /// SetSQLCommand_DBAdapter read them later. A direct call to UpdateAdapter_DBType therefore
        /// uses whatever the last save left.
        /// </summary>
        private System.Data.DataSet DBDataset = new System.Data.DataSet();
        private DBMethods DBAccess = new DBMethods();
        private string EntryMode = string.Empty;
        private string DBTableName;
        private SqlDataAdapter CDS_MSSQLDBAdapter = new SqlDataAdapter();
        private Appl_MainKey CDS_Key = new Appl_MainKey();        

        #endregion

        #region "Define Structure for Common Fields"

        /// <summary>
        /// Ten header columns. When built by Init_FieldName, the two dates start at
        /// GlobalParameter.DefaultDate instead of DateTime's default.
        /// </summary>
        public struct FieldName
        {
            public string BranchID;
            public string Job_No;
            public DateTime Open_Date;
            public string Trx_Type;
            public string Transport_Mode;
            public string Shipment_Type;
            public DateTime Shipment_Date;
            public string LT_Code;
            public string OT_Code;
            public string Applicant;

        }

        #endregion

        #region "Initialize Variables/Fields"

        public FieldName Init_FieldName()
        {

            FieldName JobHeader_Info = new FieldName();
            JobHeader_Info.BranchID = "";
            JobHeader_Info.Job_No = "";
            JobHeader_Info.Open_Date = GlobalParameter.DefaultDate;
            JobHeader_Info.Trx_Type = "";
            JobHeader_Info.Transport_Mode = "";
            JobHeader_Info.Shipment_Type = "";
            JobHeader_Info.Shipment_Date = GlobalParameter.DefaultDate;
            JobHeader_Info.LT_Code = "";
            JobHeader_Info.OT_Code = "";
            JobHeader_Info.Applicant = "";            
            return JobHeader_Info;
        }
        #endregion       
        
        #region "Functions to Check whethe Key Exist"
        
         /// <summary>
         /// Matches on BranchID and Job_No only and returns the result of FetchRecord unchanged.
         /// </summary>
         public bool CheckRecordExist(Appl_MainKey CDSKey, DBMethods DBAccess)
        {
            bool RecordExist = false;
            //Check whether same entry record exist, pass to database function and check
            string strSQL = "Select Count(Job_NO) from " + CDSKey.TableName + " where BranchID = '"
                            + EscapeSqlValue(CDSKey.BranchID) + "' and Job_NO ='" + EscapeSqlValue(CDSKey.Job_No) + "'";

            

            RecordExist = DBAccess.FetchRecord(strSQL);
            return RecordExist;
        }

         private static string EscapeSqlValue(string value)
         {
             return value == null ? null : value.Replace("'", "''");
         }
        #endregion

         #region "Function to Fetch Job Header table"
         //Create a function to get the information dataset/Datatable
         public JobHeader_BaseClass.FieldName FetchRecord(Appl_MainKey MainKey, DataSet DBDataset)
         {
             // With no match, the Init_FieldName defaults are returned. With several matches, only
             // the first is copied through the derived Update_FieldName.
             string strFilter = "";
             DataRow dr = null;
             JobHeader_BaseClass.FieldName JobHeader_ClassInfo = new JobHeader_BaseClass.FieldName();

             //Declaration
            string tableName = MainKey.TableName;

            JobHeader_ClassInfo = Init_FieldName();

            // The values are trimmed and their quotes doubled, as in the count query.
            strFilter = " Job_No='" + EscapeSqlValue(MainKey.Job_No.Trim().ToString())
                       + "' and  BranchID ='" + EscapeSqlValue(MainKey.BranchID.Trim()) + "'";
            DataRow[] Records = DBDataset.Tables[tableName].Select(strFilter);
            if (Records.Length > 0)
            {
                dr = Records[0];
                JobHeader_ClassInfo = Update_FieldName(dr);
            }          
            
            return JobHeader_ClassInfo;
        }

        #endregion
        #region User function to be overide by derived classes

        //1 Structure the table row to FieldName
        public abstract FieldName Update_FieldName(DataRow dr);

        /// <summary>
        /// Must put the insert, update and delete texts into SQLCmd_String, because
        /// SetSQLCommand_DBAdapter reads them right after this call.
        /// </summary>
        public abstract void Set_MSSQLString(string DBTableName);
        /// <summary>
        /// Runs on both new and existing rows before the adapter is called, so the columns it sets
        /// decide what the commands send.
        /// </summary>
        public abstract void SaveTableRow(DataRow dr, FieldName JobHeader_Info);
        //2 Set the parameters of the insert, update and delete SQLCommand
        public abstract void SetSQLParameter_DBAdapter(ref SqlCommand cmd, DBMethods DBAccess);

        #endregion
        #region "save Job Header Information"
        //Use to save the table
         public bool SaveRecord_DBAdapter(Appl_MainKey CDSKey, ref DataSet pDBDataset, DBMethods pDBAccess,
                                               FieldName JobHeader_Info)
        {
            bool Status = false;
            DataRow dr = null;
            CDS_Key = CDSKey;
            // EntryMode is upper-cased but not trimmed, so "new" takes the insert path while "new
            // " with a trailing space takes the edit path.
            EntryMode = CDSKey.EntryMode.ToUpper();
            
            DBDataset = pDBDataset;
            DBAccess = pDBAccess;
            DBTableName = CDSKey.TableName;
           
            try
            {
                if (EntryMode == "NEW")
                {
                    dr = DBDataset.Tables[DBTableName].NewRow();
                    SaveTableRow(dr, JobHeader_Info);
                    DBDataset.Tables[DBTableName].Rows.Add(dr);
                }

                else
                {
                    string strFilter = "Job_No='" + EscapeSqlValue(CDSKey.Job_No.Trim().ToString())
                       + "' and  BranchID ='" + EscapeSqlValue(CDSKey.BranchID.Trim()) + "'" ;

                    DataRow[] Records = DBDataset.Tables[DBTableName].Select(strFilter);

                    if (Records.Length > 0)
                    {
                        dr = Records[0];
                        SaveTableRow(dr, JobHeader_Info);
                    }
                    else
                    {
                        // Unlike an edited existing row, this row stays in the Added state, so the
                        // adapter sends INSERT for it even in edit mode.
                        dr = DBDataset.Tables[DBTableName].NewRow();
                        SaveTableRow(dr, JobHeader_Info);
                        DBDataset.Tables[DBTableName].Rows.Add(dr);
                    }
                }

                // A false result here has already shown its own message, since
                // UpdateAdapter_DBType catches its exceptions.
                if (!UpdateAdapter_DBType(DBTableName))
                {
                    Status = false;
                }
                else
                    Status = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + "\n" + ex.Message, "Job Header");
                Status = false;
            }
            return Status;
        }
        #endregion
         /// <summary>
         /// Public, so it can send changes made to DBDataset after a save. The commands are rebuilt
         /// on every call. Only MSSQL writes anything, while other DBTypes still return true.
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
                        CDS_MSSQLDBAdapter.Update(DBDataset, DBTableName);
                        break;

                    case "MYSQL":
                        break;
                    default:
                        break;
                }
                Status = true;
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + "\n" + ex.Message, "Update Job Header Adapter");
            }

            return Status;
        }

        #region "SetSQLCommand Functions for  MSSQL AND MYSQL datbase"
        /// <summary>
        /// The command texts are whatever was last assigned to the shared SQLCmd_String members.
        /// Each command gets the derived class's parameters and the DBAccess connection.
        /// </summary>
        private void SetSQLCommand_DBAdapter(string DBTableName)
        {
            SqlCommand Cmd;

            switch (DBPara.DBType)
            {
                case "MSSQL":
                    Cmd = new SqlCommand();
                    Cmd.CommandText = SolvoRio.Library_Resources.SQLCmd_String.Insert_SQLString;
                    SetSQLParameter_DBAdapter(ref Cmd, DBAccess);
                    CDS_MSSQLDBAdapter.InsertCommand = Cmd;

                    Cmd = new SqlCommand();
                    Cmd.CommandText = SolvoRio.Library_Resources.SQLCmd_String.Update_SQLString;
                    SetSQLParameter_DBAdapter(ref Cmd, DBAccess);
                    CDS_MSSQLDBAdapter.UpdateCommand = Cmd;

                    Cmd = new SqlCommand();
                    Cmd.CommandText = SolvoRio.Library_Resources.SQLCmd_String.Delete_SQLString;
                    SetSQLParameter_DBAdapter(ref Cmd, DBAccess);
                    CDS_MSSQLDBAdapter.DeleteCommand = Cmd;

                    break;

                case "MYSQL":
                    break;
                default:
                    break;
            }
        }
        #endregion
        #region "Delete specifice Record from Dataset"
        /// <summary>
        /// Sends rows the caller has already deleted in pDBDataset, along with any other pending
        /// changes in that table. The DataSet is used directly and is not stored in DBDataset.
        /// </summary>
        public bool DeleteRecords(Appl_MainKey CDSKey, DataSet pDBDataset, DBMethods pDBAccess)
        {
            bool Status = false;
            //Initialization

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
                    default:
                        break;
                }
                
                Status = true;
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + "\n" + ex.Message, "Delete Record Adapter");
            }
            return Status;
        }
        #endregion
    }
}
