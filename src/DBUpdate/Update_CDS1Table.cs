/*
 * Loads job tables into a DataSet and writes changed rows back to SQL Server through one shared
 * SqlDataAdapter. The tables are the job header, trader, invoice details, shipment details and
 * cargo items. Each save runs the same steps: a SetAdapterCommand method builds the INSERT, UPDATE
 * and DELETE commands for one table, a parameter helper binds each parameter to a DataRow column
 * and to the connection in DBAccess, and then Adapter.Update sends that table's pending row
 * changes. The fields DBDataset, DBAccess and DBTableName are shared state that the public entry
 * points overwrite from their arguments before the private update methods read them. Only the
 * MSSQL case of DBPara.DBType sends anything, and failures are shown in a message box and returned
 * as false.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient; 

using SolvoRio.Library.DBComponents;
using SolvoRio.Library.Resources;
using SolvoRio.IXNEDEX.DBUpdate;

namespace SolvoRio.IXNEDEX.CDSuite.DBUpdate
{
	/// <summary>
	/// An instance keeps its adapter and shared fields between calls, so the table name, dataset
	/// and connection source set by one call carry into the next call on the same instance.
	/// </summary>
	public class Update_CDS1Table
	{
		/// <summary>
		/// One adapter serves every table here. Each save replaces its three commands, so the
		/// adapter only fits the table named in the latest SetAdapterCommand call, and building the
		/// commands and calling Update must stay together in the same method.
		/// </summary>
		SqlDataAdapter  CD1DB_Adapter = new SqlDataAdapter();
		/// <summary>
		/// The private update methods read this dataset. SaveRecord_CargoItemsDetails and
		/// DBDelete_CargoItems point it at the caller's DataSet object. UpdateDBType_JobHeader
		/// reads it as it stands, so a caller must assign it and load the header table first.
		/// </summary>
		public DataSet DBDataset = new DataSet();
		/// <summary>
		/// Every command built here takes its MSSQLConnection from this object.
		/// DeleteJobHeaderDBType, SaveRecord_CargoItemsDetails and DBDelete_CargoItems replace it
		/// with the instance they receive, and the replacement stays for later calls.
		/// </summary>
		public DBMethods DBAccess = new DBMethods();

		/// <summary>
		/// Only the exact value "NEW" takes the plain insert path in SaveRecord_CargoItemsDetails.
		/// Any other value, including the empty default, looks up an existing row first.
		/// </summary>
		public string EntryMode ="";
		/// <summary>
		/// The public save and delete entry points set this field. Methods that take a DBTableName
		/// parameter hide it and use their argument instead.
		/// </summary>
		string DBTableName ="";

		public  Update_CDS1Table()
		{
		}

		/// <summary>
		/// Uses its own DBDataset and DBAccess parameters, not the fields of the same names.
		/// MasterTableCondition stays empty, so each query is just "Select * from " plus the table
		/// name, with no WHERE clause. The header table is requested before the trader table.
		/// </summary>
		public void OpenffTables_CD1(ref DataSet DBDataset, DBMethods DBAccess)
		{
			string sqlString ="";
			string MasterTableCondition="";
			//retrieve Cargo JobHeader 
			sqlString = "Select * from " + TableName.CD1Table.JobHeader + MasterTableCondition  ;        
			DBAccess.GetTableRecords(TableName.CD1Table.JobHeader ,sqlString, ref DBDataset);

			//retrieve Cargo Trader Info
			sqlString = "Select * from " + TableName.CD1Table.JobTrader + MasterTableCondition;      
			DBAccess.GetTableRecords(TableName.CD1Table.JobTrader, sqlString, ref DBDataset);
		}

		

		/// <summary>
		/// Pushes every pending row change of the named table in the DBDataset field, not in a
		/// caller's dataset. The commands are rebuilt first so the adapter targets this table. Any
		/// exception from building the commands or from Update is caught, shown and turned into a
		/// false result. This includes the DBConcurrencyException raised when an update or delete
		/// matches no database row.
		/// </summary>
		public bool UpdateDBType_JobHeader(string DBTableName)
		{
			bool RunResult= false;	
            try
            { 
				
				SetJobHeader_AdapterCommand(DBTableName);
				switch(DBPara.DBType)
				{
					case "MSSQL" :
						CD1DB_Adapter.Update(DBDataset, DBTableName);
						break;
					case "MYSQL":
						break;
				}           
                RunResult = true;
            }
            catch (Exception MI) 
            {
                MessageBox.Show(MI.Source + "\n" + MI.Message, "Update Job Header Adapter");
            }	

			return RunResult;
		}

		/// <summary>
		/// Builds the three header commands for MSSQL. Under any other DBType string the adapter
		/// keeps the commands it already held.
		/// </summary>
		private void SetJobHeader_AdapterCommand(string DBTableName)
		{
			SqlCommand cmdNew ;

			SqlCommand cmdUpdate;

			SqlCommand cmdDelete;

			switch(DBPara.DBType)
			{
				case "MSSQL" :
					// The insert takes all nine columns from the row's current values.
					cmdNew = new SqlCommand();
					//insert command
                    cmdNew.CommandText = "INSERT INTO " + DBTableName +
                        " (BranchID, Job_No, Open_Date, Trx_Type, Shipment_Type, Import_Date, Transport_Mode, " 
						+" Local_Trader, Oversea_Trader)" +
                        " VALUES " +
                        " (@BranchID, @Job_No, @Open_Date, @Trx_Type, " +
                        " @Shipment_Type, @Import_Date, @Transport_Mode, " +
                        " @Local_Trader, @Oversea_Trader)";

					SetJobHeader_MSSQLDBAdapter(ref cmdNew);
                    CD1DB_Adapter.InsertCommand = cmdNew;

					//UpdateCommand
					cmdUpdate = new SqlCommand();
					// The WHERE clause uses the Original key values, so a row whose BranchID or
					// Job_No was edited in the DataSet is still found in the database by its old
					// key and is then rewritten with the new one. For example, changing Job_No
					// from A1 to A2 sends SET Job_No = 'A2' with WHERE Job_No = 'A1'.
					cmdUpdate.CommandText = "UPDATE " + DBTableName +
                        " SET BranchID=@BranchID, Job_No=@Job_No, Open_Date=@Open_Date, Trx_Type=@Trx_Type, " +
                        " Shipment_Type=@Shipment_Type, Import_Date=@Import_Date, Transport_Mode=@Transport_Mode, " +
                        " Local_Trader=@Local_Trader, Oversea_Trader=@Oversea_Trader " +
                        " WHERE (BranchID = @OriginalBranchID and Job_No = @OriginalJob_No) ";
						
					SetJobHeader_MSSQLDBAdapter(ref cmdUpdate);
                    CD1DB_Adapter.UpdateCommand = cmdUpdate;

					//DeleteCommand
					cmdDelete = new SqlCommand();
					// The delete only needs the two Original key parameters, but the shared helper
					// gives it the full set; the SQL text uses only the names it contains.
					cmdDelete.CommandText = "DELETE FROM " + DBTableName +
                        " WHERE (BranchID = @OriginalBranchID and Job_No = @OriginalJob_No) ";
						
					SetJobHeader_MSSQLDBAdapter(ref cmdDelete);
                    CD1DB_Adapter.DeleteCommand = cmdDelete;
     			    break;
				case "MYSQL":
					break;
			}
		}

		/// <summary>
		/// All three header commands use this helper, so their parameter lists stay identical.
		/// Clear runs first so that a command set up twice does not end up with duplicate names.
		/// The last constructor argument names the DataRow column the adapter reads each value
		/// from; without a SourceVersion, inserts and updates read the row's current value.
		/// </summary>
		private void SetJobHeader_MSSQLDBAdapter(ref SqlCommand cmd)
		{
			//setup the Sqlcommand variables
			cmd.Parameters.Clear();
			// The connection is read from the DBAccess field when the commands are built, so
			// DBAccess must be assigned before any SetAdapterCommand call.
			cmd.Connection = DBAccess.MSSQLConnection;
			cmd.CommandType = CommandType.Text;

			cmd.Parameters.Add(new SqlParameter("@BranchID" , SqlDbType.Char,  10, "BranchID"));
			cmd.Parameters.Add(new SqlParameter("@Job_No" , SqlDbType.Char,  10, "Job_No"));
			cmd.Parameters.Add(new SqlParameter("@Open_Date", SqlDbType.DateTime , 8, "Open_Date"));
			cmd.Parameters.Add(new SqlParameter("@Trx_Type", SqlDbType.Char,  4, "Trx_Type"));
			cmd.Parameters.Add(new SqlParameter("@Shipment_Type", SqlDbType.Char,  1, "Shipment_Type"));
			cmd.Parameters.Add(new SqlParameter("@Import_Date", SqlDbType.DateTime , 8, "Import_Date"));
			cmd.Parameters.Add(new SqlParameter("@Transport_Mode",  SqlDbType.Char,  1, "Transport_Mode"));
			cmd.Parameters.Add(new SqlParameter("@Local_Trader", SqlDbType.Char,  10, "Local_Trader"));
			cmd.Parameters.Add(new SqlParameter( "@Oversea_Trader", SqlDbType.Char,  10, "Oversea_Trader"));

			// The Original parameters read the values the row had when it was loaded or last saved.
			// They fill the WHERE clauses of the update and delete commands.
			cmd.Parameters.Add(new SqlParameter("@OriginalJob_No", SqlDbType.Char , 10, "Job_No")).SourceVersion = DataRowVersion.Original;		
			cmd.Parameters.Add(new SqlParameter("@OriginalBranchID", SqlDbType.Char , 10, "BranchID")).SourceVersion = DataRowVersion.Original;
			
		}

		/// <summary>
		/// Despite the name, runs Update on the whole header table of JobDBDataset, so pending
		/// inserts and edits in that table are sent along with deleted rows. Rows must be marked
		/// with DataRow.Delete(); rows taken out with Rows.Remove are gone from the table and
		/// produce no DELETE. The method also sets the DBTableName and DBAccess fields, and both
		/// stay set afterward.
		/// </summary>
		public bool DeleteJobHeaderDBType(DataSet JobDBDataset, DBMethods JobDBAccess)
		{
			bool RunResult= false;	
			DBTableName = TableName.CD1Table.JobHeader;
			DBAccess = JobDBAccess;
			try
			{ 
				// The commands are built after DBAccess is replaced, so they use the connection of
				// the supplied instance.
				SetJobHeader_AdapterCommand(DBTableName);
				switch(DBPara.DBType)
				{
					case "MSSQL" :
						CD1DB_Adapter.Update(JobDBDataset, DBTableName);
						break;
					case "MYSQL":
						break;
				}           
				RunResult = true;
			}
			catch (Exception MI) 
			{
				MessageBox.Show(MI.Source + "\n" + MI.Message, "Update Adapter");
			}	

			return RunResult;
		}
		
		
		
		
		/// <summary>
		/// Follows the same steps as the header update, for the invoice details table in the
		/// DBDataset field: rebuild the commands, call Update, and show any error and return false.
		/// </summary>
		private bool UpdateDBType_CargoInvoiceDetails(string DBTableName)
		{
			bool RunResult= false;	
			try
			{
				SetAdapterCommand_CargoInvoiceDetails(DBTableName);
				switch(DBPara.DBType)
				{
					case "MSSQL" :
						CD1DB_Adapter.Update(DBDataset, DBTableName);
						break;
					case "MYSQL":
						break;
				}
				RunResult = true;
			}
			catch (Exception MI) 
			{
				MessageBox.Show(MI.Source + "\n" + MI.Message, "Update Invoice Details DB");
			}	

			return RunResult;
		}

		private void SetAdapterCommand_CargoInvoiceDetails(string DBTableName)
		{

			SqlCommand cmdNew;

			SqlCommand cmdUpdate;

			SqlCommand cmdDelete;

			
			switch (DBPara.DBType)
			{
				case "MSSQL" :
					cmdNew = new SqlCommand();
					
					cmdNew.CommandText = "INSERT INTO " + DBTableName +
						" (BranchID, Job_No, INVOICE_NO, INVOICE_DATE, " +
						" INVOICE_VALUE, INVOICE_EXRATE, INVOICE_CURR, INVOICE_TERM, " +
						" PAY_COUNTRY , CARGO_CLASS, CARGO_DESC1, " +
						" CARGO_DESC2, PACKAGE_QTY, PACKAGE_TYPE, GROSS_WEIGHT, "  +
						" GW_UNIT, MEASUREMENT, MEASUREMENT_UNIT, MARKING_DETAILS " +
						" ) " +
						" VALUES (" +
						" @BranchID, @Job_No, @INVOICE_NO, @INVOICE_DATE, " +
						" @INVOICE_VALUE, @INVOICE_EXRATE, @INVOICE_CURR, @INVOICE_TERM, " +
						" @PAY_COUNTRY, @CARGO_CLASS, @CARGO_DESC1, " +
						" @CARGO_DESC2, @PACKAGE_QTY, @PACKAGE_TYPE, @GROSS_WEIGHT, " +
						" @GW_UNIT, @MEASUREMENT, @MEASUREMENT_UNIT, @MARKING_DETAILS)";

					SetCmdParameter_CargoInvoiceDetails(ref  cmdNew);

					CD1DB_Adapter.InsertCommand = cmdNew;

					//UpdateCommand
					cmdUpdate = new SqlCommand();
					// Rows are matched by BranchID and Job_No alone, so this UPDATE and the DELETE
					// below affect every database row that shares those two values.
					cmdUpdate.CommandText = "UPDATE " + DBTableName +
						" SET BranchID =@BranchID, Job_No =@Job_No, INVOICE_NO=@INVOICE_NO, " +
						" INVOICE_DATE =@INVOICE_DATE, INVOICE_VALUE =@INVOICE_VALUE," +
						"INVOICE_EXRATE =@INVOICE_EXRATE, " +
						" INVOICE_CURR =@INVOICE_CURR, INVOICE_TERM =@INVOICE_TERM, " +
						"PAY_COUNTRY =@PAY_COUNTRY, " +
						" CARGO_CLASS =@CARGO_CLASS, CARGO_DESC1 =@CARGO_DESC1, " +
						" CARGO_DESC2 =@CARGO_DESC2, PACKAGE_QTY =@PACKAGE_QTY," +
						"PACKAGE_TYPE =@PACKAGE_TYPE, " +
						" GROSS_WEIGHT =@GROSS_WEIGHT, GW_UNIT =@GW_UNIT, MEASUREMENT=@MEASUREMENT, " +
						" MEASUREMENT_UNIT= @MEASUREMENT_UNIT, MARKING_DETAILS =@MARKING_DETAILS " +
						" WHERE (BranchID = @OriginalBranchID and Job_No = @OriginalJob_No) ";
						
					SetCmdParameter_CargoInvoiceDetails(ref cmdUpdate);
					CD1DB_Adapter.UpdateCommand = cmdUpdate;

					//DeleteCommand
					cmdDelete = new SqlCommand();
					cmdDelete.CommandText = "DELETE FROM " + DBTableName +
						" WHERE (BranchID = @OriginalBranchID and Job_No = @OriginalJob_No)";
						
					SetCmdParameter_CargoInvoiceDetails(ref cmdDelete);
					CD1DB_Adapter.DeleteCommand = cmdDelete;

					break;

				case "MYSQL":
					break;
			}
		}

		/// <summary>
		/// Binds nineteen current-value parameters plus the two Original key copies used by the
		/// WHERE clauses.
		/// </summary>
		private void SetCmdParameter_CargoInvoiceDetails(ref SqlCommand cmd)
		{
			//setup the Sqlcommand variables
			cmd.Parameters.Clear();
			cmd.Connection = DBAccess.MSSQLConnection;
			cmd.CommandType = CommandType.Text;

			cmd.Parameters.Add(new SqlParameter("@BranchID", SqlDbType.Char, 10, "BranchID"));
			cmd.Parameters.Add(new SqlParameter("@Job_No", SqlDbType.Char, 10, "Job_No"));
			cmd.Parameters.Add(new SqlParameter("@INVOICE_NO", SqlDbType.Char, 20, "INVOICE_NO"));
			cmd.Parameters.Add(new SqlParameter("@INVOICE_DATE", SqlDbType.DateTime, 8, "INVOICE_DATE"));
			cmd.Parameters.Add(new SqlParameter("@INVOICE_VALUE", SqlDbType.Decimal, 14, "INVOICE_VALUE"));
			cmd.Parameters.Add(new SqlParameter("@INVOICE_EXRATE", SqlDbType.Decimal, 10, "INVOICE_EXRATE"));
			cmd.Parameters.Add(new SqlParameter("@INVOICE_CURR", SqlDbType.Char, 3, "INVOICE_CURR"));
			cmd.Parameters.Add(new SqlParameter("@INVOICE_TERM", SqlDbType.Char, 3, "INVOICE_TERM"));
			cmd.Parameters.Add(new SqlParameter("@PAY_COUNTRY", SqlDbType.Char, 2, "PAY_COUNTRY"));
			
			cmd.Parameters.Add(new SqlParameter("@CARGO_CLASS", SqlDbType.Char, 1, "CARGO_CLASS"));
			cmd.Parameters.Add(new SqlParameter("@CARGO_DESC1", SqlDbType.Char, 70, "CARGO_DESC1"));
			cmd.Parameters.Add(new SqlParameter("@CARGO_DESC2", SqlDbType.Char, 70, "CARGO_DESC2"));
			cmd.Parameters.Add(new SqlParameter("@PACKAGE_QTY", SqlDbType.Int, 8, "PACKAGE_QTY"));
			cmd.Parameters.Add(new SqlParameter("@PACKAGE_TYPE", SqlDbType.Char, 2, "PACKAGE_TYPE"));
			cmd.Parameters.Add(new SqlParameter("@GROSS_WEIGHT", SqlDbType.Decimal, 18, "GROSS_WEIGHT"));
			cmd.Parameters.Add(new SqlParameter("@GW_UNIT", SqlDbType.Char, 3, "GW_UNIT"));
			cmd.Parameters.Add(new SqlParameter("@MEASUREMENT", SqlDbType.Decimal, 18, "MEASUREMENT"));
			cmd.Parameters.Add(new SqlParameter("@MEASUREMENT_UNIT", SqlDbType.Char, 3, "MEASUREMENT_UNIT"));
			cmd.Parameters.Add(new SqlParameter("@MARKING_DETAILS", SqlDbType.Text, 350, "MARKING_DETAILS"));
			
			cmd.Parameters.Add(new SqlParameter("@OriginalBranchID", SqlDbType.Char, 10, "BranchID")).SourceVersion = DataRowVersion.Original;
			cmd.Parameters.Add(new SqlParameter("@OriginalJob_No", SqlDbType.Char, 10, "Job_No")).SourceVersion = DataRowVersion.Original;
		}

		/// <summary>
		/// Follows the same steps as the invoice details update, for the shipment details table in
		/// the DBDataset field.
		/// </summary>
		private bool UpdateDBType_ShipmentDetails(string DBTableName)
		{
			bool RunResult= false;	
			try
			{  
				SetAdapterCommand_ShipmentDetails(DBTableName);

				switch(DBPara.DBType)
				{
					case "MSSQL" :
						CD1DB_Adapter.Update(DBDataset, DBTableName);
						break;
					case "MYSQL":
						break;
				}           
				RunResult = true;
			}
			catch (Exception MI) 
			{
				MessageBox.Show(MI.Source + "\n" + MI.Message, "Update Shipment Details DB");
			}	

			return RunResult;
		}

		private void SetAdapterCommand_ShipmentDetails(string DBTableName)
		{
			SqlCommand cmdNew ;

			SqlCommand cmdUpdate;

			SqlCommand cmdDelete;

			switch (DBPara.DBType)
			{
				case "MSSQL" :
					cmdNew = new SqlCommand();
					//insert command 
					cmdNew.CommandText =
						"INSERT INTO " + DBTableName +
						" (BranchID, Job_No, T_OPERATOR, SCN_NO, " + 
						" SCHDETA_DATE, " +
						" VESSEL_ID, VOYAGE_NO, UCN_NO, SHIPPING_AGENT, " +
						" MENIFEST_NO , Master_MFTNo, HOUSE_MFTNo, Discharge_PORT, " +
						" LOADING_PORT, VIA_PORT, DIRECT_ENTRY, COLOAD_AWB, " +
						" Marking " +
						" ) " +
						" VALUES (" +
						" @BranchID, @Job_No, @T_OPERATOR, @SCN_NO, @SCHDETA_DATE, " +
						" @VESSEL_ID, @VOYAGE_NO, @UCN_NO, @SHIPPING_AGENT, " +
						" @MENIFEST_NO, @Master_MFTNo, @HOUSE_MFTNo, @Discharge_PORT, " +
						" @LOADING_PORT, @VIA_PORT, @DIRECT_ENTRY, @COLOAD_AWB, " +
						" @Marking)";

					SetCmdParameter_ShipmentDetails(ref cmdNew);
					CD1DB_Adapter.InsertCommand = cmdNew;

					//UpdateCommand
					cmdUpdate = new SqlCommand();
					// As with invoice details, the key is only BranchID and Job_No from the
					// Original row version.
					cmdUpdate.CommandText =
						"UPDATE " + DBTableName +
						" SET BranchID =@BranchID, Job_No =@Job_No, T_OPERATOR=@T_OPERATOR, " +
						" SCN_NO =@SCN_NO, SCHDETA_DATE =@SCHDETA_DATE,VESSEL_ID =@VESSEL_ID, " +
						" VOYAGE_NO =@VOYAGE_NO, UCN_NO =@UCN_NO, SHIPPING_AGENT =@SHIPPING_AGENT, " +
						" MENIFEST_NO=@MENIFEST_NO, Master_MFTNo =@Master_MFTNo, " +
						" HOUSE_MFTNo =@HOUSE_MFTNo, Discharge_PORT =@Discharge_PORT," +
						"LOADING_PORT =@LOADING_PORT, " +
						" VIA_PORT =@VIA_PORT, DIRECT_ENTRY =@DIRECT_ENTRY, COLOAD_AWB=@COLOAD_AWB, " +
						" Marking = @Marking " +
						" WHERE (BranchID = @OriginalBranchID and Job_No = @OriginalJob_No) ";
						
					SetCmdParameter_ShipmentDetails(ref cmdUpdate);
					CD1DB_Adapter.UpdateCommand = cmdUpdate;

					//DeleteCommand
					cmdDelete = new SqlCommand();
					cmdDelete.CommandText =
						"DELETE FROM " + DBTableName +
						" WHERE (BranchID = @OriginalBranchID and Job_No = @OriginalJob_No)";
						
					SetCmdParameter_ShipmentDetails(ref cmdDelete);
					CD1DB_Adapter.DeleteCommand = cmdDelete;

					break;

				case "MYSQL":
					break;
			}
		}

		/// <summary>
		/// Binds eighteen current-value parameters plus the two Original key copies.
		/// </summary>
		private void SetCmdParameter_ShipmentDetails(ref SqlCommand cmd)
		{
			//setup the Sqlcommand variables
			cmd.Parameters.Clear();
			cmd.Connection = DBAccess.MSSQLConnection;
			cmd.CommandType = CommandType.Text;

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
			cmd.Parameters.Add(new SqlParameter("@Master_MFTNo", SqlDbType.Char, 15, "Master_MFTNo"));
			cmd.Parameters.Add(new SqlParameter("@HOUSE_MFTNo", SqlDbType.Char, 15, "HOUSE_MFTNo"));
			cmd.Parameters.Add(new SqlParameter("@Discharge_PORT", SqlDbType.Char, 5, "Discharge_PORT"));
			cmd.Parameters.Add(new SqlParameter("@LOADING_PORT", SqlDbType.Char, 5, "LOADING_PORT"));
			cmd.Parameters.Add(new SqlParameter("@VIA_PORT", SqlDbType.Char, 5, "VIA_PORT"));
			cmd.Parameters.Add(new SqlParameter("@DIRECT_ENTRY", SqlDbType.Char, 1, "DIRECT_ENTRY"));
			cmd.Parameters.Add(new SqlParameter("@COLOAD_AWB", SqlDbType.Char, 15, "COLOAD_AWB"));

			cmd.Parameters.Add(new SqlParameter("@Marking", SqlDbType.Text, 350, "Marking"));


			cmd.Parameters.Add(new SqlParameter("@OriginalBranchID", SqlDbType.Char, 10, "BranchID")).SourceVersion = DataRowVersion.Original;
			cmd.Parameters.Add(new SqlParameter("@OriginalJob_No", SqlDbType.Char, 10, "Job_No")).SourceVersion = DataRowVersion.Original;
		}

		/// <summary>
		/// Copies one item row into a FieldName_CargoItems. Text columns are trimmed except
		/// BranchID and Job_No, which keep any padding. The numeric columns go through Convert,
		/// which throws on DBNull. Int_LineNo goes through Convert.ToInt16, which throws
		/// OverflowException above 32767. Those columns must therefore hold values in range.
		/// </summary>
		private FieldName_CargoItems UpdateFieldName_CargoItems(DataRow dr )
		{
			FieldName_CargoItems CargoItemsFields ;
			
			CargoItemsFields = new FieldName_CargoItems();
			// "BRANCHID" is found even if the column is spelled BranchID, because DataTable column
			// lookup falls back to a case-insensitive match when the name is unique.
			CargoItemsFields.BranchID = dr["BRANCHID"].ToString();
			CargoItemsFields.Job_No = dr["Job_No"].ToString();
			CargoItemsFields.LineNo = dr["ITEM_NO"].ToString().Trim();
			CargoItemsFields.Int_LineNo = Convert.ToInt16(dr["Int_LineNo"]);
			CargoItemsFields.ProductCode = dr["PRODUCT_CODE"].ToString().Trim();
			CargoItemsFields.Description1 = dr["Item_Desc1"].ToString().Trim();
			CargoItemsFields.Description2 = dr["Item_Desc2"].ToString().Trim();
			CargoItemsFields.Origin = dr["ORIGIN"].ToString().Trim();
			CargoItemsFields.HSType = dr["HS_TYPE"].ToString().Trim();
			CargoItemsFields.PDKHS = dr["PDK_CODE"].ToString().Trim();
			CargoItemsFields.AHTNHS = dr["AHTN_CODE"].ToString().Trim();
			CargoItemsFields.StatQty = Convert.ToDecimal(dr["STAT_QTY"]);
			CargoItemsFields.StatUnit = dr["STAT_UNIT"].ToString().Trim();
			CargoItemsFields.DeclQty = Convert.ToDecimal(dr["DECLARE_QTY"]);
			CargoItemsFields.DeclUnit = dr["DECLARE_UNIT"].ToString().Trim();
			CargoItemsFields.ItemAmount = Convert.ToDecimal(dr["Item_AMOUNT"]);

			CargoItemsFields.Import_DutyType = dr["Import_DutyType"].ToString().Trim();
			CargoItemsFields.Import_ExptMethod = dr["Import_ExptMethod"].ToString().Trim();
			// Import_ExptRate is read from the Import_ExptDuty column, and
			// SaveTableRow_CargoItemsDetails writes it back to that same column, so the pair stays
			// consistent.
			CargoItemsFields.Import_ExptRate = Convert.ToDecimal(dr["Import_ExptDuty"]);
			CargoItemsFields.Import_ExptSpecDuty = Convert.ToDecimal(dr["Import_ExptSpecDuty"]);

			CargoItemsFields.ST_DutyType = dr["ST_DutyType"].ToString().Trim();
			CargoItemsFields.ST_ExptMethod = dr["ST_ExptMethod"].ToString().Trim();
			CargoItemsFields.ST_ExptRate = Convert.ToDecimal(dr["ST_ExptRate"]);
			CargoItemsFields.ST_ExptSpecDuty = Convert.ToDecimal(dr["ST_ExptSpecDuty"]);
			
			return CargoItemsFields;
		}
		/// <summary>
		/// Looks up one item by BranchID, Job_No and Int_LineNo in the items table of the DataSet
		/// passed in (the parameter, not the field). Only the first match is used. When nothing
		/// matches, the result keeps whatever Init_FieldName.CargoItemsDetail put in it, so a miss
		/// is not reported separately.
		/// </summary>
		public FieldName_CargoItems GetRecord_CargoItemsInfo(CDS_ItemKey MainKey , DataSet DBDataset)
		{
			string RecordKeyInfo="";
			DataRow dr=null;
			FieldName_CargoItems CargoItems_Info;

			CargoItems_Info = new FieldName_CargoItems();
			Init_FieldName.CargoItemsDetail(ref CargoItems_Info);
	
            string TableName1 = TableName.CD1Table.CD1_Items;

			// For example, Job_No "J01 ", BranchID "HQ" and Int_LineNo 3 give the filter
			// Job_No='J01' and  BranchID ='HQ' and  Int_LineNo ='3', with the key text trimmed
			// before quoting.
			RecordKeyInfo = "Job_No='" + MainKey.Job_No.Trim().ToString() + "' and " +
				" BranchID ='" + MainKey.BranchID.Trim() +"' and " + 
				" Int_LineNo ='" + MainKey.Int_LineNo.ToString() + "'";
		
			DataRow[] foundrows = DBDataset.Tables[TableName1].Select(RecordKeyInfo);

			if (foundrows.Length > 0)
			{
				dr =  foundrows[0];
								
				CargoItems_Info = UpdateFieldName_CargoItems(dr);
			}
            
			return CargoItems_Info;
		}
	
		/// <summary>
		/// Writes a FieldName_CargoItems into a DataRow, trimming the text fields. Int_LineNo is
		/// not written here and is not in the INSERT column list, so a new row keeps whatever value
		/// the DataTable column gives it by default. A null text field makes Trim throw
		/// NullReferenceException, which SaveRecord_CargoItemsDetails catches.
		/// </summary>
		private void SaveTableRow_CargoItemsDetails(DataRow dr, FieldName_CargoItems CargoItemsFields)
		{
			dr["BranchID"] = CargoItemsFields.BranchID.ToString().Trim();
			dr["Job_No"] = CargoItemsFields.Job_No.ToString().Trim();
			dr["ITEM_NO"] = CargoItemsFields.LineNo.ToString().Trim();
			dr["PRODUCT_CODE"] = CargoItemsFields.ProductCode.Trim();
			dr["ORIGIN"] = CargoItemsFields.Origin.Trim();
			dr["HS_TYPE"] = CargoItemsFields.HSType.Trim();
			dr["PDK_CODE"] = CargoItemsFields.PDKHS.Trim();
			dr["AHTN_CODE"] = CargoItemsFields.AHTNHS.Trim(); 
			dr["Item_Desc1"] = CargoItemsFields.Description1.Trim(); 
			dr["Item_Desc2"] = CargoItemsFields.Description2.Trim(); 
			dr["STAT_QTY"] = CargoItemsFields.StatQty;
			dr["STAT_UNIT"] = CargoItemsFields.StatUnit.Trim(); 
			dr["DECLARE_QTY"] = CargoItemsFields.DeclQty;
			dr["DECLARE_UNIT"] = CargoItemsFields.DeclUnit.Trim(); 
			dr["Item_AMOUNT"] = CargoItemsFields.ItemAmount;
			dr["Import_DutyType"] = CargoItemsFields.Import_DutyType.Trim();
			dr["Import_ExptMethod"] = CargoItemsFields.Import_ExptMethod.Trim(); 
			dr["Import_ExptDuty"] = CargoItemsFields.Import_ExptRate;
			dr["Import_ExptSpecDuty"] = CargoItemsFields.Import_ExptSpecDuty;
			dr["ST_DutyType"] = CargoItemsFields.ST_DutyType.Trim();
			// ST_ExptMethod is stored as given, without the Trim applied to the other text fields.
			dr["ST_ExptMethod"] = CargoItemsFields.ST_ExptMethod; 
			dr["ST_ExptRate"] = CargoItemsFields.ST_ExptRate; 
			dr["ST_ExptSpecDuty"] = CargoItemsFields.ST_ExptSpecDuty;
		}

		/// <summary>
		/// Stores one item in the given table, then sends all pending changes of that table. The
		/// four fields are overwritten from the arguments first, because the later private calls
		/// read them. In "NEW" mode a row is always added. Otherwise the row with the same key is
		/// edited, and if none is found a new row is added, so editing a missing item turns into an
		/// insert.
		/// </summary>
		public bool SaveRecord_CargoItemsDetails(string sEntryMode, ref DataSet sDBDataset, DBMethods sDBAccess, 
			string pTableName , FieldName_CargoItems CargoItems_Info)
		{
			bool RunResult=false;
			string RecordKeyInfo="";
			DataRow dr=null;
							
			EntryMode = sEntryMode;
			// DBDataset now refers to the caller's DataSet object. The added or edited row is
			// therefore visible to the caller even if the database update fails, and it then stays
			// pending for the next Update.
			DBDataset = sDBDataset;
			DBAccess =sDBAccess;
			DBTableName = pTableName;

			try
			{
                if ( EntryMode == "NEW" )
				{
					dr = DBDataset.Tables[DBTableName].NewRow();
					//save data to dataRow
					SaveTableRow_CargoItemsDetails(dr , CargoItems_Info);	
					
					//insert current data to table
					DBDataset.Tables[DBTableName].Rows.Add(dr);
					
				}
				else
				{
                    // Uses the same three-part key as GetRecord_CargoItemsInfo, built from the
                    // incoming values rather than from a stored row.
                    RecordKeyInfo = "Job_No='" + CargoItems_Info.Job_No.Trim() + "' and " +
                        " BranchID ='" + CargoItems_Info.BranchID.Trim() + "' and " +
                        " Int_LineNo ='" + CargoItems_Info.Int_LineNo.ToString() + " '";

                    DataRow[] foundrows = DBDataset.Tables[DBTableName].Select(RecordKeyInfo);
					if (foundrows.Length > 0)
					{
						dr = foundrows[0];
						//save data to data row
						SaveTableRow_CargoItemsDetails(dr , CargoItems_Info);	

					}
					else
					{
						dr = DBDataset.Tables[DBTableName].NewRow();
						//save data to dataRow
						SaveTableRow_CargoItemsDetails(dr, CargoItems_Info);				
						//insert current data to table
						DBDataset.Tables[DBTableName].Rows.Add(dr);
					}			
				}
                
                // The failure message for the adapter is shown inside this call, which then
                // returns false.
                RunResult = UpdateDBType_CargoItemsDetails(DBTableName);
				if (!RunResult)
				{
					RunResult = false;
				}		
				else
					RunResult = true;

			}
			catch (Exception MI) 
			{
				// Catches errors raised while filling the row, such as a null text field or a
				// table name missing from the DataSet, before any database call is made.
				MessageBox.Show(MI.Source + "\n" + MI.Message, "Update Cargo Item Details");
				RunResult = false;
			}		

            return RunResult;
		}
	
        /// <summary>
        /// Builds the item commands, then calls Update on the table in the DBDataset field, so
        /// callers must set DBDataset, DBAccess and the table name first. Errors are shown here and
        /// returned as false, which keeps SaveRecord_CargoItemsDetails from showing a second
        /// message.
        /// </summary>
        private bool UpdateDBType_CargoItemsDetails(string DBTableName)
		{
			bool RunResult= false;	
			try
			{  
				SetAdapterCommand_CargoItemsDetails(DBTableName);

				switch(DBPara.DBType)
				{
					case "MSSQL" :
						CD1DB_Adapter.Update(DBDataset, DBTableName);
						break;
					case "MYSQL":
						break;
				}           
				RunResult = true;
			}
			catch (Exception MI) 
			{
				MessageBox.Show(MI.Source + "\n" + MI.Message, "Update Adpater Cargo Items Details DB");
			}	

			return RunResult;
		}

		private void SetAdapterCommand_CargoItemsDetails(string DBTableName)
		{
			SqlCommand cmdNew ;

			SqlCommand cmdUpdate;

			SqlCommand cmdDelete;

			switch (DBPara.DBType)
			{
				case "MSSQL" :
					cmdNew = new SqlCommand();
					//insert command 
					cmdNew.CommandText = "INSERT INTO " + DBTableName +
						" (BranchID, Job_No, ITEM_NO, PRODUCT_CODE, " + 
                        " ORIGIN, HS_TYPE, PDK_CODE, AHTN_CODE, " +
						" Item_Desc1 , Item_Desc2, STAT_QTY, STAT_UNIT, " +
						" DECLARE_QTY, DECLARE_UNIT, Item_AMOUNT, " +
						" Import_DutyType, Import_ExptMethod, Import_ExptDuty, Import_ExptSpecDuty, " +
						" ST_DutyType, ST_ExptMethod , ST_ExptRate, ST_ExptSpecDuty " +
						" ) " +
						" VALUES (" +
						" @BranchID, @Job_No, @ITEM_NO, @PRODUCT_CODE, " + 
                        " @ORIGIN, @HS_TYPE, @PDK_CODE, @AHTN_CODE, " +
						" @Item_Desc1, @Item_Desc2, @STAT_QTY, @STAT_UNIT, " +
						" @DECLARE_QTY, @DECLARE_UNIT, @Item_AMOUNT, " +
						" @Import_DutyType, @Import_ExptMethod, @Import_ExptDuty, @Import_ExptSpecDuty, " +
						" @ST_DutyType, @ST_ExptMethod , @ST_ExptRate, @ST_ExptSpecDuty )";

					SetCmdParameter_CargoItemsDetails(ref cmdNew);
					CD1DB_Adapter.InsertCommand = cmdNew;

					//UpdateCommand
					cmdUpdate = new SqlCommand();
					// Item rows are keyed by BranchID, Job_No and Int_LineNo, all taken from the
					// Original row version, so editing one item line leaves the other lines of the
					// same job untouched. These commands never assign Int_LineNo itself.
					cmdUpdate.CommandText =
						"UPDATE " + DBTableName +
						" SET BranchID =@BranchID, Job_No =@Job_No, ITEM_NO=@ITEM_NO, " +
						" PRODUCT_CODE =@PRODUCT_CODE, ORIGIN =@ORIGIN," +
						"HS_TYPE =@HS_TYPE, " +
						" PDK_CODE =@PDK_CODE, AHTN_CODE =@AHTN_CODE, Item_Desc1 =@Item_Desc1, " +
						" Item_Desc2 =@Item_Desc2, STAT_QTY =@STAT_QTY," +
						"STAT_UNIT =@STAT_UNIT, " +
						" DECLARE_QTY =@DECLARE_QTY,DECLARE_UNIT =@DECLARE_UNIT," +
						"Item_AMOUNT =@Item_AMOUNT, " +
						" Import_DutyType =@Import_DutyType, Import_ExptMethod =@Import_ExptMethod, " +
						" Import_ExptDuty =@Import_ExptDuty, Import_ExptSpecDuty =@Import_ExptSpecDuty, " +
						" ST_DutyType =@ST_DutyType, ST_ExptMethod =@ST_ExptMethod, " +
						" ST_ExptRate =@ST_ExptRate, ST_ExptSpecDuty =@ST_ExptSpecDuty " +
						" WHERE (BranchID = @OriginalBranchID and Job_No = @OriginalJob_No and Int_LineNo = @OriginalInt_LineNo ) ";
						
					SetCmdParameter_CargoItemsDetails(ref cmdUpdate);
					CD1DB_Adapter.UpdateCommand = cmdUpdate;

					//DeleteCommand
					cmdDelete = new SqlCommand();
					cmdDelete.CommandText =
						"DELETE FROM " + DBTableName +
						" WHERE (BranchID = @OriginalBranchID and Job_No = @OriginalJob_No and Int_LineNo = @OriginalInt_LineNo ) ";
						
					SetCmdParameter_CargoItemsDetails(ref cmdDelete);
					CD1DB_Adapter.DeleteCommand = cmdDelete;

					break;

				case "MYSQL":
					break;
			}
		}

		/// <summary>
		/// Binds twenty-three current-value parameters plus three Original key parameters.
		/// </summary>
		private void SetCmdParameter_CargoItemsDetails(ref SqlCommand cmd)
		{
			//setup the Sqlcommand variables
			cmd.Parameters.Clear();
			cmd.Connection = DBAccess.MSSQLConnection;
			cmd.CommandType = CommandType.Text;

			cmd.Parameters.Add(new SqlParameter("@BranchID", SqlDbType.Char, 10, "BranchID"));
			cmd.Parameters.Add(new SqlParameter("@Job_No", SqlDbType.Char, 10, "Job_No"));
			cmd.Parameters.Add(new SqlParameter("@ITEM_NO", SqlDbType.Char, 4, "ITEM_NO"));
			cmd.Parameters.Add(new SqlParameter("@PRODUCT_CODE", SqlDbType.Char, 40, "PRODUCT_CODE"));
			cmd.Parameters.Add(new SqlParameter("@ORIGIN", SqlDbType.Char, 2, "ORIGIN"));
			cmd.Parameters.Add(new SqlParameter("@HS_TYPE", SqlDbType.Char, 1, "HS_TYPE"));
			cmd.Parameters.Add(new SqlParameter("@PDK_CODE", SqlDbType.Char, 11, "PDK_CODE"));
			cmd.Parameters.Add(new SqlParameter("@AHTN_CODE", SqlDbType.Char, 13, "AHTN_CODE"));
			cmd.Parameters.Add(new SqlParameter("@Item_Desc1", SqlDbType.Char, 35, "Item_Desc1"));
			cmd.Parameters.Add(new SqlParameter("@Item_Desc2", SqlDbType.Char, 35, "Item_Desc2"));
			cmd.Parameters.Add(new SqlParameter("@STAT_QTY", SqlDbType.Decimal, 14, "STAT_QTY"));
			cmd.Parameters.Add(new SqlParameter("@STAT_UNIT", SqlDbType.Char, 3, "STAT_UNIT"));
			cmd.Parameters.Add(new SqlParameter("@DECLARE_QTY", SqlDbType.Decimal, 14, "DECLARE_QTY"));
			cmd.Parameters.Add(new SqlParameter("@DECLARE_UNIT", SqlDbType.Char, 3, "DECLARE_UNIT"));
			cmd.Parameters.Add(new SqlParameter("@Item_AMOUNT", SqlDbType.Decimal, 18, "Item_AMOUNT"));
			
			cmd.Parameters.Add(new SqlParameter("@Import_DutyType", SqlDbType.Char, 1, "Import_DutyType"));
			cmd.Parameters.Add(new SqlParameter("@Import_ExptMethod", SqlDbType.Char, 1, "Import_ExptMethod"));
			cmd.Parameters.Add(new SqlParameter("@Import_ExptDuty", SqlDbType.Decimal, 10, "Import_ExptDuty"));
			cmd.Parameters.Add(new SqlParameter("@Import_ExptSpecDuty", SqlDbType.Decimal, 10, "Import_ExptSpecDuty"));
			
			cmd.Parameters.Add(new SqlParameter("@ST_DutyType", SqlDbType.Char, 1, "ST_DutyType"));
			cmd.Parameters.Add(new SqlParameter("@ST_ExptMethod", SqlDbType.Char, 1, "ST_ExptMethod"));
			cmd.Parameters.Add(new SqlParameter("@ST_ExptRate", SqlDbType.Decimal, 10, "ST_ExptRate"));
			cmd.Parameters.Add(new SqlParameter("@ST_ExptSpecDuty", SqlDbType.Decimal, 10, "ST_ExptSpecDuty"));

			// Int_LineNo is bound only in its Original version, because the commands use it just
			// for matching rows.
			cmd.Parameters.Add(new SqlParameter("@OriginalInt_LineNo", SqlDbType.Int, 10, "Int_LineNo")).SourceVersion = DataRowVersion.Original;
			cmd.Parameters.Add(new SqlParameter("@OriginalBranchID", SqlDbType.Char, 10, "BranchID")).SourceVersion = DataRowVersion.Original;
			cmd.Parameters.Add(new SqlParameter("@OriginalJob_No", SqlDbType.Char, 10, "Job_No")).SourceVersion = DataRowVersion.Original;
		
		}

		/// <summary>
		/// Sends every pending change of the named table in the caller's DataSet through the item
		/// commands, including rows marked with DataRow.Delete(). Rows must be marked deleted
		/// rather than removed to produce a DELETE. DBTableName, DBAccess and DBDataset are
		/// overwritten before the commands are built, because building them reads DBAccess for the
		/// connection.
		/// </summary>
		public bool DBDelete_CargoItems(ref DataSet sDBDataset ,string pTableName,DBMethods sDBAccess)
		{
			bool RunResult=false;
			DBTableName = pTableName;
			DBAccess = sDBAccess;
			DBDataset = sDBDataset;

			try
			{ 
				SetAdapterCommand_CargoItemsDetails(DBTableName);
				switch(DBPara.DBType)
				{
					case "MSSQL" :
						CD1DB_Adapter.Update(DBDataset, DBTableName);
						break;
					case "MYSQL":
						break;
				}           
				RunResult = true;
			}
			catch (Exception MI) 
			{
				MessageBox.Show(MI.Source + "\n" + MI.Message, "Update Adapter");
			}	

			return RunResult;
		}
	}
}
