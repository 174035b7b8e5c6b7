/*
 * Saves one container row of a job through a SqlDataAdapter. The caller passes an Appl_MainKey,
 * the DataSet holding the table, a DBMethods connection and a FieldName value with the column
 * data. SaveRecord_DBAdapter runs a count query to learn whether the key exists in the database,
 * edits or adds the matching row in the DataSet, and then UpdateAdapter_DBType builds the insert,
 * update and delete commands and sends the table's changes. DeleteRecords_DBAdapter sends rows the
 * caller has already marked deleted through the same commands. The DataSet, DBMethods and table
 * name are kept in fields between calls, so each public save or delete sets them first.
 */
#region "Using"
using System;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data;
using SolvoRio.Library.DBComponents;
using SolvoRio.Library_Resources;

#endregion

namespace SolvoRio.IXNEDEX.CDSuite
{
    public class JobContainer_BaseClass
    {
        #region "Variables"

        /// <summary>
        /// DBDataset, DBAccess and DBTableName start as placeholders and are replaced from the
        /// caller's arguments in SaveRecord_DBAdapter. UpdateAdapter_DBType and
        /// SetSQLParameter_DBAdapter read them, so they must be set before those run.
        /// </summary>
        private System.Data.DataSet DBDataset = new System.Data.DataSet();
        private DBMethods DBAccess = new DBMethods();
        private string EntryMode = string.Empty;
        private string DBTableName;
        /// <summary>
        /// There is one adapter per instance, and its three commands are rebuilt on every save or
        /// delete, so they target the table name of the latest call.
        /// </summary>
        private SqlDataAdapter CDS_MSSQLDBAdapter = new SqlDataAdapter();
        private Appl_MainKey CDS_Key = new Appl_MainKey();

        #endregion

        #region "Define Structure for Common Fields"

        /// <summary>
        /// Carries one container row as trimmed strings, one field for each column the commands
        /// below send.
        /// </summary>
        public struct FieldName
        {
            public string BranchID;
            public string Job_No;
            public string CTNo;
            public string CTType;
            public string CTSize;
            public string CTStatus;

        }

        #endregion
        #region "Create FieldNmae (structure) ForStructure Row to FieldName"

        /// <summary>
        /// Every string starts empty rather than null, because SaveTableRow calls ToString and Trim
        /// on each field and a default FieldName holds nulls.
        /// </summary>
        public FieldName Init_FieldName()
        {

            FieldName ContainerInfo = new FieldName();
            ContainerInfo.BranchID = "";
            ContainerInfo.Job_No = "";
            ContainerInfo.CTNo = "";
            ContainerInfo.CTSize = "";
            ContainerInfo.CTStatus = "";
            ContainerInfo.CTType = "";
            return ContainerInfo;
        }

        #endregion

        #region "structure Row to FieldName"
        /// <summary>
        /// A DBNull column gives an empty string, since DBNull.ToString returns empty. A column
        /// name the table lacks makes the DataRow indexer throw.
        /// </summary>
        public FieldName UpdateFieldName(DataRow dr)
        {
            FieldName ContainerInfo = new FieldName();

            ContainerInfo.BranchID = dr["BranchID"].ToString().Trim();
            ContainerInfo.Job_No = dr["Job_No"].ToString().Trim();
            ContainerInfo.CTNo = dr["CT_NO"].ToString().Trim();
            ContainerInfo.CTSize = dr["CT_SIZE"].ToString().Trim();
            ContainerInfo.CTStatus = dr["CT_STATUS"].ToString().Trim();
            ContainerInfo.CTType = dr["CT_TYPE"].ToString().Trim();

            return ContainerInfo;

        }

        #endregion

        #region "Functions to Check whethe Key Exist"
        /// <summary>
        /// RecordExist is true only when DBAccess.FetchRecord returns true for the count query. The
        /// match is on BranchID, Job_No and the key's TableKey1, used as the container number.
        /// </summary>
        public bool CheckRecordExist(Appl_MainKey CDSKey, DBMethods DBAccess)
        {
            //Declaration
            bool RecordExist = false;

            //Check whether same entry record exist, pass to database function and check
            string strSQL = "Select Count(CT_NO) from " + CDSKey.TableName + " where BranchID = '"
                            + EscapeSqlValue(CDSKey.BranchID) + "' and Job_NO ='" + EscapeSqlValue(CDSKey.Job_No) + "' and CT_No = '" + EscapeSqlValue(CDSKey.TableKey1) + "'";

            if (DBAccess.FetchRecord(strSQL))
            {
                RecordExist = true;
            }
            return RecordExist;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL or filter literal,
        /// e.g. A'B becomes A''B. Null stays null, and concatenating null into the string yields
        /// the empty literal ''.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #region "structure FieldName to Row"

        /// <summary>
        /// Writes the six columns from the struct and throws on a null field, so the struct should
        /// come from Init_FieldName or UpdateFieldName. Names such as CT_No and CT_Type differ in
        /// case from UpdateFieldName; the DataTable resolves them case-insensitively when no exact
        /// match exists.
        /// </summary>
        private void SaveTableRow(DataRow dr, FieldName ContainerInfo)
        {
            //Save common fields    

            dr["BranchID"] = ContainerInfo.BranchID.ToString().Trim();
            dr["Job_No"] = ContainerInfo.Job_No.ToString().Trim();
            dr["CT_No"] = ContainerInfo.CTNo.ToString().Trim();
            dr["CT_Type"] = ContainerInfo.CTType.ToString().Trim();
            dr["CT_SIZE"] = ContainerInfo.CTSize.ToString().Trim();
            dr["CT_STATUS"] = ContainerInfo.CTStatus.ToString().Trim();

        }

        #endregion

        #region "save Container Information"
        //Use to save the table
        public bool SaveRecord_DBAdapter(Appl_MainKey CTKey, ref DataSet pDBDataset, DBMethods pDBAccess, FieldName ContainerInfo)
        {
            bool Status = false;
            DataRow dr = null;
            EntryMode = CTKey.EntryMode.ToUpper().Trim();
            DBDataset = pDBDataset;
            DBAccess = pDBAccess;
            DBTableName = CTKey.TableName;

            // Insert or edit is decided here by the database count, not by the key's EntryMode: a
            // found key gives EDIT and none gives NEW.
            bool exist = CheckRecordExist(CTKey, DBAccess);
            EntryMode = exist ? "EDIT" : "NEW";
            
            try
            {
                if (EntryMode == "NEW")
                {
                    // Tables returns null for an unknown table name. The exception that follows is
                    // caught below, reported in a message box and turned into false.
                    dr = DBDataset.Tables[DBTableName].NewRow();
                    SaveTableRow(dr, ContainerInfo);
                    DBDataset.Tables[DBTableName].Rows.Add(dr);

                }

                else
                {                    
                    // The same three key values as the count query, trimmed and escaped, locate
                    // the row already loaded in the DataSet.
                    string SelectString = "Job_No='" + EscapeSqlValue(CTKey.Job_No.Trim().ToString())
                                          + "' AND BranchID='" + EscapeSqlValue(CTKey.BranchID.Trim()) + "' AND  CT_No ='" + EscapeSqlValue(CTKey.TableKey1.Trim()) + "'";
                    DataRow[] Records = DBDataset.Tables[DBTableName].Select(SelectString);

                    if (Records.Length > 0)
                    {
                        // Only the first match is edited. Assigning its values marks it Modified,
                        // so the adapter sends the UPDATE command for it.
                        dr = Records[0];
                        SaveTableRow(dr, ContainerInfo);
                    }
                    else
                    {
                        // EntryMode is only ever "EDIT" or "NEW" at this point, so this test
                        // always passes. The database holds the row, so it is sent as an update.
                        if (EntryMode != "DELETE")
                        {
                            dr = DBDataset.Tables[DBTableName].NewRow();
                            SaveTableRow(dr, ContainerInfo);
                            DBDataset.Tables[DBTableName].Rows.Add(dr);
                            // AcceptChanges copies the values into the row's Original version,
                            // which the @Original parameters read. SetModified then marks the row
                            // Modified, so the adapter sends UPDATE for it instead of INSERT.
                            dr.AcceptChanges();
                            dr.SetModified();
                        }
                    }
                }

                // UpdateAdapter_DBType catches its own exceptions and returns false, so such a
                // failure arrives here only as a false Status.
                if (!UpdateAdapter_DBType(DBTableName))
                {
                    Status = false;
                }
                else
                    Status = true;
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + "\n" + ex.Message, "Update Container");
                Status = false;
            }
            return Status;
        }
        #endregion
        /// <summary>
        /// Builds the commands first and then sends every Added, Modified or Deleted row of the
        /// table, not only the row this save touched. For a DBType other than MSSQL nothing is
        /// written, yet Status is still set to true.
        /// </summary>
        private bool UpdateAdapter_DBType(string DBTableName)
        {           
            bool Status = false;
            try
            {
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
                MessageBox.Show(ex.Source + "\n" + ex.Message, "Update Container Adapter");
            }

            return Status;
        }

        #region "SetSQLCommand Functions for  MSSQL AND MYSQL datbase"
        /// <summary>
        /// All three commands are rebuilt on each call with the table name concatenated into the
        /// text. Only the MSSQL case assigns commands.
        /// </summary>
        private void SetSQLCommand_DBAdapter(string DBTableName)
        {
            SqlCommand Cmd;
          
            switch (DBPara.DBType)
            {
                case "MSSQL":
                    Cmd = new SqlCommand();
                    Cmd.CommandText = "INSERT INTO " + DBTableName +
                        " (BranchID, Job_No, CT_NO, CT_TYPE, CT_SIZE, CT_STATUS) VALUES (@BranchID, @Job_No, @CT_NO, @CT_TYPE, @CT_SIZE, " +
                        " @CT_STATUS)";
                    SetSQLParameter_DBAdapter(ref Cmd);
                    CDS_MSSQLDBAdapter.InsertCommand = Cmd;


                    //update
                    Cmd = new SqlCommand();
                    // The update and delete match on all three key columns, and the row's values
                    // as loaded or last saved fill the "Original" parameters.
                    Cmd.CommandText = "UPDATE " + DBTableName + " SET Job_No=@Job_No, CT_NO=@CT_NO, CT_TYPE=@CT_TYPE, CT_SIZE=@CT_SIZE, " +
                        " CT_STATUS=@CT_STATUS " +
                        " WHERE (Job_No = @OriginalJob_No and BranchID = @OriginalBranchID and " +
                        " CT_NO=@OriginalCT_NO) ";
                    SetSQLParameter_DBAdapter(ref Cmd);
                    CDS_MSSQLDBAdapter.UpdateCommand = Cmd;


                    // The delete matches on the Original values, so a row whose key columns were
                    // edited before it was deleted is still found under its stored key.
                    Cmd = new SqlCommand();
                    Cmd.CommandText = " DELETE FROM " + DBTableName +
                        " WHERE (Job_No = @OriginalJob_No and BranchID = @OriginalBranchID and " +
                        " CT_NO =@OriginalCT_NO) ";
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
        /// Every command gets the same nine parameters and the connection from DBAccess, so
        /// DBAccess must already hold the caller's DBMethods. Each statement uses only the names it
        /// contains. The last SqlParameter argument names the DataRow column the adapter copies
        /// into the parameter for each row it sends.
        /// </summary>
        private void SetSQLParameter_DBAdapter(ref SqlCommand cmd)
        {
            cmd.Parameters.Clear();
            cmd.Connection = DBAccess.MSSQLConnection;
            cmd.CommandType = CommandType.Text;

            cmd.Parameters.Add(new SqlParameter("@BranchID", SqlDbType.Char, 5, "BranchID"));
            cmd.Parameters.Add(new SqlParameter("@Job_No", SqlDbType.Char, 10, "Job_No"));
            cmd.Parameters.Add(new SqlParameter("@CT_NO", SqlDbType.Char, 17, "CT_NO"));
            cmd.Parameters.Add(new SqlParameter("@CT_TYPE", SqlDbType.Char, 1, "CT_TYPE"));
            cmd.Parameters.Add(new SqlParameter("@CT_SIZE", SqlDbType.Char, 4, "CT_SIZE"));
            cmd.Parameters.Add(new SqlParameter("@CT_STATUS", SqlDbType.Char, 4, "CT_STATUS"));


            cmd.Parameters.Add(new SqlParameter("@OriginalJob_No", SqlDbType.Char, 10, "Job_No")).SourceVersion = DataRowVersion.Original;
            cmd.Parameters.Add(new SqlParameter("@OriginalBranchID", SqlDbType.Char, 5, "BranchID")).SourceVersion = DataRowVersion.Original;
            cmd.Parameters.Add(new SqlParameter("@OriginalCT_NO", SqlDbType.Char, 17, "CT_NO")).SourceVersion = DataRowVersion.Original;

        }
        #endregion

        #region "Delete specifice Record from Dataset"
        /// <summary>
        /// Removes no rows itself. The caller deletes rows in pDBDataset first, and Update then
        /// sends DELETE for rows in the Deleted state, along with any other pending changes in that
        /// table. It works on pDBDataset directly rather than on the DBDataset field.
        /// </summary>
        public bool DeleteRecords_DBAdapter(Appl_MainKey CDSKey, ref DataSet pDBDataset,DBMethods pDBAccess)
        {
            bool Status = false;
            //Initialization
            DBTableName = CDSKey.TableName;
            DBAccess = pDBAccess;

            try
            {
               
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
