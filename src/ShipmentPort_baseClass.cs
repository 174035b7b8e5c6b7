/*
 * Maps one shipment record between a FieldName struct and a row of the shipment table in an
 * in-memory DataSet, and writes that table's pending changes to SQL Server through a
 * SqlDataAdapter. FetchRecord finds the row by job number and branch and copies its columns into
 * the struct; when no row matches, it returns the defaults from Init_FieldName.
 * SaveRecord_DBAdapter stores the caller's data set and database access in fields, adds or edits
 * the row through SaveTableRow, then calls UpdateAdapter_DBType, which builds the insert, update
 * and delete commands and runs the adapter. The commands take their connection from the stored
 * DBAccess, so that field must be set before they are built.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using SolvoRio.Library.DBComponents;
using SolvoRio.Library_Resources;

namespace SolvoRio.IXNEDEX.CDSuite
{
    public class ShipmentPort_BaseClass
    {
        #region " Public Data Structure "
        /// <summary>
        /// Holds one shipment record in memory. Each field pairs with a table column in
        /// UpdateFieldName and SaveTableRow, though some names differ: Load_Port is EXIT_PORT,
        /// Port_Operator is T_OPERATOR, UNC_No is UCN_NO and AWB_Coload is COLOAD_AWB.
        /// </summary>
        public struct FieldName
        {
            public string BranchID;
            public string Job_No;
            public string Load_Port;

            public string Discharge_Port;

            public string Via_Port;

            public string UNC_No;

            public string Port_Operator;

            public string Submission_Station;

            public string SCN_No;

            public string VesselID;

            public string VoyageNo;

            public string ShippingAgent;

            /// <summary>
            /// As a value-type field, this holds DateTime.MinValue in a newly created struct until
            /// Init_FieldName or UpdateFieldName sets it.
            /// </summary>
            public System.DateTime SchdETA_Date;

            public string Master_BL_AWB;

            public string House_BL_AWB;


            public string AWB_Coload;

            public string ManifestNo;

            public string Direct_Entry;

            public string Marking;
        }
        #endregion

        /// <summary>
        /// Set by SaveRecord_DBAdapter to the shipment table name; UpdateAdapter_DBType and
        /// SetSQLCommand_DBAdapter take a parameter of the same name, which hides this field inside
        /// them.
        /// </summary>
        private string DBTableName;

        #region " Public Method "
        /// <summary>
        /// Returns a struct with every string empty rather than null, because SaveTableRow calls
        /// ToString and Trim on each string it writes and would throw on null.
        /// </summary>
        public ShipmentPort_BaseClass.FieldName Init_FieldName()
        {
            ShipmentPort_BaseClass.FieldName udtFieldName = new ShipmentPort_BaseClass.FieldName();

            udtFieldName.BranchID = "";
            udtFieldName.Job_No = "";
            udtFieldName.Load_Port = "";
            udtFieldName.Discharge_Port = "";
            udtFieldName.Port_Operator = "";
            udtFieldName.Via_Port = "";
            udtFieldName.UNC_No = "";
            udtFieldName.Port_Operator = "";
            udtFieldName.Submission_Station = "";
            udtFieldName.SCN_No = "";
            udtFieldName.VesselID = "";
            udtFieldName.VoyageNo = "";
            udtFieldName.ShippingAgent = "";
            // Convert.ToDateTime parses this text with the current culture; day and month are both
            // 01, so the result is 1 January 1900 under either order.
            udtFieldName.SchdETA_Date = Convert.ToDateTime("01/01/1900");
            udtFieldName.Master_BL_AWB = "";
            udtFieldName.House_BL_AWB = "";
            udtFieldName.ManifestNo = "";
            udtFieldName.AWB_Coload = "";
            udtFieldName.Direct_Entry = "";
            udtFieldName.Marking = "";
            return udtFieldName;
        }

        /// <summary>
        /// Builds a new struct from one row. Most strings are trimmed, but BranchID and Job_No keep
        /// their stored form. Submission_Station is not read here, so it stays null in the result.
        /// </summary>
        public ShipmentPort_BaseClass.FieldName UpdateFieldName(DataRow dr)
        {
            ShipmentPort_BaseClass.FieldName udtFieldName = new ShipmentPort_BaseClass.FieldName();
   
            udtFieldName.BranchID = dr["BranchID"].ToString();
            udtFieldName.Job_No = dr["Job_No"].ToString();
            udtFieldName.Port_Operator = dr["T_OPERATOR"].ToString().Trim();
            udtFieldName.SCN_No = dr["SCN_NO"].ToString().Trim();
            // Convert.ToDateTime throws InvalidCastException on a DBNull value, so the row must
            // hold a date in this column.
            udtFieldName.SchdETA_Date = Convert.ToDateTime(dr["SCHDETA_DATE"]);
            udtFieldName.VesselID = dr["VESSEL_ID"].ToString().Trim();
            udtFieldName.VoyageNo = dr["VOYAGE_NO"].ToString().Trim();
            udtFieldName.UNC_No = dr["UCN_NO"].ToString().Trim();
            udtFieldName.ShippingAgent = dr["SHIPPING_AGENT"].ToString().Trim();
            udtFieldName.ManifestNo = dr["MENIFEST_NO"].ToString().Trim();
            udtFieldName.Master_BL_AWB = dr["BOOK_REFNo1"].ToString().Trim();
            udtFieldName.House_BL_AWB = dr["BOOK_REFNo2"].ToString().Trim();
            udtFieldName.Discharge_Port = dr["Discharge_PORT"].ToString().Trim();
            udtFieldName.Load_Port = dr["EXIT_PORT"].ToString().Trim();
            udtFieldName.Via_Port = dr["VIA_PORT"].ToString().Trim();
            udtFieldName.Direct_Entry = dr["DIRECT_ENTRY"].ToString().Trim();
            udtFieldName.AWB_Coload = dr["COLOAD_AWB"].ToString().Trim();
            udtFieldName.Marking = dr["Marking"].ToString().Trim();
            // This overwrites the value just read from BOOK_REFNo1, so Master_BL_AWB ends up
            // holding OCEAN_BL. SaveTableRow later writes this single value back to both columns.
            udtFieldName.Master_BL_AWB = dr["OCEAN_BL"].ToString().Trim();

            return udtFieldName;
        }

        /// <summary>
        /// Searches only the rows already loaded in DBDataset, using a DataTable.Select filter on
        /// Job_No and BranchID; no database query is made. If nothing matches, the Init_FieldName
        /// defaults are returned. The shipment table must exist in the data set, because a missing
        /// name makes the table lookup return null and the Select call then throws.
        /// </summary>
        public ShipmentPort_BaseClass.FieldName FetchRecord(Appl_MainKey MainKey,DataSet DBDataset)
        {
            string sSQLString = "";
            DataRow dr = null;
            ShipmentPort_BaseClass.FieldName udtFieldName = new ShipmentPort_BaseClass.FieldName();

            udtFieldName = Init_FieldName();

            string tmpDBTableName = CDS_TableInfo.CD9Table.Shipment;
            // A single quote in a key value is doubled, so it stays inside the filter's literal.
            sSQLString = "Job_No='" + MainKey.Job_No.Trim().ToString().Replace("'", "''") + "' and  " +
                         "BranchID ='" + MainKey.BranchID.Trim().Replace("'", "''") + "'";

            DataRow[] CDRow = DBDataset.Tables[tmpDBTableName].Select(sSQLString);

            // When several rows match the key, only the first one is used.
            if (CDRow.Length > 0)
            {
                dr = CDRow[0];
                udtFieldName = UpdateFieldName(dr);
            }
            return udtFieldName;

        }

        /// <summary>
        /// Writes every struct value into the row. All values are trimmed except Marking and
        /// OCEAN_BL, which are written as given. FINAL_DESTINATION is not written here, so the
        /// insert and update commands send whatever that column already holds in the row.
        /// </summary>
        private void SaveTableRow(DataRow dr, ShipmentPort_BaseClass.FieldName ShipmentInfo)
        {
            dr["BRANCHID"] = ShipmentInfo.BranchID.ToString().Trim();
            dr["JOB_NO"] = ShipmentInfo.Job_No.ToString().Trim();
            dr["T_OPERATOR"] = ShipmentInfo.Port_Operator.ToString().Trim();
            dr["SCN_NO"] = ShipmentInfo.SCN_No.ToString().Trim();
            dr["SCHDETA_DATE"] = ShipmentInfo.SchdETA_Date;
            dr["VESSEL_ID"] = ShipmentInfo.VesselID.ToString().Trim();
            dr["VOYAGE_NO"] = ShipmentInfo.VoyageNo.ToString().Trim();
            dr["UCN_NO"] = ShipmentInfo.UNC_No.ToString().Trim();
            dr["SHIPPING_AGENT"] = ShipmentInfo.ShippingAgent.ToString().Trim();
            dr["MENIFEST_NO"] = ShipmentInfo.ManifestNo.ToString().Trim();
            dr["BOOK_REFNo1"] = ShipmentInfo.Master_BL_AWB.ToString().Trim();
            dr["BOOK_REFNo2"] = ShipmentInfo.House_BL_AWB.ToString().Trim();
            dr["Discharge_PORT"] = ShipmentInfo.Discharge_Port.ToString().Trim();
            dr["EXIT_PORT"] = ShipmentInfo.Load_Port.ToString().Trim();
            dr["VIA_PORT"] = ShipmentInfo.Via_Port.ToString().Trim();
            dr["DIRECT_ENTRY"] = ShipmentInfo.Direct_Entry.ToString().Trim();
            dr["COLOAD_AWB"] = ShipmentInfo.AWB_Coload.ToString().Trim();
            dr["Marking"] = ShipmentInfo.Marking.ToString();
            dr["OCEAN_BL"] = ShipmentInfo.Master_BL_AWB.ToString();

        }

        /// <summary>
        /// Applies the struct to the shipment table and then saves the table. The arguments are
        /// kept in fields because UpdateAdapter_DBType and SetSQLParameter_DBAdapter read DBDataset
        /// and DBAccess from there, not from parameters. Returns false when the adapter step fails
        /// or when any step here throws. In both cases the error is shown in a message box and is
        /// not passed on to the caller.
        /// </summary>
        public bool SaveRecord_DBAdapter(string sEntryMode, ref DataSet sDBDataset, DBMethods sDBAccess, 
                                    ShipmentPort_BaseClass.FieldName ShipmentInfo)
        {
            bool Result = false;
            DataRow dr = null;

            EntryMode = sEntryMode;
            DBDataset = sDBDataset;
            DBAccess = sDBAccess;
            DBTableName = CDS_TableInfo.CD9Table.Shipment;
          
            try
            {
                // In NEW mode a row is appended without searching for the key first. Any other
                // mode string edits the matching loaded row, or appends a new row when the data
                // set holds none.
                if (EntryMode == "NEW")
                {
                    dr = DBDataset.Tables[DBTableName].NewRow();
                    SaveTableRow(dr, ShipmentInfo);
                    DBDataset.Tables[DBTableName].Rows.Add(dr);
                }
                else
                {
                    string sSQLString = "Job_No='" + ShipmentInfo.Job_No.Trim().Replace("'", "''") + "' and  " +
                                        "BranchID ='" + ShipmentInfo.BranchID.Trim().Replace("'", "''") + "'";

                    DataRow[] CDRow = DBDataset.Tables[DBTableName].Select(sSQLString);

                    if (CDRow.Length > 0)
                    {
                        dr = CDRow[0];
                        SaveTableRow(dr, ShipmentInfo);
                    }
                    else
                    {
                        // A row added here is in the Added state, so the adapter sends it through
                        // the insert command rather than the update command.
                        dr = DBDataset.Tables[DBTableName].NewRow();
                        SaveTableRow(dr, ShipmentInfo);
                        DBDataset.Tables[DBTableName].Rows.Add(dr);
                    }

                }

                // The adapter sends each changed row of the table according to its state: added
                // rows go through the insert command, modified rows through update and deleted
                // rows through delete. Pending changes made earlier by other code in the same
                // table are sent as well.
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
                MessageBox.Show(ex.Source + "\n" + ex.Message, "Update Shipment Details");
                Result = false;
            }

            return Result;
        }

        /// <summary>
        /// Rebuilds the adapter's three commands on every call, then runs the adapter against the
        /// stored DBDataset. Any exception, including a failed SQL statement, is shown in a message
        /// box and turns the result into false. After a successful update the adapter accepts the
        /// row changes, so a second call sends nothing for those rows.
        /// </summary>
        private bool UpdateAdapter_DBType(string DBTableName)
        {
            bool Result = false;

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
                }

                Result = true;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + "\n" + ex.Message, "Update Shipment Details DB");
            }

            return Result;
        }

        /// <summary>
        /// The insert and update texts name twenty columns. Each of the three commands gets the
        /// full set of twenty-two parameters from SetSQLParameter_DBAdapter, but the delete text
        /// uses only the two Original key parameters.
        /// </summary>
        private void SetSQLCommand_DBAdapter(string DBTableName)
        {
            SqlCommand cmd_Insert;
            SqlCommand cmd_Update;
            SqlCommand cmd_Delete;

            switch (DBPara.DBType)
            {
                case "MSSQL":
                    cmd_Insert = new SqlCommand();
                    cmd_Insert.CommandText = "INSERT INTO " + DBTableName + " " +
                                             " (BranchID, Job_No, T_OPERATOR, SCN_NO,  SCHDETA_DATE,  VESSEL_ID, VOYAGE_NO, UCN_NO, SHIPPING_AGENT,  MENIFEST_NO , " +
                                             " BOOK_REFNo1, BOOK_REFNo2, Discharge_PORT,  EXIT_PORT, VIA_PORT, DIRECT_ENTRY, COLOAD_AWB,  Marking,FINAL_DESTINATION, OCEAN_BL  ) " +
                                             " VALUES " +
                                             " (  @BranchID, @Job_No, @T_OPERATOR, @SCN_NO, @SCHDETA_DATE,  @VESSEL_ID, @VOYAGE_NO, @UCN_NO, @SHIPPING_AGENT,  " +
                                             " @MENIFEST_NO, @BOOK_REFNo1, @BOOK_REFNo2, @Discharge_PORT,  @EXIT_PORT, @VIA_PORT, @DIRECT_ENTRY, @COLOAD_AWB,  " +
                                             " @Marking,@FINAL_DESTINATION, @OCEAN_BL)";

                    SetSQLParameter_DBAdapter(ref cmd_Insert);
                    CDS_MSSQLDBAdapter.InsertCommand = cmd_Insert;

                    cmd_Update = new SqlCommand();
                    cmd_Update.CommandText = "UPDATE " + DBTableName + " " +
                                             "SET BranchID =@BranchID, Job_No =@Job_No, T_OPERATOR=@T_OPERATOR,  " +
                                             "SCN_NO =@SCN_NO, SCHDETA_DATE =@SCHDETA_DATE,VESSEL_ID =@VESSEL_ID,  " +
                                             "VOYAGE_NO =@VOYAGE_NO, UCN_NO =@UCN_NO, SHIPPING_AGENT =@SHIPPING_AGENT,  " +
                                             "MENIFEST_NO=@MENIFEST_NO, BOOK_REFNo1 =@BOOK_REFNo1,  " +
                                             "BOOK_REFNo2 =@BOOK_REFNo2, Discharge_PORT =@Discharge_PORT,EXIT_PORT =@EXIT_PORT,  " +
                                             "VIA_PORT =@VIA_PORT, DIRECT_ENTRY =@DIRECT_ENTRY, COLOAD_AWB=@COLOAD_AWB,  " +
                                             "Marking = @Marking, FINAL_DESTINATION=@FINAL_DESTINATION,  OCEAN_BL = @OCEAN_BL  " +
                                                 "WHERE (BranchID = @OriginalBranchID and Job_No = @OriginalJob_No) ";

                    SetSQLParameter_DBAdapter(ref cmd_Update);
                    CDS_MSSQLDBAdapter.UpdateCommand = cmd_Update;

                    cmd_Delete = new SqlCommand();
                    cmd_Delete.CommandText = "DELETE FROM " + DBTableName + " " +
                                             "WHERE (BranchID = @OriginalBranchID and Job_No = @OriginalJob_No)";

                    SetSQLParameter_DBAdapter(ref cmd_Delete);
                    CDS_MSSQLDBAdapter.DeleteCommand = cmd_Delete;
                    break;
                case "MYSQL":
                    break;
            }
        }

        private void SetSQLParameter_DBAdapter(ref SqlCommand cmd)
        {
            cmd.Parameters.Clear();
            cmd.Connection = DBAccess.MSSQLConnection;
            cmd.CommandType = CommandType.Text;

            // Syntax--->   Parameter Name,SqlDbType:Length,Column Name

            cmd.Parameters.Add(new SqlParameter("@BranchID", SqlDbType.Char, 10, "BranchID"));
            cmd.Parameters.Add(new SqlParameter("@Job_No", SqlDbType.Char, 10, "Job_No"));
            cmd.Parameters.Add(new SqlParameter("@T_OPERATOR", SqlDbType.Char, 6, "T_OPERATOR"));
            cmd.Parameters.Add(new SqlParameter("@SCN_NO", SqlDbType.Char, 6, "SCN_NO"));
            cmd.Parameters.Add(new SqlParameter("@SCHDETA_DATE", SqlDbType.DateTime, 8, "SCHDETA_DATE"));
            cmd.Parameters.Add(new SqlParameter("@VESSEL_ID", SqlDbType.Char, 9, "VESSEL_ID"));
            cmd.Parameters.Add(new SqlParameter("@VOYAGE_NO", SqlDbType.Char, 20, "VOYAGE_NO"));
            cmd.Parameters.Add(new SqlParameter("@UCN_NO", SqlDbType.Char, 35, "UCN_NO"));
            cmd.Parameters.Add(new SqlParameter("@SHIPPING_AGENT", SqlDbType.Char, 6, "SHIPPING_AGENT"));
            cmd.Parameters.Add(new SqlParameter("@MENIFEST_NO", SqlDbType.Char, 15, "MENIFEST_NO"));
            cmd.Parameters.Add(new SqlParameter("@BOOK_REFNo1", SqlDbType.Char, 15, "BOOK_REFNo1"));
            cmd.Parameters.Add(new SqlParameter("@BOOK_REFNo2", SqlDbType.Char, 15, "BOOK_REFNo2"));
            cmd.Parameters.Add(new SqlParameter("@Discharge_PORT", SqlDbType.Char, 5, "Discharge_PORT"));
            cmd.Parameters.Add(new SqlParameter("@EXIT_PORT", SqlDbType.Char, 5, "EXIT_PORT"));
            cmd.Parameters.Add(new SqlParameter("@VIA_PORT", SqlDbType.Char, 5, "VIA_PORT"));
            cmd.Parameters.Add(new SqlParameter("@DIRECT_ENTRY", SqlDbType.Char, 1, "DIRECT_ENTRY"));
            cmd.Parameters.Add(new SqlParameter("@COLOAD_AWB", SqlDbType.Char, 15, "COLOAD_AWB"));
            cmd.Parameters.Add(new SqlParameter("@Marking", SqlDbType.Text, 350,"Marking"));
            // These two bind to the row's values as loaded or last saved, so changing either key on
            // a loaded row still updates the row of the old key.
            cmd.Parameters.Add(new SqlParameter("@OriginalBranchID", SqlDbType.Char, 10, "BranchID")).SourceVersion = DataRowVersion.Original;
            cmd.Parameters.Add(new SqlParameter("@OriginalJob_No", SqlDbType.Char, 10, "Job_No")).SourceVersion = DataRowVersion.Original;
            cmd.Parameters.Add(new SqlParameter("@FINAL_DESTINATION", SqlDbType.Char, 2, "FINAL_DESTINATION"));
            cmd.Parameters.Add(new SqlParameter("@OCEAN_BL", SqlDbType.Char, 15, "OCEAN_BL"));
        }

        #endregion

        /// <summary>
        /// One adapter per instance. Its insert, update and delete commands are replaced on every
        /// save.
        /// </summary>
        private SqlDataAdapter CDS_MSSQLDBAdapter = new SqlDataAdapter();

        /// <summary>
        /// SaveRecord_DBAdapter replaces this and DBAccess with the caller's objects. Until then,
        /// the commands would be built from these new, empty defaults.
        /// </summary>
        private DataSet DBDataset = new DataSet();
        private DBMethods DBAccess = new DBMethods();

        private string EntryMode = "";
        private Appl_MainKey CDS_Key = new Appl_MainKey();

       }
}
