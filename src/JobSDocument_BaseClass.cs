/*
 * Stores supporting-document rows for a job, keyed by branch, job number, code and reference
 * number, and writes them to SQL Server through a SqlDataAdapter. SaveRecord_DBAdapter first asks
 * the database whether the key exists. It then edits or adds the matching row in the caller's
 * DataSet with SaveTableRow and sends the table through UpdateAdapter_DBType.
 * DeleteRecords_DBAdapter sends the caller's DataSet the same way, so rows the caller has already
 * marked deleted go out as DELETE statements. Each send rebuilds the SQL text in SQLCmd_String and
 * then the adapter's three commands, whose update and delete statements find the database row by
 * its original key values.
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
	/// Base Class for : Job Supporting Documents
	/// </summary>
	public class JobSDocument_BaseClass {
		private string  DBTableName;
		
		private SqlDataAdapter CDS_MSSQLDBAdapter = new SqlDataAdapter();
		private DataSet DBDataset = new DataSet();
		private DBMethods  DBAccess = new DBMethods();
		/// <summary>
		/// This is set again on every save from the result of CheckRecordExist.
		/// </summary>
		private string EntryMode="";
		Appl_MainKey CDS_Key = new Appl_MainKey();
		
		public struct FieldName {
			public string  BranchID;
			public string  Job_No;
			
			public string  Code;
			public string  Doc_Type;
			public string  Date_Type;
			public DateTime  Doc_Date;
			
			public string  Station;
			public string  Ref_No;
			
		}
		
		/// <summary>
		/// Fields get empty strings and the global default date, so SaveTableRow can trim every
		/// field without meeting null.
		/// </summary>
		public FieldName Init_FieldName() {
			FieldName MySDocument_Info = new FieldName ();
			MySDocument_Info.BranchID = "";
			MySDocument_Info.Job_No = "";
			
			MySDocument_Info.Code = "";
			MySDocument_Info.Doc_Type = "";
			MySDocument_Info.Date_Type = "";
			MySDocument_Info.Doc_Date = GlobalParameter.DefaultDate;
			
			MySDocument_Info.Station = "";
			MySDocument_Info.Ref_No  = "";
			return MySDocument_Info;
			
		}
		/// <summary>
		/// The column names here must match SaveTableRow and the adapter parameters. The date goes
		/// through Tools_DBColumn with the same default date that Init_FieldName uses.
		/// </summary>
		public FieldName UpdateFieldName(DataRow dr) {
			FieldName MySDocument_Info = new FieldName ();
			
			MySDocument_Info.BranchID =  dr["BranchID"].ToString().Trim(); 
			MySDocument_Info.Job_No = dr["Job_No"].ToString().Trim(); 
			
			MySDocument_Info.Code =    dr["CODE"].ToString().Trim();
			MySDocument_Info.Doc_Type = dr["DOC_Type"].ToString().Trim();
			MySDocument_Info.Date_Type = dr["DATE_TYPE"].ToString().Trim();
			MySDocument_Info.Doc_Date = Tools_DBColumn<DateTime>.GetValue(dr["Date_Value"],GlobalParameter.DefaultDate);
                                                            
			MySDocument_Info.Station = dr["STATION"].ToString().Trim();
			MySDocument_Info.Ref_No = dr["REF_NO"].ToString().Trim();
			
			return MySDocument_Info;
			
		}
		
		private static string SqlQuote(string value)
		{
			// Null becomes an empty string and each single quote is doubled, so A'B is written as
			// 'A''B' both in the SQL text and in the Select filter.
			return (value == null) ? "" : value.Replace("'", "''");
		}
		
		public bool CheckRecordExist(Appl_MainKey CDSKey, DBMethods DBAccess)
		{
			bool	funcResult = false;
			// The query counts rows that match all four key columns, comparing Code with the key's
			// Type and REF_NO with its TableKey1.
			string SQLCmd ="Select Count(REF_NO) from " +
				CDSKey.TableName + 
				" where BranchID = '" + SqlQuote(CDSKey.BranchID) + 
				"' and Job_NO ='" + SqlQuote(CDSKey.Job_No) + 
				"' and Code = '" + SqlQuote(CDSKey.Type) + 
				"' and REF_NO = '" + SqlQuote(CDSKey.TableKey1) + 
				"'";
			// The result of DBMethods.FetchRecord decides between EDIT and NEW in
			// SaveRecord_DBAdapter.
			funcResult = DBAccess.FetchRecord(SQLCmd);
			return funcResult;
		}
		
		private void SaveTableRow(DataRow dr, FieldName MySDocument_Info)
		{
			// Every string field must be non-null, since ToString is called on it. Init_FieldName
			// and UpdateFieldName supply empty strings instead.
			dr["BranchID"]  = MySDocument_Info.BranchID.ToString().Trim();
			dr["Job_No"] = MySDocument_Info.Job_No.ToString().Trim();
			
			dr["CODE"]  = MySDocument_Info.Code.ToString().Trim();
			dr["DOC_Type"]    = MySDocument_Info.Doc_Type.ToString().Trim();
			dr["DATE_TYPE"]  = MySDocument_Info.Date_Type.ToString().Trim();
			dr["Date_Value"] = MySDocument_Info.Doc_Date;
			
			dr["STATION"]   = MySDocument_Info.Station.ToString().Trim();
			dr["REF_NO"]   = MySDocument_Info.Ref_No .ToString().Trim();	
			
		}
			
		public bool SaveRecord_DBAdapter( Appl_MainKey  CDSKey,ref DataSet pDBDataset, DBMethods pDBAccess, 
		                                  FieldName  MySDocument_Info)
		{
			bool  funcResult = false;
			DataRow dr =null;
			
			EntryMode = CDSKey.EntryMode.ToUpper().Trim();
			DBDataset = pDBDataset ;
			DBAccess = pDBAccess;
			DBTableName = CDSKey.TableName;
			bool flagExist = CheckRecordExist(CDSKey,DBAccess);
			// The mode passed in the key is replaced here, so only the database lookup decides
			// which branch runs.
			EntryMode = (flagExist==true) ? "EDIT" : "NEW";
			try
			{

				// ---- Save to main header dataset
				string SQLCmd;
				DataRow[] foundRow;
				
				
				if (EntryMode=="NEW")
				{
					// A new row is in the Added state, so the adapter sends it with the INSERT
					// command.
					dr = DBDataset.Tables[DBTableName].NewRow();
					SaveTableRow(dr,MySDocument_Info);
					DBDataset.Tables[DBTableName].Rows.Add(dr);	
				}
				else
				{
					// Fetch from Supporting Documents Dataset
					SQLCmd ="BranchID = '" + SqlQuote(CDSKey.BranchID) + 
						"' and Job_NO ='" + SqlQuote(CDSKey.Job_No) + 
						"' and Code = '" + SqlQuote(CDSKey.Type) + 
						"' and REF_NO = '" + SqlQuote(CDSKey.TableKey1) + 
						"'";
					// The in-memory table may not hold the row even when the database does; the
					// filter uses the same four key columns as the count query, quoted the same
					// way, and a row added for it is sent as an update.
					foundRow = DBDataset.Tables[DBTableName].Select(SQLCmd);
					if (foundRow.Length >0)	{
						dr  = foundRow[0];
						SaveTableRow(dr,MySDocument_Info);
					}
					else	{
						if (EntryMode!="DELETE")	{
							dr = DBDataset.Tables[DBTableName].NewRow();
							SaveTableRow(dr,MySDocument_Info);
							DBDataset.Tables[DBTableName].Rows.Add(dr);	
							// AcceptChanges makes the row's original values equal to its current
							// ones, and SetModified then marks it Modified. As a result, the
							// UPDATE's @Original parameters carry the same key and match the
							// database row.
							dr.AcceptChanges();
							dr.SetModified();
						}	
					}
				}	
				
				// ---- Update Dataset to DB
				if (UpdateAdapter_DBType(DBTableName)==false){
					funcResult = false;
				}
				else {
					funcResult = true;
				}
			}
			catch (Exception ex)
			{
				// Errors are shown in a message box and reported to the caller as false.
				MessageBox.Show(ex.Source + "\n" + ex.Message ,"Update Container");
				funcResult = false;
			}
			return funcResult;
		}
		
		private bool UpdateAdapter_DBType(string DBTableName) {
			bool funcResult = false;
			try {
				// The order matters, because the SQL text must be set before the commands are
				// built from it.
				Set_MSSQLString(DBTableName);
				SetSQLCommand_DBAdapter(DBTableName);
				
				switch (DBPara.DBType) {
					case  "MSSQL":
						CDS_MSSQLDBAdapter.Update(DBDataset, DBTableName);
						break;
					case "MYSQL":
						break;
				}
				funcResult = true;
			}
			catch (Exception ex) {
				MessageBox.Show(ex.Source + "\n" + ex.Message ,"Update Supporting Documents Adapter");
			}
			return funcResult;
		}

		private void Set_MSSQLString(string DBTableName) {
			// The statements go into SQLCmd_String, which SetSQLCommand_DBAdapter reads right
			// after.
			SQLCmd_String.Insert_SQLString = "INSERT INTO " + DBTableName + " (" +
				"BranchID, Job_No, CODE, DOC_Type,  " + 
				"DATE_TYPE, Date_Value, STATION, REF_NO  ) VALUES (" +
				"  @BranchID, @Job_No, @CODE, @DOC_Type,  " 
				+ "@DATE_TYPE, @Date_Value, @STATION, @REF_NO )";
			
			// All eight columns are set, the key columns included. Because the WHERE uses the
			// original key values, changing BranchID, Job_No, Code or Ref_No in a row rewrites the
			// key of the existing database row.
			SQLCmd_String.Update_SQLString =  "UPDATE " + DBTableName + " SET " +
				"BranchID =@BranchID, Job_No =@Job_No, CODE=@CODE, " + 
				" DOC_Type =@DOC_Type, DATE_TYPE =@DATE_TYPE,"
				+ "Date_Value =@Date_Value, " 
				+ " STATION =@STATION, REF_NO =@REF_NO " +
				" WHERE (BranchID = @OriginalBranchID and Job_No = @OriginalJob_No " + 
				" and Code = @OriginalCode and Ref_No = @OriginalRef_No) ";
			
			SQLCmd_String.Delete_SQLString = "DELETE FROM " + DBTableName +  
				" WHERE (BranchID = @OriginalBranchID and Job_No = @OriginalJob_No " + 
				" and Code = @OriginalCode and Ref_No = @OriginalRef_No) ";
		}
		
		private void SetSQLCommand_DBAdapter(string DBTableName) {
			switch (DBPara.DBType) {
				case  "MSSQL":
					SqlCommand cmdInsert = new SqlCommand();
					cmdInsert.CommandText = SQLCmd_String.Insert_SQLString ;
					SetSQLParameter_DBAdapter(ref cmdInsert);
					CDS_MSSQLDBAdapter.InsertCommand = cmdInsert;
					
					SqlCommand cmdUpdate = new SqlCommand();
					cmdUpdate.CommandText = SQLCmd_String.Update_SQLString  ;
					SetSQLParameter_DBAdapter(ref cmdUpdate);
					CDS_MSSQLDBAdapter.UpdateCommand = cmdUpdate;
					
					SqlCommand cmdDelete = new SqlCommand();
					cmdDelete.CommandText = SQLCmd_String.Delete_SQLString  ;
					SetSQLParameter_DBAdapter(ref cmdDelete);					
					CDS_MSSQLDBAdapter.DeleteCommand = cmdDelete;
					break;
					
				case "MYSQL":
					break;
			}	
		}
			
		/// <summary>
		/// Each parameter names its source column, so the adapter fills it from the row being sent.
		/// Char sizes are fixed, for example 3 for BranchID and 35 for REF_NO.
		/// </summary>
		private void SetSQLParameter_DBAdapter(ref SqlCommand cmd) {
			cmd.Parameters.Clear();
			// This uses the connection of the DBMethods stored by the last save or delete call.
			cmd.Connection = DBAccess.MSSQLConnection;
			cmd.CommandType = CommandType.Text;
			
			cmd.Parameters.Add (new SqlParameter("@BranchID", SqlDbType.Char, 3, "BranchID"));
			cmd.Parameters.Add (new SqlParameter("@Job_No", SqlDbType.Char, 10, "Job_No"));
			
			cmd.Parameters.Add (new SqlParameter("@CODE", SqlDbType.Char, 3, "CODE"));
			cmd.Parameters.Add (new SqlParameter("@DOC_Type", SqlDbType.Char, 1, "DOC_Type"));
			
			cmd.Parameters.Add (new SqlParameter("@DATE_TYPE", SqlDbType.Char, 1, "DATE_TYPE"));
			cmd.Parameters.Add (new SqlParameter("@Date_Value", SqlDbType.DateTime, 8, "Date_Value"));
			
			cmd.Parameters.Add (new SqlParameter("@STATION", SqlDbType.Char, 3, "STATION"));
			cmd.Parameters.Add (new SqlParameter("@REF_NO", SqlDbType.Char, 35, "REF_NO"));
			
			// These four read the row's Original version, which is the key as it was before any
			// edit, and feed the WHERE of the update and delete statements.
			cmd.Parameters.Add (new SqlParameter("@OriginalJob_No", SqlDbType.Char, 10, "Job_No")).SourceVersion = DataRowVersion.Original;
			cmd.Parameters.Add (new SqlParameter("@OriginalBranchID", SqlDbType.Char, 3, "BranchID")).SourceVersion = DataRowVersion.Original;
			
			cmd.Parameters.Add (new SqlParameter("@OriginalCode", SqlDbType.Char, 3, "CODE")).SourceVersion = DataRowVersion.Original;
			cmd.Parameters.Add (new SqlParameter("@OriginalRef_No", SqlDbType.Char, 35, "REF_NO")).SourceVersion = DataRowVersion.Original;
		}
			
			
		/// <summary>
		/// Rows must already be marked deleted in pDBDataset, because this method only builds the
		/// commands and sends the table. It works on pDBDataset directly and leaves the DBDataset
		/// field as it was.
		/// </summary>
		public bool DeleteRecords_DBAdapter(Appl_MainKey CDSKey, ref DataSet pDBDataset, DBMethods pDBAccess) {
			bool funcResult = false;
			DBTableName = CDSKey.TableName;
			DBAccess = pDBAccess;
			try {
				Set_MSSQLString(DBTableName);
				SetSQLCommand_DBAdapter(DBTableName);
				
				switch (DBPara.DBType) {
					case "MSSQL":
						// Besides deletions, any added or modified rows still pending in the table
						// are written too.
						CDS_MSSQLDBAdapter.Update(pDBDataset, DBTableName);
						break;
					case "MYSQL":
						break;
				}
				funcResult = true;
			}
			catch (Exception ex) {
				MessageBox.Show(ex.Source + "\n" + ex.Message ,"Delete Record Adapter");
			}
			return funcResult;
		}
		
	}
}
