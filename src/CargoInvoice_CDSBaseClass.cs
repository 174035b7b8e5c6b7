/*
 * Saves and reads one cargo invoice header row per job and branch through an in-memory DataSet,
 * and leaves the column mapping, SQL text and command parameters to a subclass. FetchRecord looks
 * up a row in the table named by the key and turns it into a FieldName through Update_FieldName.
 * SaveRecord_DBAdapter writes a FieldName into a new or matching row with SaveTableRow, then sends
 * the table to SQL Server through a SqlDataAdapter whose commands are rebuilt on each save. A save
 * keeps the dataset and DBMethods it is given in fields, and the private update steps after it
 * read them from there.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using SolvoRio.Library.DBComponents;
using SolvoRio.Library_Resources;


namespace SolvoRio.IXNEDEX.CDSuite
{
	/// <summary>
	/// Base Class for : Invoice Header
	/// </summary>
	public abstract class CargoInvoice_CDSBaseClass
	{
		/// <summary>
		/// A single adapter serves the whole object, and its insert, update and delete commands are
		/// replaced before every Update call.
		/// </summary>
		private SqlDataAdapter CDS_MSSQLDBAdapter = new SqlDataAdapter();
		private DataSet DBDataset = new DataSet();
		private DBMethods  DBAccess = new DBMethods();
		private string EntryMode="";
		private string DBTableName;

		
		/// <summary>
		/// FieldName is a struct, so it is passed by value and each caller and SaveTableRow works
		/// on its own copy.
		/// </summary>
		public struct FieldName {
			public string  BranchID;
			public string  Job_No;
			
			public string  CargoClass;
			public string  CargoDesc1;
			
			public string  CargoDesc2;
			public decimal PackageNo;
			
			public string  PackageType;
			public decimal Grs_Weight;
			
			public string  Grs_Unit;
			public decimal Volume;
			
			public string  Volume_Unit;
			public DateTime Invoice_Date;
			
			public string  Invoice_No;
			public string  Currency;
				
			public decimal Exchange_Rate;
			public decimal Invoice_Value;
			
			public string  Incoterm;
			public string  Pay_Country;
			
			public string  Marking;
			
		}
		
		
		// Initialize Fieldname
		public abstract FieldName Init_FieldName();
        public abstract FieldName Update_FieldName(DataRow dr);
        public abstract void SaveTableRow(DataRow dr, FieldName CargoInvoice_Info);
        public abstract void Set_MSSQLString(string DBTableName);
        public abstract void SetSQLParameter_DBAdapter(ref SqlCommand cmd, DBMethods DBAccess);
        // ---------------------- End of Abstract Procedures ------------------
		
		public FieldName FetchRecord(Appl_MainKey  CDSKey,DataSet DBDataset)
		{
			string FilterString ="" ;
			DataRow foundRow = null;
			FieldName CargoInvoice_Info;
			CargoInvoice_Info =new FieldName();
			// It starts from the subclass defaults, so a key with no matching row returns those
			// defaults unchanged.
			CargoInvoice_Info= Init_FieldName();
			
			// Reads the cargo invoice table that the key names, as the save does.
			string tblName = CDSKey.TableName;			
			DataRow[] filterRows;
			// Single quotes in the key are doubled so they stay inside the DataTable.Select
			// literal, and a job number O'K becomes 'O''K'.
			FilterString = "Job_No='" + CDSKey.Job_No.Trim().ToString().Replace("'", "''") + 
				"' and  BranchID ='" + CDSKey.BranchID.Trim().Replace("'", "''") +"'" ;
			
			// This reads the dataset passed in, not the DBDataset field, which the parameter
			// hides. Only the first matching row is used.
			filterRows = DBDataset.Tables[tblName].Select(FilterString);
			if (filterRows.Length > 0)	{
				foundRow = filterRows[0];
				CargoInvoice_Info = Update_FieldName(foundRow);
			}	
			
			return CargoInvoice_Info ;
		}
		
		
		public bool SaveRecord_DBAdapter(Appl_MainKey  CDSKey, ref DataSet sDBDataset, DBMethods sDBAccess, 
		                                 FieldName  CargoInvoice_Info)
		{
			bool funcResult = false;
			DataRow dr =null;
			// The mode is upper-cased and trimmed, so a key mode of "new " counts as NEW.
			EntryMode = CDSKey.EntryMode.ToUpper().Trim();
			
			// These are kept in fields because UpdateAdapter_DBType and SetSQLCommand_DBAdapter
			// read them instead of taking parameters.
			DBDataset = sDBDataset ;
			DBAccess = sDBAccess;
			DBTableName = CDSKey.TableName;
			
			try 	{
				// ---- Save to main header dataset
				string FilterString;
				DataRow[] filterRows;
				if (EntryMode=="NEW") 
				{
					dr = DBDataset.Tables[DBTableName].NewRow();
					SaveTableRow(dr,CargoInvoice_Info);
					DBDataset.Tables[DBTableName].Rows.Add(dr);
				}
				else	{
					// Fetch from Invoice Dataset
					
					FilterString = "Job_No='" + 
						CDSKey.Job_No.Trim().Replace("'", "''") + 
						"' and  BranchID ='" + 
						CDSKey.BranchID.Trim().Replace("'", "''") + 
						"'";
					// Any mode other than NEW edits the first row with the same job and branch. If
					// the in-memory table has no such row, it adds one, which the adapter then
					// inserts.
					filterRows = DBDataset.Tables[DBTableName].Select(FilterString);
					if (filterRows.Length > 0)	{
						dr = filterRows[0];
						SaveTableRow(dr,CargoInvoice_Info);
					}
					else {
						dr = DBDataset.Tables[DBTableName].NewRow();
						SaveTableRow(dr,CargoInvoice_Info);
						DBDataset.Tables[DBTableName].Rows.Add(dr);							
					}
				}	
				
				// ---- Update Dataset to DB	
				if (UpdateAdapter_DBType(DBTableName)==false)	{
					funcResult = false;
				}
				else {
					funcResult = true;
				}
			}
			catch (Exception ex)		{
				// Errors from filling the row end up here, and the caller only sees false.
				MessageBox.Show(ex.Source + "\n" + ex.Message,"Update Invoice Details");
				funcResult = false;
			}
			return funcResult;
		}


		
		private bool UpdateAdapter_DBType(string DBTableName) {
			bool funcResult = false;
			try {
				// Set_MSSQLString must run first, because it stores the SQL text that
				// SetSQLCommand_DBAdapter copies into the new commands.
				Set_MSSQLString(DBTableName);
				SetSQLCommand_DBAdapter(DBTableName);
				
				switch (DBPara.DBType) {
					case  "MSSQL":
						// Update sends every added, modified or deleted row in the table, not only
						// the row just saved.
						CDS_MSSQLDBAdapter.Update(DBDataset, DBTableName);
						break;
					case "MYSQL":						
						break;
				}
				funcResult = true;
			}
			catch (Exception ex) {
				MessageBox.Show(ex.Source + "\n" + ex.Message,"Update Invoice Details DB");
			}
			return funcResult;
		}
		

		private void SetSQLCommand_DBAdapter(string DBTableName) {
			switch (DBPara.DBType) {
				case  "MSSQL":
					SqlCommand cmdInsert = new SqlCommand();
					cmdInsert.CommandText = SQLCmd_String.Insert_SQLString ;
					// The subclass adds the connection and parameters to each command, using the
					// DBMethods stored by the last save.
					SetSQLParameter_DBAdapter(ref cmdInsert, DBAccess);
					CDS_MSSQLDBAdapter.InsertCommand = cmdInsert;
					
					SqlCommand cmdUpdate = new SqlCommand();
					cmdUpdate.CommandText = SQLCmd_String.Update_SQLString  ;
					SetSQLParameter_DBAdapter(ref cmdUpdate, DBAccess);
					CDS_MSSQLDBAdapter.UpdateCommand = cmdUpdate;
					
					SqlCommand cmdDelete = new SqlCommand();
					cmdDelete.CommandText = SQLCmd_String.Delete_SQLString  ;
					SetSQLParameter_DBAdapter(ref cmdDelete, DBAccess);					
					CDS_MSSQLDBAdapter.DeleteCommand = cmdDelete;
					break;
					
				case "MYSQL":					
					break;
			}	
		}
		
	
	}
}
