/*
 * Reads and writes one trade party of a job between a DataSet and the database, keyed by branch,
 * job number and a one-character type. FetchRecord and Update_FieldName copy a matched row into a
 * FieldName value. SaveRecord_DBAdapter stores BP_Type from the key, edits or adds the row through
 * SaveTableRow, and then Update_DBAdapterType writes the SQL texts into SQLCmd_String, builds
 * commands from them and sends the table's changes. BP_Type steers which optional columns are
 * filled, which statements are written and which extra parameters are added: type 1 adds Org_Type
 * and ROC_No, and type 3 adds ROC_No and Agent_Code.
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
    public class JobTrader_BaseClass
    {
        #region "Variables "

        /// <summary>
        /// Per-instance state read by the private helpers, which take no arguments for it.
        /// SaveRecord_DBAdapter sets all of it, and DeleteRecords sets all but BP_Type.
        /// </summary>
        private System.Data.DataSet DBDataset = new System.Data.DataSet();
        private DBMethods DBAccess = new DBMethods();
        private string EntryMode = string.Empty;
        private string DBTableName;
        /// <summary>
        /// Taken from CDSKey.Type on save. Until then it is null, which sends every BP_Type switch
        /// to its default case.
        /// </summary>
        private string BP_Type;
        private SqlDataAdapter CDS_MSSQLDBAdapter = new SqlDataAdapter();
        

        #endregion

        #region "Define Structure for Common Fields"

        /// <summary>
        /// Ten columns held as strings. Org_Type, ROC_No and Agent_Code are written back only for
        /// the types that use them.
        /// </summary>
        public struct FieldName
        {
            public string Job_No;
            public string BranchID;
            public string Name;
            public string BP_Type;
            public string Address1;
            public string Address2;
            public string Address3;
            public string ROC_No;
            public string Org_Type;
            public string Agent_Code;


        }

        #endregion

        #region "Initialize Variables/Fields"

        /// <summary>
        /// Empty strings rather than nulls, since SaveTableRow calls ToString on each field. Being
        /// private, these defaults reach outside code only through FetchRecord.
        /// </summary>
        private FieldName Init_FieldName()
        {

            FieldName JobTrader_Info = new FieldName();
            JobTrader_Info.Job_No = "";
            JobTrader_Info.BranchID = "";
            JobTrader_Info.Name = "";
            JobTrader_Info.BP_Type = "";
            JobTrader_Info.Address1 = "";
            JobTrader_Info.Address2 = "";
            JobTrader_Info.Address3 = "";
            JobTrader_Info.ROC_No = "";
            JobTrader_Info.Org_Type = "";
            JobTrader_Info.Agent_Code = "";
            return JobTrader_Info;
        }

        #endregion

        //Create a function to get the information dataset/Datatable
        #region "Function to Fetch BusinessPrtner table"
        public FieldName FetchRecord(Appl_MainKey MainKey, DataSet DBDataset)
        {
            // With no match, the empty defaults come back. The Type term takes MainKey.TableKey1,
            // whereas the save lookup takes CDSKey.Type, so for reads the caller puts the type in
            // TableKey1.
            string strFilter = "";
            DataRow dr = null;
            FieldName JobTrader_Info = new FieldName();
            JobTrader_Info = Init_FieldName();

            string tableName = MainKey.TableName;

            // Key values are placed inside quotes in a DataTable filter expression, so a quote in
            // the job or branch is doubled.
            strFilter = "Job_No='" + MainKey.Job_No.Trim().ToString().Replace("'", "''")
                       + "' and  BranchID ='" + MainKey.BranchID.Trim().Replace("'", "''")
                       + "' and  Type ='" + MainKey.TableKey1 + "'";
            // Only the first matching row is copied into the result.
            DataRow[] Records = DBDataset.Tables[tableName].Select(strFilter);

            if (Records.Length > 0)
            {
                dr = Records[0];
                JobTrader_Info = Update_FieldName(dr);
            }

            return JobTrader_Info;
        }



        #endregion

        #region "Structure Tablerow to FieldName"

        /// <summary>
        /// Copies a row into the structure.
        /// </summary>
        private FieldName Update_FieldName(DataRow dr)
        {
            // Starts from Init_FieldName and reads all ten columns whatever the type. DBNull
            // columns, such as Agent_Code on a type 1 row, become empty strings.
            FieldName JobTrader_Info = new FieldName();
            JobTrader_Info = Init_FieldName();

            //Update common fields
            JobTrader_Info.BranchID = dr["BranchID"].ToString();
            JobTrader_Info.Job_No = dr["Job_No"].ToString().Trim();
            JobTrader_Info.Name = dr["NAME"].ToString().Trim();
            JobTrader_Info.BP_Type = dr["TYPE"].ToString().Trim();
            JobTrader_Info.Address1 = dr["Address1"].ToString().Trim();
            JobTrader_Info.Address2 = dr["Address2"].ToString().Trim();
            JobTrader_Info.Address3 = dr["Address3"].ToString().Trim();
            JobTrader_Info.ROC_No = dr["ROC_No"].ToString().Trim();
            JobTrader_Info.Agent_Code = dr["Agent_Code"].ToString().Trim();
            JobTrader_Info.Org_Type = dr["Org_Type"].ToString().Trim();

            return JobTrader_Info;
        }

        #endregion
        #region "Structure FieldName to Tablerow"
        /// <summary>
        /// The optional columns follow the BP_Type field, not JobTrader_Info.BP_Type, so
        /// SaveRecord_DBAdapter must have set it first. For example, with type 3, ROC_NO and
        /// Agent_Code are written and Org_Type keeps whatever the row already held.
        /// </summary>
        private void SaveTableRow(DataRow dr, FieldName JobTrader_Info)
        {
            //Update common fields

            dr["BranchID"] = JobTrader_Info.BranchID.ToString().Trim();
            dr["Job_No"] = JobTrader_Info.Job_No.ToString().Trim();
            dr["Type"] = JobTrader_Info.BP_Type.ToString().Trim();
            dr["Name"] = JobTrader_Info.Name.ToString().Trim();
            dr["ADDRESS1"] = JobTrader_Info.Address1.ToString().Trim();
            dr["ADDRESS2"] = JobTrader_Info.Address2.ToString().Trim();
            dr["ADDRESS3"] = JobTrader_Info.Address3.ToString().Trim();

            switch (BP_Type)
            {
                case "1": //Classify as Company 
                    dr["ROC_NO"] = JobTrader_Info.ROC_No.ToString().Trim();
                    dr["Org_Type"] = JobTrader_Info.Org_Type.ToString().Trim();
                    break;
                case "3": //Classify as customHouseAgent 
                    dr["ROC_NO"] = JobTrader_Info.ROC_No.ToString().Trim();
                    dr["Agent_Code"] = JobTrader_Info.Agent_Code.ToString().Trim();
                    break;
                default:
                    break;


            }
        }

        #endregion

        #region "save Job Trader Information"
        //Use to save the JobTrader table
        public bool SaveRecord_DBAdapter(Appl_MainKey CDSKey, ref System.Data.DataSet pDataSet, DBMethods pDBAccess,
                                                FieldName JobTrader_Info)
        {
            bool Status = false;            
           
            DataRow dr = null;
            string strFilter = "";
           
            // EntryMode is upper-cased but not trimmed, so only the exact text NEW adds a row
            // without first looking for one.
            EntryMode = CDSKey.EntryMode.ToUpper();
            // BP_Type must be set before SaveTableRow and the command building below, because all
            // of them switch on it.
            BP_Type = CDSKey.Type;

            DBAccess = pDBAccess;
            DBDataset = pDataSet;

            DBTableName = CDSKey.TableName;
            
            try
            {
                if (EntryMode == "NEW")
                {
                    dr = DBDataset.Tables[DBTableName].NewRow();
                    SaveTableRow(dr, JobTrader_Info);
                    DBDataset.Tables[DBTableName].Rows.Add(dr);

                }
                else
                {
                   
                    // The edit lookup filters on Job_No, BranchID and Type, as the update and
                    // delete key on the type.
                    strFilter = "Job_No ='" + CDSKey.Job_No.Trim().ToString().Replace("'", "''")
                        + "' and  BranchID ='" + CDSKey.BranchID.Trim().Replace("'", "''") + "' and  Type ='" + CDSKey.Type + "'";

                    DataRow[] Records = DBDataset.Tables[DBTableName].Select(strFilter);

                    if (Records.Length > 0)
                    {
                        dr = Records[0];
                        SaveTableRow(dr, JobTrader_Info);
                    }
                    else
                    {
                        // A row added in edit mode stays in the Added state, so the adapter sends
                        // it as an INSERT.
                        dr = DBDataset.Tables[DBTableName].NewRow();
                        SaveTableRow(dr, JobTrader_Info);
                        DBDataset.Tables[DBTableName].Rows.Add(dr);
                    }
                }
                // Update_DBAdapterType reports its own exceptions and returns false, which arrives
                // here as a false Status.
                if (!Update_DBAdapterType(DBTableName))
                {
                    Status = false;
                }
                else
                    Status = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + "\n" + ex.Message, "Update Business Partner");
                Status = false;
            }
            return Status;
        }
        
        #endregion
        /// <summary>
        /// Order matters: SetMSSQL_String must fill SQLCmd_String before SetSQLCommand_DBAdapter
        /// copies those texts into the commands. All pending rows of the table are sent. For a
        /// DBType other than MSSQL nothing is written, yet Status is still true.
        /// </summary>
        private bool Update_DBAdapterType(string DBTableName) 
        {
            bool Status = false;

            try
            {
                SetMSSQL_String();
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
                MessageBox.Show(ex.Source + "\n" + ex.Message, "Update BP Adapter");
            }

            return Status;
        }
        #region "Set MSSQL Strings"
        /// <summary>
        /// Writes into SQLCmd_String, which is reached through its class name and so is shared; the
        /// texts stay until the next assignment from any class. The table name comes from the
        /// DBTableName field. Insert and update list nine columns for types 1 and 3 and seven for
        /// any other type.
        /// </summary>
        private void SetMSSQL_String()
        {
            
            switch (BP_Type)
            {
                case "1": //Classify as Company 

                    SolvoRio.Library_Resources.SQLCmd_String.Insert_SQLString = "INSERT INTO " + DBTableName +
                        " (BranchID, Job_No, Type, Name, Address1, Address2, Address3, Org_Type, ROC_No)"
                        + " VALUES  (@BranchID, @Job_No, @Type, @Name, @Address1, "
                         + " @Address2, @Address3, @Org_Type, @ROC_No)";

                    SolvoRio.Library_Resources.SQLCmd_String.Update_SQLString = "UPDATE " + DBTableName + " SET Job_No=@Job_No, Type=@Type, Name=@Name, " +
                        " Address1=@Address1, Address2 = @Address2,  Address3 = @Address3," +
                          " Org_Type = @Org_Type, ROC_No=@ROC_No " +
                            " WHERE (BranchID = @OriginalBranchID and Job_No = @OriginalJob_No and Type = @OriginalType) ";



                    break;


                case "3": //Classify as customHouseAgent 

                    SolvoRio.Library_Resources.SQLCmd_String.Insert_SQLString = "INSERT INTO " + DBTableName +
                        " (BranchID, Job_No, Type, Name, Address1, Address2, Address3, ROC_No, Agent_Code)"
                        + " VALUES  (@BranchID, @Job_No, @Type, @Name, @Address1, "
                         + " @Address2, @Address3, @ROC_No, @Agent_Code)";

                    SolvoRio.Library_Resources.SQLCmd_String.Update_SQLString = "UPDATE " + DBTableName + " SET Job_No=@Job_No, Type = @Type, Name = @Name, " +
                        " Address1=@Address1, Address2=@Address2,Address3=@Address3, " +
                          " ROC_No=@ROC_No, Agent_Code=@Agent_Code " +
                            " WHERE (BranchID = @OriginalBranchID and Job_No = @OriginalJob_No and Type = @OriginalType) ";

                    break;

                default:

                    SolvoRio.Library_Resources.SQLCmd_String.Insert_SQLString = "INSERT INTO " + DBTableName +
                          " (BranchID, Job_No, Type, Name, Address1, Address2,Address3)"
                         + " VALUES  (@BranchID, @Job_No, @Type, @Name, @Address1, @Address2, @Address3)";
                    SolvoRio.Library_Resources.SQLCmd_String.Update_SQLString = "UPDATE " + DBTableName + " SET Job_No=@Job_No, Type=@Type, Name=@Name, " +
                        " Address1=@Address1, Address2=@Address2, Address3=@Address3" +
                            " WHERE (BranchID = @OriginalBranchID and Job_No = @OriginalJob_No and Type = @OriginalType) ";
                    break;
            }

            // The delete text is the same for every type and matches only on the Original values
            // of the three key columns.
            SolvoRio.Library_Resources.SQLCmd_String.Delete_SQLString = "DELETE FROM " + DBTableName +
                    " WHERE (BranchID = @OriginalBranchID and Job_No = @OriginalJob_No and Type = @OriginalType) ";
        }
        #endregion
        #region "SetSQLCommand Functions for  MSSQL AND MYSQL datbase"
        /// <summary>
        /// Every command gets the same parameter set, built from BP_Type, and only the MSSQL case
        /// assigns commands.
        /// </summary>
        private void SetSQLCommand_DBAdapter(string DBTableName)
        {
            SqlCommand Cmd;


            switch (DBPara.DBType)
            {
                case "MSSQL":
                    Cmd = new SqlCommand();
                    Cmd.CommandText = SolvoRio.Library_Resources.SQLCmd_String.Insert_SQLString;
                    SetSQLParameter_DBAdapter(ref Cmd);
                    CDS_MSSQLDBAdapter.InsertCommand = Cmd;

                    Cmd = new SqlCommand();
                    Cmd.CommandText = SolvoRio.Library_Resources.SQLCmd_String.Update_SQLString;
                    SetSQLParameter_DBAdapter(ref Cmd);
                    CDS_MSSQLDBAdapter.UpdateCommand = Cmd;

                    Cmd = new SqlCommand();
                    Cmd.CommandText = SolvoRio.Library_Resources.SQLCmd_String.Delete_SQLString;
                    SetSQLParameter_DBAdapter(ref Cmd);
                    CDS_MSSQLDBAdapter.DeleteCommand = Cmd;

                    break;

                case "MYSQL":
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Adds ten parameters for any type; types 1 and 3 each add two more, giving twelve. The
        /// connection is taken from DBAccess, so the caller's DBMethods must already be stored
        /// there.
        /// </summary>
        private void SetSQLParameter_DBAdapter(ref SqlCommand cmd)
        {
            cmd.Parameters.Clear();
            cmd.Connection = DBAccess.MSSQLConnection;
            cmd.CommandType = CommandType.Text;

            // The last argument names the DataRow column whose value the adapter copies into the
            // parameter for each row it sends.
            cmd.Parameters.Add(new SqlParameter("@BranchID", SqlDbType.Char, 5, "BranchID"));
            cmd.Parameters.Add(new SqlParameter("@Job_No", SqlDbType.Char, 10, "Job_No"));
            cmd.Parameters.Add(new SqlParameter("@Type", SqlDbType.Char, 1, "Type"));
            cmd.Parameters.Add(new SqlParameter("@Name", SqlDbType.Char, 35, "Name"));
            cmd.Parameters.Add(new SqlParameter("@Address1", SqlDbType.Char, 35, "Address1"));
            cmd.Parameters.Add(new SqlParameter("@Address2", SqlDbType.Char, 35, "Address2"));
            cmd.Parameters.Add(new SqlParameter("@Address3", SqlDbType.Char, 35, "Address3"));

            // These "Original" parameters use the values the row had when it was loaded or last
            // saved, so a row whose Job_No or Type is changed is looked up by its old key.
            cmd.Parameters.Add(new SqlParameter("@OriginalBranchID", SqlDbType.Char, 5, "BranchID")).SourceVersion = DataRowVersion.Original;
            cmd.Parameters.Add(new SqlParameter("@OriginalJob_No", SqlDbType.Char, 10, "Job_No")).SourceVersion = DataRowVersion.Original;
            cmd.Parameters.Add(new SqlParameter("@OriginalType", SqlDbType.Char, 1, "Type")).SourceVersion = DataRowVersion.Original;
            // The type 1 and type 3 statements name these extra parameters, so this switch must
            // match the one in SetMSSQL_String; SQL Server rejects a statement that refers to a
            // parameter that is not supplied.
            switch (BP_Type)
            {
                case "1": //Classify as Company 
                    cmd.Parameters.Add(new SqlParameter("@Org_Type", SqlDbType.Char, 1, "Org_Type"));
                    cmd.Parameters.Add(new SqlParameter("@ROC_No", SqlDbType.Char, 17, "ROC_No"));
                    break;
                case "3": //Classify as customHouseAgent 
                    cmd.Parameters.Add(new SqlParameter("@ROC_No", SqlDbType.Char, 17, "ROC_No"));
                    cmd.Parameters.Add(new SqlParameter("@Agent_Code", SqlDbType.Char, 6, "Agent_Code"));
                    break;
                default:
                    break;
            }

        }
        #endregion

        #region Delete from database

        //use to delete
        public bool DeleteRecords(DataSet pDBDataset, DBMethods pDBAccess, string pTableName)
        {
            // Takes the table name as an argument and leaves BP_Type as the last save set it. The
            // statements and parameters therefore follow that type, or the seven-column default if
            // this instance has not yet saved. Rows deleted in pDBDataset are sent together with
            // any other pending changes in that table.
            bool Status = false;

            //Initialization
            DBTableName = pTableName;
            DBAccess = pDBAccess;

            try
            {
                SetMSSQL_String();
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
                MessageBox.Show(ex.Source + "\n" + ex.Message, "Update BP Adapter");
            }
            return Status;
        }
        #endregion
    }
}
