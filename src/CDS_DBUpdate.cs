/*
 * Copies business partner, container, supporting document, vehicle and item code records between
 * field structures and the tables of a DataSet the caller supplies, then writes each table's
 * pending changes to SQL Server through a SqlDataAdapter. Each save method stores the entry mode,
 * dataset and DBMethods (and, in some methods, the table name) in instance fields. It then finds
 * the row by its key with DataTable.Select or adds a new one, fills it, and calls the matching
 * UpdateDBFS or UpdateBPType method. That method rebuilds the adapter's insert, update and delete
 * commands for the table before it calls Update, so the shared adapter carries commands for the
 * table it is about to write. The adapter step runs only when DBPara.DBType is "MSSQL", and errors
 * appear in a message box as a false result instead of being thrown.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

using SolvoRio.Library.DBComponents;
using SolvoRio.Library_Resources;

namespace SolvoRio.IXNEDEX.CDSuite
{
	/// <summary>
	/// Summary description for CDS_DBUpdate.
	/// </summary>
	public class CDS_DBUpdate
	{
  #region "Business Partner , Container, Supporting Documents "

		/// <summary>
		/// Holds the table name set by SaveRecord_BusinessPartner and DeleteBPType_BusinessPartner.
		/// The container and supporting document saves use a local variable of the same name and
		/// leave this field as it was.
		/// </summary>
		string  DBTableName;

		/// <summary>
		/// Reads one partner of the given type for a job and branch from the named table of the
		/// dataset passed in, not from the DBDataset field. The result starts from the values
		/// Init_FieldName.TPartnerDetail sets, so when no row matches, the caller gets those values
		/// instead of null. If the table name is not in the dataset, Tables[...] returns null and
		/// Select throws. Nothing in this method catches that exception.
		/// </summary>
		public FieldName_TPartner GetRecord_TPartnerInfo(string BPType, Appl_MainKey MainKey, DataSet DBDataset, string pTableName)
		{
			string   searchKey="";
			DataRow  drNew = null;

			FieldName_TPartner PartnerFields = new FieldName_TPartner();
			Init_FieldName.TPartnerDetail (ref PartnerFields);
			
			string TableName = pTableName;
			
			// Example: job "J001", branch "B1", type "S" gives the filter Job_No='J001' and
			// BranchID ='B1' and  Type ='S'. The values go in between single quotes, so a quote
			// in the job or branch is doubled.
			searchKey = "Job_No='" + MainKey.Job_No.Trim().ToString ().Replace("'", "''") + "'"
				      + " and " + " BranchID ='" + MainKey.BranchID.Trim ().Replace("'", "''") + "'"
				      + " and " + " Type ='"     + BPType                   + "'";
			// Select uses the table's current rows, so rows added but not yet saved can match.
			// Rows already marked Deleted do not match.
			DataRow[] dr = DBDataset.Tables[TableName].Select (searchKey);

			// Only the first match is used. If two rows share the same job, branch and type, the
			// others are ignored.
			if(dr.Length > 0)
			{
				drNew = dr[0];
				PartnerFields = UpdateFieldName_Partner(drNew);
			}
	
			return  PartnerFields;
		}
		
		
		/// <summary>
		/// Copies the partner fields into a row and trims each one. Each field is called with
		/// ToString, so a field left null throws NullReferenceException before any later column is
		/// set. The columns already written keep their new values.
		/// </summary>
		private void SaveTableRow_BusinessPartner(System.Data.DataRow dr, FieldName_TPartner PartnerFields)
		{
			dr["BranchID"]   = PartnerFields.BranchID.ToString().Trim();
			dr["Job_No"]     = PartnerFields.Job_No.ToString().Trim();
			dr["Type"]       = PartnerFields.BP_Type.ToString().Trim();
			dr["Name"]       = PartnerFields.Name.ToString().Trim();
			dr["ADDRESS1"]   = PartnerFields.Address1.ToString().Trim();
			dr["ADDRESS2"]   = PartnerFields.Address2.ToString().Trim();
			dr["ADDRESS3"]   = PartnerFields.Address3.ToString().Trim();
			dr["ROC_NO"]     = PartnerFields.ROC_No.ToString().Trim();
			dr["Agent_Code"] = PartnerFields.Agent_Code.ToString().Trim();
		}

		/// <summary>
		/// Puts one partner into the dataset table and then sends the table to the database. The
		/// arguments go into the instance fields first, because UpdateBPType_BusinessPartner reads
		/// DBDataset from there and the command builder reads DBAccess. The method returns true
		/// only when the adapter step reports success. Any exception while touching the table is
		/// shown and gives false.
		/// </summary>
		public bool SaveRecord_BusinessPartner(string sEntryMode, ref DataSet pDataSet, DBMethods pDBAccess, 
			                                 string pTableName, FieldName_TPartner PartnersFields)
		{
			bool  bSaveRecord = false;

			DataRow drNew = null;
			string  searchKey =  "";

			// The mode is compared exactly as passed. Only "NEW" in capitals takes the add path,
			// and every other value, including "new" or "DELETE", goes to the lookup.
			EntryMode	 = sEntryMode;
			DBAccess 	 = pDBAccess;
			DBDataset 	 = pDataSet;
			DBTableName  = pTableName;

			try
			{
				#region  "Update BusinessPartner info into DataRow"

				if(EntryMode == "NEW")
				{
					drNew = DBDataset.Tables[DBTableName].NewRow();
					SaveTableRow_BusinessPartner (drNew, PartnersFields);
					DBDataset.Tables[DBTableName].Rows.Add (drNew);                  
				}
				else
				{
					// The lookup uses job, branch and partner type, as the update and delete key
					// on the type.
					searchKey =  "Job_No ='" + PartnersFields.Job_No.Trim().ToString ().Replace("'", "''") + "'" 
						      + " and " + " BranchID ='" + PartnersFields.BranchID.Trim().Replace("'", "''") + "'"
						      + " and " + " Type ='" + PartnersFields.BP_Type + "'";
	    
					DataRow[] dr = DBDataset.Tables[DBTableName].Select (searchKey);					
					// A matching row is overwritten in place. Once changed, it goes out through
					// the adapter's UPDATE, which finds it by the key values it had when loaded.
					if(dr.Length > 0)
					{
						drNew = dr[0];
						SaveTableRow_BusinessPartner (drNew, PartnersFields);
					}
					else
					{
						// When nothing matches, the partner is added whatever the mode is, so
						// editing a partner that is not yet in the table becomes an INSERT. This
						// save has no DELETE check, unlike the container, document, vehicle and
						// item code saves.
						drNew = DBDataset.Tables[DBTableName].NewRow();
						SaveTableRow_BusinessPartner (drNew, PartnersFields);
						DBDataset.Tables[DBTableName].Rows.Add (drNew);
					}

					
					#endregion
	
				}

				// The adapter step writes every pending change in the table, not only this row.
				// Earlier unsaved edits to other partners in the same table go out in the same
				// call.
				if (!UpdateBPType_BusinessPartner(DBTableName))
				{
					bSaveRecord = false;
				}
				else
				{
					bSaveRecord = true;
				}
			}
			catch (Exception exp)
			{
				// The box title tells the user which save failed. The exception is not passed on
				// to the caller.
				MessageBox.Show (exp.Source + "\n" + exp.Message, "Update Business Partner");
				bSaveRecord = false;
			}

			return bSaveRecord;
			
		}

		/// <summary>
		/// Rebuilds the partner commands for the named table and sends the pending changes that the
		/// DBDataset field holds for that table. The parameter hides the DBTableName field of the
		/// same name. The result is true whenever no exception escapes, so a DBType other than
		/// "MSSQL" reports success without writing anything.
		/// </summary>
		private bool UpdateBPType_BusinessPartner(string DBTableName)
		{
			bool  bUpdate = false;
			
			try
			{
				SetBusinessPartner_AdapterCommand (DBTableName);

				switch (DBPara.DBType)
				{
					case "MSSQL":
						// SqlDataAdapter.Update runs the INSERT for Added rows, the UPDATE for
						// Modified rows and the DELETE for Deleted rows, then accepts each row's
						// changes. If an UPDATE or DELETE affects no row, it raises
						// DBConcurrencyException, which the catch turns into false.
						CDS_MSSQLDBAdapter.Update(DBDataset, DBTableName);
						break;
					case "MYSQL":
						break;
					default:
						break;
				}
   
				bUpdate = true;

			}
			catch(Exception exp)
			{
				MessageBox.Show (exp.Source + "\n" + exp.Message, "Update BP Adapter");
			}
 
			return bUpdate;	       
		}

		/// <summary>
		/// Replaces all three commands of the shared adapter with ones for the partner table. The
		/// table name is joined into the SQL text as given, while the row values travel as
		/// parameters.
		/// </summary>
		private void SetBusinessPartner_AdapterCommand(string DBTableName)
		{
			SqlCommand insertCommand, updateCommand, deleteCommand;
			switch (DBPara.DBType)
			{
				case "MSSQL":
					// Insert command
					insertCommand = new SqlCommand();
					insertCommand.CommandText = "INSERT INTO " + DBTableName + 
						" (BranchID, Job_No, Type, Name, Address1, Address2, Address3, Org_Type, ROC_No, Agent_Code) " +
						" VALUES "  +
						"  (@BranchID, @Job_No, @Type, @Name, @Address1, "+
						"  @Address2, @Address3, @Org_Type, @ROC_No, @Agent_Code)" ;
					
					SetBPFields_MSSQLDBAdapter(ref insertCommand);
					CDS_MSSQLDBAdapter.InsertCommand = insertCommand;

					// Update command 
					updateCommand = new SqlCommand();
					// The update and delete match rows on branch, job and type.
					updateCommand.CommandText = "UPDATE " + DBTableName + 
						" SET Job_No=@Job_No, Type=@Type, Name=@Name, Address1=@Address1, " +
						" Address2=@Address2,Address3=@Address3,Org_Type=@Org_Type, " +
						" ROC_No=@ROC_No, Agent_Code=@Agent_Code " +
						" WHERE (BranchID = @OriginalBranchID and Job_No = @OriginalJob_No and Type = @OriginalType) " ;

					SetBPFields_MSSQLDBAdapter(ref updateCommand);
					CDS_MSSQLDBAdapter.UpdateCommand = updateCommand; 
					
					// Delete command
					deleteCommand = new SqlCommand();
					deleteCommand.CommandText = "DELETE FROM " + DBTableName +
						" WHERE (BranchID = @OriginalBranchID and Job_No = @OriginalJob_No and Type = @OriginalType) " ;
				
					// Each command gets its own new parameters from the helper. A SqlParameter can
					// belong to only one parameter collection, so one set cannot be shared between
					// the three commands.
					SetBPFields_MSSQLDBAdapter(ref deleteCommand);  
					CDS_MSSQLDBAdapter.DeleteCommand = deleteCommand;

					break;
				case "MYSQL":
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Ties the command to the connection held by DBAccess and adds parameters linked to row
		/// columns by source column name, so the adapter fills each one from the row it is writing.
		/// Every command receives all the parameters: the insert does not use the Original ones,
		/// and the delete does not use the current ones.
		/// </summary>
		private void SetBPFields_MSSQLDBAdapter(ref SqlCommand cmd)
		{
			cmd.Parameters.Clear();
			// DBAccess must already be set by a save or delete method. Otherwise the DBMethods
			// object created with the field is used.
			cmd.Connection    = DBAccess.MSSQLConnection; 
			cmd.CommandType   = CommandType.Text;

			// The last argument names the DataTable column that supplies the value. The width is
			// the Char size sent for it, for example 5 for the branch and 10 for the job.
			cmd.Parameters.Add(new SqlParameter("@BranchID",     SqlDbType.Char, 5,  "BranchID"));
			cmd.Parameters.Add(new SqlParameter("@Job_No",       SqlDbType.Char, 10, "Job_No")); 
			cmd.Parameters.Add(new SqlParameter("@Type",         SqlDbType.Char, 1,  "Type"));
			cmd.Parameters.Add(new SqlParameter("@Name",         SqlDbType.Char, 35, "Name"));
			cmd.Parameters.Add(new SqlParameter("@Address1",     SqlDbType.Char, 35, "Address1"));
			cmd.Parameters.Add(new SqlParameter("@Address2",     SqlDbType.Char, 35, "Address2"));
			cmd.Parameters.Add(new SqlParameter("@Address3",     SqlDbType.Char, 35, "Address3"));
			cmd.Parameters.Add(new SqlParameter("@Org_Type",     SqlDbType.Char, 1,  "Org_Type"));
			cmd.Parameters.Add(new SqlParameter("@ROC_No",       SqlDbType.Char, 17, "ROC_No"));
			cmd.Parameters.Add(new SqlParameter("@Agent_Code",   SqlDbType.Char, 6,  "Agent_Code"));

			// These parameters read the values the row had when it was loaded or last saved. They
			// feed the WHERE clause of the update and delete.
			cmd.Parameters.Add(new SqlParameter("@OriginalBranchID", SqlDbType.Char, 5, "BranchID")).SourceVersion = DataRowVersion.Original;
			cmd.Parameters.Add(new SqlParameter("@OriginalJob_No", SqlDbType.Char,  10, "Job_No")).SourceVersion = DataRowVersion.Original;
			cmd.Parameters.Add(new SqlParameter("@OriginalType",   SqlDbType.Char,  1,  "Type")).SourceVersion = DataRowVersion.Original;

		}

		/// <summary>
		/// Sends the pending changes of the named table in the dataset passed in, using freshly
		/// built partner commands. It marks nothing as deleted itself. Rows the caller has already
		/// marked Deleted go out as DELETE, and any added or changed rows in the table are written
		/// as well. DBAccess and DBTableName are stored in the fields, but the dataset is used
		/// directly and DBDataset is not changed.
		/// </summary>
		public bool DeleteBPType_BusinessPartner(DataSet pDBDataset, DBMethods pDBAccess, string pTableName)
		{
			bool  bDelete = false;
			
			DBTableName  = pTableName;
			DBAccess     = pDBAccess;
			
			try
			{
				SetBusinessPartner_AdapterCommand (DBTableName);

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
   
				// As in the save path, success only means that no exception was raised, and a
				// DBType other than "MSSQL" writes nothing.
				bDelete = true;

			}
			catch(Exception exp)
			{
				MessageBox.Show (exp.Source + "\n" + exp.Message, "Update BP Adapter");
			}

			return bDelete;
		
		}

		/// <summary>
		/// Builds a container structure from a row and trims each value. A DBNull column becomes an
		/// empty string, because DBNull.ToString returns one.
		/// </summary>
		public FieldName_Container UpdateFieldName_ContainerInfo (DataRow dr)
		{
			FieldName_Container FulInfo = new FieldName_Container();
			FulInfo.BranchID   = dr["BranchID"].ToString().Trim();
			FulInfo.Job_No     = dr["Job_No"].ToString().Trim();
			FulInfo.CTNo       = dr["CT_NO"].ToString().Trim();
			FulInfo.CTSize     = dr["CT_SIZE"].ToString().Trim();
			FulInfo.CTStatus   = dr["CT_STATUS"].ToString().Trim();
			FulInfo.CTType     = dr["CT_TYPE"].ToString().Trim();
			return FulInfo;
		}

		/// <summary>
		/// Writes the container fields into the row in order. A null field throws at its own
		/// column, leaving the earlier columns already changed.
		/// </summary>
		private void SaveTableRow_ContainerInfo (System.Data.DataRow dr, FieldName_Container ContainerInfo)
		{
			dr["BranchID"]       = ContainerInfo.BranchID.ToString().Trim();
			dr["Job_No"]         = ContainerInfo.Job_No.ToString().Trim();
			dr["CT_No"]          = ContainerInfo.CTNo.ToString().Trim();
			dr["CT_Type"]        = ContainerInfo.CTType.ToString().Trim();
			dr["CT_SIZE"]        = ContainerInfo.CTSize.ToString().Trim();
			dr["CT_STATUS"]      = ContainerInfo.CTStatus.ToString().Trim();
		}

		/// <summary>
		/// Follows the same pattern as the partner save, keyed on job, branch and container number.
		/// The mode is upper-cased and trimmed first, so "delete " and "DELETE" behave alike. The
		/// table name is a local variable here, so the DBTableName field keeps whatever an earlier
		/// partner call left in it.
		/// </summary>
		public bool SaveRecord_ContainerInfo(string sEntryMode, ref DataSet pDBDataset, DBMethods pDBAccess, 
			                                 string pDBTableName, FieldName_Container ContainerInfo)
		{
			bool  bSaveRecord = false;

			DataRow drNew = null;

			EntryMode       = sEntryMode.ToUpper().Trim();
			DBDataset       = pDBDataset;
			DBAccess        = pDBAccess;
			string DBTableName = pDBTableName;
			
			try
			{
				#region  "Update Container info into DataRow"

				if(EntryMode == "NEW")
				{
					drNew = DBDataset.Tables[DBTableName].NewRow();
					SaveTableRow_ContainerInfo (drNew, ContainerInfo);
					DBDataset.Tables[DBTableName].Rows.Add (drNew);                  
				}
				else
				{

					// Example: job "J001", branch "B1" and container "C-01" give the filter
					// Job_No='J001' AND BranchID='B1' AND  CT_No ='C-01'.
					string   searchKey="Job_No='" + ContainerInfo.Job_No.Trim().ToString ().Replace("'", "''") + "'"
						             + " AND BranchID='"  + ContainerInfo.BranchID.Trim().Replace("'", "''") + "'"
						             + " AND  CT_No ='"   + ContainerInfo.CTNo.Trim().Replace("'", "''") + "'";
	    
					// Rows already marked Deleted are not returned here. If a container is deleted
					// and then saved again before the adapter runs, it therefore gets a new row.
					DataRow[] dr = DBDataset.Tables[DBTableName].Select (searchKey);					
					if(dr.Length > 0)
					{
						// In DELETE mode a found row is still overwritten with the values passed
						// in, not removed. This method never deletes a row. The adapter's DELETE
						// runs only for rows the table already holds as Deleted.
						drNew = dr[0];
						SaveTableRow_ContainerInfo (drNew, ContainerInfo);
					}
					else
					{
						// Example: mode "EDIT" for a container not in the table adds a new row,
						// and the adapter inserts it. Mode "DELETE" for the same container leaves
						// the table as it was, and the adapter sends only the changes already
						// pending.
						if(EntryMode!="DELETE")
						{
							drNew = DBDataset.Tables[DBTableName].NewRow();
							SaveTableRow_ContainerInfo (drNew, ContainerInfo);
							DBDataset.Tables[DBTableName].Rows.Add (drNew);                  
						}
					}

				}
				
				#endregion
	
				// UpdateDBFS_ContainerInfo reads the DBDataset field set above, so the fields must
				// be stored before this call.
				if (!UpdateDBFS_ContainerInfo(DBTableName))
				{
					bSaveRecord = false;
				}
				else
				{
					bSaveRecord = true;
				}
			}
			catch (Exception exp)
			{
				MessageBox.Show (exp.Source + "\n" + exp.Message, "Update Container");
				bSaveRecord = false;
			}

			return bSaveRecord;
			
		}

		/// <summary>
		/// This method is public and can be called alone, but it reads the DBDataset and DBAccess
		/// fields. Before any save has set them, the dataset is empty, so Update cannot find the
		/// table, throws, and the method shows the error and returns false.
		/// </summary>
		public bool UpdateDBFS_ContainerInfo(string DBTableName)
		{
			bool  dbUpdate = false;
			
			try
			{
				SetContainer_AdapterCommand (DBTableName);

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
   
				dbUpdate = true;

			}
			catch(Exception exp)
			{
				MessageBox.Show(exp.Source + "\n" + exp.Message, "Update Container Adapter");
			}
 
			return dbUpdate;	       
		}

		/// <summary>
		/// Builds the container commands. Each command matches a row on the original job, branch
		/// and container number.
		/// </summary>
		private void SetContainer_AdapterCommand(string DBTableName)
		{
			SqlCommand insertCommand, updateCommand, deleteCommand;
			switch (DBPara.DBType)
			{
				case "MSSQL":
					// Insert command
					insertCommand = new SqlCommand();
					insertCommand.CommandText = "INSERT INTO " + DBTableName + 
						" (BranchID, Job_No, CT_NO, CT_TYPE, CT_SIZE, CT_STATUS) " +
						" VALUES "  +
						" (@BranchID, @Job_No, @CT_NO, @CT_TYPE, @CT_SIZE, "+
						"  @CT_STATUS)" ;
					
					SetContainerFields_MSSQLDBAdapter(ref insertCommand);
					CDS_MSSQLDBAdapter.InsertCommand = insertCommand;

					// Update command 
					updateCommand = new SqlCommand();
					// The SET list changes the job and container number but not the branch.
					// Because the WHERE uses the original values, a renumbered container updates
					// its old row instead of missing it.
					updateCommand.CommandText = "UPDATE " + DBTableName + 
						" SET Job_No=@Job_No, CT_NO=@CT_NO, CT_TYPE=@CT_TYPE, CT_SIZE=@CT_SIZE, " +
						" CT_STATUS=@CT_STATUS " +
						" WHERE (Job_No = @OriginalJob_No and BranchID = @OriginalBranchID and " +
						" CT_NO=@OriginalCT_NO) " ;

					SetContainerFields_MSSQLDBAdapter(ref updateCommand);
					CDS_MSSQLDBAdapter.UpdateCommand = updateCommand; 
					
					// Delete command
					deleteCommand = new SqlCommand();
					deleteCommand.CommandText = " DELETE FROM " + DBTableName +
						" WHERE (Job_No = @OriginalJob_No and BranchID = @OriginalBranchID and " +
						" CT_NO =@OriginalCT_NO) " ;
				
					SetContainerFields_MSSQLDBAdapter(ref deleteCommand);  
					CDS_MSSQLDBAdapter.DeleteCommand = deleteCommand;

					break;
				case "MYSQL":
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Uses the same binding as the partner helper, with container widths: 17 characters for
		/// the container number and 4 each for size and status.
		/// </summary>
		private void SetContainerFields_MSSQLDBAdapter(ref SqlCommand cmd)
		{
			cmd.Parameters.Clear();
			cmd.Connection   = DBAccess.MSSQLConnection; 
			cmd.CommandType  = CommandType.Text;
			
			cmd.Parameters.Add(new SqlParameter("@BranchID",    SqlDbType.Char, 5,  "BranchID"));
			cmd.Parameters.Add(new SqlParameter("@Job_No",      SqlDbType.Char, 10, "Job_No")); 
			cmd.Parameters.Add(new SqlParameter("@CT_NO",       SqlDbType.Char, 17, "CT_NO"));
			cmd.Parameters.Add(new SqlParameter("@CT_TYPE",     SqlDbType.Char, 1,  "CT_TYPE"));
			cmd.Parameters.Add(new SqlParameter("@CT_SIZE",     SqlDbType.Char, 4,  "CT_SIZE"));
			cmd.Parameters.Add(new SqlParameter("@CT_STATUS",   SqlDbType.Char, 4,  "CT_STATUS"));

			// An added row has no original version, but only the update and delete use these three
			// parameters, and the adapter runs those two only for rows that have one.
			cmd.Parameters.Add(new SqlParameter("@OriginalJob_No",   SqlDbType.Char, 10,  "Job_No")).SourceVersion = DataRowVersion.Original;
			cmd.Parameters.Add(new SqlParameter("@OriginalBranchID", SqlDbType.Char, 5,   "BranchID")).SourceVersion = DataRowVersion.Original;
			cmd.Parameters.Add(new SqlParameter("@OriginalCT_NO",    SqlDbType.Char, 17,  "CT_NO")).SourceVersion = DataRowVersion.Original;

		}

		
		/// <summary>
		/// Copies a supporting document into a row. The string fields are trimmed, while the date
		/// value is assigned as it is.
		/// </summary>
		private void SaveTableRow_SDocumentInfo(DataRow dr, FieldName_SDocument SDocumentInfo)
		{
			dr["BranchID"]   = SDocumentInfo.BranchID.ToString().Trim();
			dr["Job_No"]     = SDocumentInfo.Job_No.ToString().Trim();
			dr["Code"]       = SDocumentInfo.Code.ToString().Trim();
			dr["Ref_No"]     = SDocumentInfo.ReferenceNo.ToString().Trim();
			dr["Station"]    = SDocumentInfo.Station.ToString().Trim();
			dr["Date_Type"]  = SDocumentInfo.DateType.ToString().Trim();
			dr["Date_Value"] = SDocumentInfo.Date;
		}

		/// <summary>
		/// Same flow as the container save, but the key has four parts: job, branch, code and
		/// reference number. As in the container and vehicle saves, in DELETE mode a missing row
		/// is not created.
		/// </summary>
		public bool UpdateDBRecord_SDocumentInfo(string sEntryMode, ref DataSet pDBDataset, DBMethods pDBAccess, 
			string pDBTableName, FieldName_SDocument SDocumentInfo)
		{
			bool bSaveRecord = false;

			DataRow drNew = null;

			// Because of upper-casing and trimming, "new", "New " and "NEW" all take the add path.
			EntryMode       = sEntryMode.ToUpper().Trim();
			DBDataset       = pDBDataset;
			DBAccess        = pDBAccess;
			string DBTableName = pDBTableName;
			
			try
			{
				#region  "Update Supporting documents info into DataRow"

				if(EntryMode == "NEW")
				{
					drNew = DBDataset.Tables[DBTableName].NewRow();
					SaveTableRow_SDocumentInfo (drNew, SDocumentInfo);
					DBDataset.Tables[DBTableName].Rows.Add (drNew);                  
				}
				else
				{
					// The reference number can hold up to 35 characters. A quote inside it is
					// doubled, as in every key value of this filter.
					string   searchKey="Job_No='"   + SDocumentInfo.Job_No.Trim().ToString ().Replace("'", "''") + "'"
						             + " AND BranchID='"    + SDocumentInfo.BranchID.Replace("'", "''") + "'"
						             + " AND  Code ='"      + SDocumentInfo.Code.Replace("'", "''") + "'"
									+ " and  Ref_No = '"    + SDocumentInfo.ReferenceNo.Replace("'", "''") + "'" ;
	    
					// The first row found is the one updated, so rows with the same four key
					// values after the first are left alone.
					DataRow[] dr = DBDataset.Tables[DBTableName].Select (searchKey);					
					if(dr.Length > 0)
					{
						drNew = dr[0];
						SaveTableRow_SDocumentInfo (drNew, SDocumentInfo);
					}
					else
					{
						// Example: mode "DELETE" for reference "INV/22" with no matching row adds
						// nothing. Any other mode adds a new document row, which the adapter then
						// inserts.
						if(EntryMode!="DELETE")
						{
							drNew = DBDataset.Tables[DBTableName].NewRow();
							SaveTableRow_SDocumentInfo (drNew, SDocumentInfo);
							DBDataset.Tables[DBTableName].Rows.Add (drNew);                  
						}
					}

				}
				
				#endregion
	
				if (!UpdateDBFS_SDocumentInfo(DBTableName))
				{
					bSaveRecord = false;
				}
				else
				{
					bSaveRecord = true;
				}
			}
			catch (Exception exp)
			{
				MessageBox.Show (exp.Source + "\n" + exp.Message, "Update Supporting Documents");
				bSaveRecord = false;
			}

			return bSaveRecord;
			
		}

		/// <summary>
		/// Runs the same adapter step for supporting documents. It also reads the DBDataset field,
		/// so a document save must come first, and it reports success whenever nothing throws.
		/// </summary>
		public bool UpdateDBFS_SDocumentInfo(string DBTableName)
		{
			bool  bUpdate = false;
			
			try
			{
				SetSDocument_AdapterCommand (DBTableName);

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
   
				bUpdate = true;

			}
			catch(Exception exp)
			{
				MessageBox.Show (exp.Source + "\n" + exp.Message, "Update Supporting Documents Adapter");
			}
 
			return bUpdate;	       
		}

		/// <summary>
		/// Builds the document commands, keyed on four columns. The UPDATE can change the job, code
		/// and reference number, but not the branch.
		/// </summary>
		private void SetSDocument_AdapterCommand(string DBTableName)
		{
			SqlCommand insertCommand, updateCommand, deleteCommand;
			switch (DBPara.DBType)
			{
				case "MSSQL":
					// Insert command
					insertCommand = new SqlCommand();
					insertCommand.CommandText = "INSERT INTO " + DBTableName + "(BranchID, Job_No, CODE, REF_NO, STATION, DATE_TYPE, DATE_Value) " +
						" VALUES "  +
						" (@BranchID, @Job_No, @CODE, @REF_NO, @STATION, "+
						"  @DATE_TYPE, @DATE_Value )" ;
					
					SetSDocument_MSSQLDBAdapter(ref insertCommand);
					CDS_MSSQLDBAdapter.InsertCommand = insertCommand;

					// Update command 
					updateCommand = new SqlCommand();
					// Example: changing the reference of a loaded row from "A1" to "A2" sets
					// REF_NO to "A2" in the row whose original Ref_No is "A1".
					updateCommand.CommandText = "UPDATE " + DBTableName + 
						" SET Job_No=@Job_No, CODE=@CODE, REF_NO=@REF_NO, STATION=@STATION, " +
						" DATE_TYPE=@DATE_TYPE, DATE_Value =@DATE_Value " +
						" WHERE (Job_No = @OriginalJob_No and BranchID = @OriginalBranchID and " +
						" CODE=@OriginalCODE and Ref_No =@OriginalRef_No) " ;

					SetSDocument_MSSQLDBAdapter(ref updateCommand);
					CDS_MSSQLDBAdapter.UpdateCommand = updateCommand; 
					
					// Delete command
					deleteCommand = new SqlCommand();
					deleteCommand.CommandText = "DELETE FROM " + DBTableName +
						" WHERE (Job_No = @OriginalJob_No and BranchID = @OriginalBranchID and " +
						" CODE=@OriginalCODE and Ref_No =@OriginalRef_No) " ;
				
					SetSDocument_MSSQLDBAdapter(ref deleteCommand);  
					CDS_MSSQLDBAdapter.DeleteCommand = deleteCommand;

					break;
				case "MYSQL":
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Binds document parameters to the row columns. The date is typed DateTime with size 8,
		/// the storage size of a SQL Server datetime, and the other values are fixed-width Char.
		/// </summary>
		private void SetSDocument_MSSQLDBAdapter(ref SqlCommand cmd)
		{
			cmd.Parameters.Clear();
			cmd.Connection   = DBAccess.MSSQLConnection; 
			cmd.CommandType  = CommandType.Text;

			cmd.Parameters.Add(new SqlParameter("@BranchID",   SqlDbType.Char,     5,  "BranchID"));
			cmd.Parameters.Add(new SqlParameter("@Job_No",     SqlDbType.Char,    10,  "Job_No")); 
			cmd.Parameters.Add(new SqlParameter("@CODE",       SqlDbType.Char,     3,  "CODE"));
			cmd.Parameters.Add(new SqlParameter("@REF_NO",     SqlDbType.Char,    35,  "REF_NO"));
			cmd.Parameters.Add(new SqlParameter("@STATION",    SqlDbType.Char,     3,  "STATION"));
			cmd.Parameters.Add(new SqlParameter("@DATE_TYPE",  SqlDbType.Char,     1,  "DATE_TYPE"));
			// The source columns are named in capitals here while SaveTableRow_SDocumentInfo
			// writes "Code" and "Ref_No". The adapter finds each column by these names when it
			// reads the row.
			cmd.Parameters.Add(new SqlParameter("@DATE_Value", SqlDbType.DateTime, 8,  "DATE_Value"));

			cmd.Parameters.Add(new SqlParameter("@OriginalJob_No",   SqlDbType.Char, 10, "Job_No")).SourceVersion = DataRowVersion.Original;
			cmd.Parameters.Add(new SqlParameter("@OriginalBranchID", SqlDbType.Char,  5, "BranchID")).SourceVersion = DataRowVersion.Original;
			cmd.Parameters.Add(new SqlParameter("@OriginalCODE",     SqlDbType.Char, 17, "CODE")).SourceVersion = DataRowVersion.Original;
			cmd.Parameters.Add(new SqlParameter("@OriginalRef_NO",   SqlDbType.Char, 35, "REF_NO")).SourceVersion = DataRowVersion.Original;

		}
#endregion 


    
		/// <summary>
		/// Maps a partner row to a FieldName_TPartner. GetRecord_TPartnerInfo uses it for the first
		/// row that matches. DBNull values become empty strings through ToString.
		/// </summary>
		public FieldName_TPartner UpdateFieldName_Partner(DataRow  dr)
		{
			FieldName_TPartner FulInfo = new FieldName_TPartner();

			FulInfo.BranchID   = dr["BranchID"].ToString();
			FulInfo.Job_No     = dr["Job_No"].ToString().Trim();
            FulInfo.Name       = dr["NAME"].ToString().Trim();
            FulInfo.BP_Type    = dr["TYPE"].ToString().Trim();
            FulInfo.Address1   = dr["Address1"].ToString().Trim();
            FulInfo.Address2   = dr["Address2"].ToString().Trim();
            FulInfo.Address3   = dr["Address3"].ToString().Trim();
			FulInfo.ROC_No     = dr["ROC_No"].ToString().Trim();
			FulInfo.Agent_Code = dr["Agent_Code"].ToString().Trim();

			return FulInfo;
		}

		/// <summary>
		/// One adapter serves the partner, container and document tables. Its commands are replaced
		/// before every Update, so it always holds the ones built last.
		/// </summary>
		private SqlDataAdapter CDS_MSSQLDBAdapter = new SqlDataAdapter();

		/// <summary>
		/// Set from the dataset argument by each save method and read by the UpdateDBFS methods.
		/// Until then it is an empty DataSet with no tables.
		/// </summary>
		private DataSet          DBDataset  = new DataSet();
		/// <summary>
		/// Supplies the SQL Server connection that every built command runs on.
		/// </summary>
		private DBMethods        DBAccess   = new DBMethods();
		/// <summary>
		/// Holds the last entry mode passed to a save. The container and document saves store it
		/// upper-cased and trimmed, while the partner save stores it as given.
		/// </summary>
		private string           EntryMode  = "";

		private Appl_MainKey    CDS_MainKey = new Appl_MainKey();

        /// <summary>
        /// Handles vehicle records keyed by job, branch and line number, in the same way as
        /// containers. As a nested class it keeps its own mode, dataset, DBMethods, table name and
        /// adapter, so it shares no state with an outer instance and is set up only through its own
        /// save method.
        /// </summary>
        public class Vehicle_DBAccess
        {
            /// <summary>
            /// Convert.ToInt16 and Convert.ToDateTime throw InvalidCastException on DBNull, so a
            /// row without an engine size or manufacture date cannot be read into the structure. An
            /// engine size above 32767 throws OverflowException.
            /// </summary>
            public CDS_FieldNameEntity.Vehicle UpdateFieldName_VehicleInfo(DataRow dr)
            {
                CDS_FieldNameEntity.Vehicle VehiInfo = new CDS_FieldNameEntity.Vehicle();
                VehiInfo.BranchID = dr["BranchID"].ToString().Trim();
                VehiInfo.Job_No = dr["Job_No"].ToString().Trim();
                VehiInfo.Line_No = dr["Line_No"].ToString().Trim();
                VehiInfo.Brand_Name = dr["Brand"].ToString().Trim();
                VehiInfo.Model_Type = dr["Model"].ToString().Trim();
                VehiInfo.Engine_No = dr["Engine_No"].ToString().Trim();
                VehiInfo.Chasis_No = dr["Chasis_No"].ToString().Trim();
                VehiInfo.CC = Convert.ToInt16(dr["CC"]);
                VehiInfo.Mft_Date = Convert.ToDateTime(dr["Mft_Date"]);
                return VehiInfo;
            }
            /// <summary>
            /// CC is written as its string form and Mft_Date as the value itself. A numeric
            /// DataColumn converts the string when it is assigned, and a string it cannot parse
            /// throws.
            /// </summary>
            private void SaveTableRow_VehicleInfo(DataRow dr, CDS_FieldNameEntity.Vehicle VehicleInfo)
            {
                dr["BranchID"] = VehicleInfo.BranchID.ToString().Trim();
                dr["Job_No"] = VehicleInfo.Job_No.ToString().Trim();
                dr["Line_No"] = VehicleInfo.Line_No.ToString().Trim();
                dr["Brand"] = VehicleInfo.Brand_Name.ToString().Trim();
                dr["Model"] = VehicleInfo.Model_Type.ToString().Trim();
                dr["Engine_No"] = VehicleInfo.Engine_No.ToString().Trim();
                dr["Chasis_No"] = VehicleInfo.Chasis_No.ToString().Trim();
                dr["CC"] = VehicleInfo.CC.ToString().Trim();
                dr["Mft_Date"] = VehicleInfo.Mft_Date;
            }
            /// <summary>
            /// Follows the same steps as the container save: the mode is upper-cased and trimmed,
            /// NEW adds a row, and other modes update a matching line or add one unless the mode is
            /// DELETE. Unlike the outer container save, the table name is stored in this class's
            /// DBTableName field.
            /// </summary>
            public bool SaveRecord_VehicleInfo(string sEntryMode, ref DataSet pDBDataset, DBMethods pDBAccess, string pDBTableName, CDS_FieldNameEntity.Vehicle Vehicle_Info)
            {
                bool bSaveRecord = false;
                DataRow drNew = null;
                EntryMode = sEntryMode.ToUpper().Trim();
                DBDataset = pDBDataset;
                DBAccess = pDBAccess;
                DBTableName = pDBTableName;

                try
                {
                    #region  "Update Vehicle info into DataRow"

                    if (EntryMode == "NEW")
                    {
                        drNew = DBDataset.Tables[DBTableName].NewRow();
                        SaveTableRow_VehicleInfo(drNew, Vehicle_Info);
                        DBDataset.Tables[DBTableName].Rows.Add(drNew);
                    }
                    else
                    {

                        // Example: job "J001", branch "B1" and line "0003" give the filter
                        // Job_No='J001' AND BranchID='B1' AND Line_No ='0003'.
                        string searchKey = "Job_No='" + Vehicle_Info.Job_No.Trim().ToString().Replace("'", "''") + "'"
                                         + " AND BranchID='" + Vehicle_Info.BranchID.Replace("'", "''") + "'"
                                         + " AND Line_No ='" + Vehicle_Info.Line_No.Replace("'", "''") + "'";

                        DataRow[] dr = DBDataset.Tables[DBTableName].Select(searchKey);
                        if (dr.Length > 0)
                        {
                            drNew = dr[0];
                            SaveTableRow_VehicleInfo(drNew, Vehicle_Info);
                        }
                        else
                        {
                            // Example: mode "DELETE" for line "0003" of a job that has no such row
                            // adds nothing. Update then sends only the changes already pending in
                            // the table and returns true.
                            if (EntryMode != "DELETE")
                            {
                                drNew = DBDataset.Tables[DBTableName].NewRow();
                                SaveTableRow_VehicleInfo(drNew, Vehicle_Info);
                                DBDataset.Tables[DBTableName].Rows.Add(drNew);
                            }
                        }

                    }

                    #endregion

                    if (!UpdateDBFS_VehicleInfo(DBTableName))
                    {
                        bSaveRecord = false;
                    }
                    else
                    {
                        bSaveRecord = true;
                    }
                }
                catch (Exception exp)
                {
                    MessageBox.Show(exp.Source + "\n" + exp.Message, "Update Container");
                    bSaveRecord = false;
                }

                return bSaveRecord;
            }
            /// <summary>
            /// Uses this instance's own DBDataset and adapter, so it writes only after
            /// SaveRecord_VehicleInfo has set them on the same object. Before that the table is
            /// missing, and the call shows an error and returns false.
            /// </summary>
            public bool UpdateDBFS_VehicleInfo(string DBTableName)
            {
                bool dbUpdate = false;
                try
                {
                    SetAdapterCommand_VehicleInfo(DBTableName);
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

                    dbUpdate = true;
                }
                catch (Exception exp)
                {
                    MessageBox.Show(exp.Source + "\n" + exp.Message, "Update Container Adapter");
                }

                return dbUpdate;
            }
            /// <summary>
            /// Builds the vehicle commands. Each command matches a row on the original job, branch
            /// and line number.
            /// </summary>
            private void SetAdapterCommand_VehicleInfo(string DBTableName)
            {
                SqlCommand insertCommand, updateCommand, deleteCommand;
                switch (DBPara.DBType)
                {
                    case "MSSQL":
                        // Insert command
                        insertCommand = new SqlCommand();
                        insertCommand.CommandText = "INSERT INTO " + DBTableName +
                            " (BranchID, Job_No, Line_No, Brand, Model, " +
                            "  Engine_No, Chasis_No, CC, Mft_Date ) " +
                            " VALUES " +
                            " (@BranchID, @Job_No, @Line_No, @Brand, @Model, " +
                            "  @Engine_No, @Chasis_No, @CC, @Mft_Date )";

                        SetMSSQLDBAdapter_VehicleInfo(ref insertCommand);
                        CDS_MSSQLDBAdapter.InsertCommand = insertCommand;

                        // Update command 
                        updateCommand = new SqlCommand();
                        // Unlike the partner, container and document updates, this SET also writes
                        // BranchID, so a vehicle can move to another branch while the WHERE still
                        // finds it by its old branch.
                        updateCommand.CommandText = "UPDATE " + DBTableName +
                            " SET Job_No=@Job_No, Line_No=@Line_No, Brand=@Brand, " +
                            "     Model=@Model, Engine_No=@Engine_No, Chasis_No=@Chasis_No, " +
                            "     CC=@CC, Mft_Date=@Mft_Date, BranchID=@BranchID " +
                            " WHERE (Job_No = @OriginalJob_No and BranchID = @OriginalBranchID and " +
                            " Line_No=@OriginalLine_No) ";

                        SetMSSQLDBAdapter_VehicleInfo(ref updateCommand);
                        CDS_MSSQLDBAdapter.UpdateCommand = updateCommand;

                        // Delete command
                        deleteCommand = new SqlCommand();
                        deleteCommand.CommandText = " DELETE FROM " + DBTableName +
                            " WHERE (Job_No = @OriginalJob_No and BranchID = @OriginalBranchID and " +
                            " Line_No =@OriginalLine_No) ";

                        SetMSSQLDBAdapter_VehicleInfo(ref deleteCommand);
                        CDS_MSSQLDBAdapter.DeleteCommand = deleteCommand;

                        break;
                    case "MYSQL":
                        break;
                    default:
                        break;
                }
            }
            /// <summary>
            /// Binds the vehicle parameters to the row columns. Line numbers are Char(4), and the
            /// brand is Char(35) while the model, engine and chassis are each Char(20).
            /// </summary>
            private void SetMSSQLDBAdapter_VehicleInfo(ref SqlCommand cmd)
            {
                cmd.Parameters.Clear();
                cmd.Connection = DBAccess.MSSQLConnection;
                cmd.CommandType = CommandType.Text;

                cmd.Parameters.Add(new SqlParameter("@BranchID", SqlDbType.Char, 5, "BranchID"));
                cmd.Parameters.Add(new SqlParameter("@Job_No", SqlDbType.Char, 10, "Job_No"));
                cmd.Parameters.Add(new SqlParameter("@Line_No", SqlDbType.Char, 4, "Line_No"));

                cmd.Parameters.Add(new SqlParameter("@Brand", SqlDbType.Char, 35, "Brand"));
                cmd.Parameters.Add(new SqlParameter("@Model", SqlDbType.Char, 20, "Model"));
                cmd.Parameters.Add(new SqlParameter("@Engine_No", SqlDbType.Char, 20, "Engine_No"));
                cmd.Parameters.Add(new SqlParameter("@Chasis_No", SqlDbType.Char, 20, "Chasis_No"));
                // CC is an Int parameter, and the size argument has no effect on a fixed-size type
                // such as this.
                cmd.Parameters.Add(new SqlParameter("@CC", SqlDbType.Int, 5, "CC"));
                cmd.Parameters.Add(new SqlParameter("@Mft_Date", SqlDbType.DateTime, 8, "Mft_Date"));

                cmd.Parameters.Add(new SqlParameter("@OriginalJob_No", SqlDbType.Char, 10, "Job_No")).SourceVersion = DataRowVersion.Original;
                cmd.Parameters.Add(new SqlParameter("@OriginalBranchID", SqlDbType.Char, 5, "BranchID")).SourceVersion = DataRowVersion.Original;
                cmd.Parameters.Add(new SqlParameter("@OriginalLine_No", SqlDbType.Char, 4, "Line_No")).SourceVersion = DataRowVersion.Original;

            }
            /// <summary>
            /// These are this instance's copies of the working state. Each call to
            /// SaveRecord_VehicleInfo overwrites them.
            /// </summary>
            private string EntryMode = "";
            private DataSet DBDataset = new DataSet();
            private DBMethods DBAccess = new DBMethods();
            private string DBTableName = "";
            private SqlDataAdapter CDS_MSSQLDBAdapter = new SqlDataAdapter();
        }
        /// <summary>
        /// Handles item code records: five pairs of IC type and HS values per job, branch and line
        /// number. They are saved and written like vehicles, with the same private state and
        /// adapter pattern.
        /// </summary>
        public class ItemCode_Class
        {
            /// <summary>
            /// Because this is a struct, it goes to the save method by value. Its string fields
            /// start as null, and SaveTableRow_ItemCode calls ToString on each one, so
            /// InitFieldName or explicit assignment must fill every field first.
            /// </summary>
            public struct FieldName_ItemCode
            {
                public string BranchID;
                public string Job_No;
                public string Line_No;

                public string IC1_Type;
                public string IC1_HS;
                public string IC2_Type;
                public string IC2_HS;
                public string IC3_Type;
                public string IC3_HS;
                public string IC4_Type;
                public string IC4_HS;
                public string IC5_Type;
                public string IC5_HS;
            }
            /// <summary>
            /// Takes the struct by ref so that the caller's own copy is changed. A field left empty
            /// is saved as an empty string, not DBNull.
            /// </summary>
            public static void InitFieldName(ref FieldName_ItemCode ItemCode_Info)
            {
                ItemCode_Info.BranchID = "";
                ItemCode_Info.Job_No = "";
                ItemCode_Info.Line_No = "";
                ItemCode_Info.IC1_Type = "";
                ItemCode_Info.IC1_HS = "";
                ItemCode_Info.IC2_Type = "";
                ItemCode_Info.IC2_HS = "";
                ItemCode_Info.IC3_Type = "";
                ItemCode_Info.IC3_HS = "";
                ItemCode_Info.IC4_Type = "";
                ItemCode_Info.IC4_HS = "";
                ItemCode_Info.IC5_Type = "";
                ItemCode_Info.IC5_HS = "";
            }
            /// <summary>
            /// Trims and writes all thirteen values. If any one is null, the method throws
            /// NullReferenceException, and the save shows the error and returns false.
            /// </summary>
            private void SaveTableRow_ItemCode(DataRow dr, FieldName_ItemCode ItemCode_Info)
            {
                dr["BranchID"] = ItemCode_Info.BranchID.ToString().Trim();
                dr["Job_No"]   = ItemCode_Info.Job_No.ToString().Trim();
                dr["Line_No"]  = ItemCode_Info.Line_No.ToString().Trim();
                dr["IC1_Type"] = ItemCode_Info.IC1_Type.ToString().Trim();
                dr["IC1_HS"]   = ItemCode_Info.IC1_HS.ToString().Trim();
                dr["IC2_Type"] = ItemCode_Info.IC2_Type.ToString().Trim();
                dr["IC2_HS"]   = ItemCode_Info.IC2_HS.ToString().Trim();
                dr["IC3_Type"] = ItemCode_Info.IC3_Type.ToString().Trim();
                dr["IC3_HS"]   = ItemCode_Info.IC3_HS.ToString().Trim();
                dr["IC4_Type"] = ItemCode_Info.IC4_Type.ToString().Trim();
                dr["IC4_HS"]   = ItemCode_Info.IC4_HS.ToString().Trim();
                dr["IC5_Type"] = ItemCode_Info.IC5_Type.ToString().Trim();
                dr["IC5_HS"]   = ItemCode_Info.IC5_HS.ToString().Trim();
            }


            /// <summary>
            /// Follows the same flow as the vehicle save, keyed on job, branch and line number. A
            /// found row is overwritten even in DELETE mode, and only a missing row is skipped in
            /// that mode.
            /// </summary>
            public bool SaveRecord_ItemCode(string sEntryMode, ref DataSet pDBDataset, DBMethods pDBAccess, string pDBTableName, FieldName_ItemCode ItemCode_Info)
            {
                bool bSaveRecord = false;
                DataRow drNew = null;
                EntryMode = sEntryMode.ToUpper().Trim();
                DBDataset = pDBDataset;
                DBAccess = pDBAccess;
                DBTableName = pDBTableName;

                try
                {
                    #region  "Update Item Code info into DataRow"

                    if (EntryMode == "NEW")
                    {
                        drNew = DBDataset.Tables[DBTableName].NewRow();
                        SaveTableRow_ItemCode(drNew, ItemCode_Info);
                        DBDataset.Tables[DBTableName].Rows.Add(drNew);
                    }
                    else
                    {

                        // Example: job "J001", branch "B1" and line "0002" give the filter
                        // Job_No='J001' AND BranchID='B1' AND Line_No ='0002'.
                        string searchKey = "Job_No='" + ItemCode_Info.Job_No.Trim().ToString().Replace("'", "''") + "'"
                                         + " AND BranchID='" + ItemCode_Info.BranchID.Replace("'", "''") + "'"
                                         + " AND Line_No ='" + ItemCode_Info.Line_No.Replace("'", "''") + "'";

                        DataRow[] dr = DBDataset.Tables[DBTableName].Select(searchKey);
                        if (dr.Length > 0)
                        {
                            drNew = dr[0];
                            SaveTableRow_ItemCode(drNew, ItemCode_Info);
                        }
                        else
                        {
                            if (EntryMode != "DELETE")
                            {
                                drNew = DBDataset.Tables[DBTableName].NewRow();
                                SaveTableRow_ItemCode(drNew, ItemCode_Info);
                                DBDataset.Tables[DBTableName].Rows.Add(drNew);
                            }
                        }

                    }

                    #endregion

                    if (!UpdateDBFS_ItemCode(DBTableName))
                    {
                        bSaveRecord = false;
                    }
                    else
                    {
                        bSaveRecord = true;
                    }
                }
                catch (Exception exp)
                {
                    MessageBox.Show(exp.Source + "\n" + exp.Message, "Update Container");
                    bSaveRecord = false;
                }

                return bSaveRecord;
            }

            /// <summary>
            /// Runs the same adapter step as the vehicle class, on this instance's dataset and
            /// table name. The result is true whenever nothing throws.
            /// </summary>
            public bool UpdateDBFS_ItemCode(string DBTableName)
            {
                bool dbUpdate = false;

                try
                {
                    SetAdapterCommand_ItemCode(DBTableName);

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

                    dbUpdate = true;

                }
                catch (Exception exp)
                {
                    MessageBox.Show(exp.Source + "\n" + exp.Message, "Update Container Adapter");
                }

                return dbUpdate;
            }

            /// <summary>
            /// Builds the item code commands. Each command matches a row on the original job,
            /// branch and line number.
            /// </summary>
            private void SetAdapterCommand_ItemCode(string DBTableName)
            {
                SqlCommand insertCommand, updateCommand, deleteCommand;
                switch (DBPara.DBType)
                {
                    case "MSSQL":
                        #region  "Insert Command"

                        insertCommand = new SqlCommand();
                        insertCommand.CommandText = "INSERT INTO " + DBTableName +
                            " (BranchID, Job_No, Line_No, IC1_Type, IC1_HS, " +
                            "  IC2_Type, IC2_HS, IC3_Type, IC3_HS, IC4_Type, " +
                            "  IC4_HS, IC5_Type, IC5_HS )" +
                            " VALUES " +
                            " (@BranchID, @Job_No, @Line_No, @IC1_Type,  @IC1_HS, " +
                            "  @IC2_Type, @IC2_HS, @IC3_Type, @IC3_HS,  @IC4_Type, @IC4_HS, @IC5_Type, @IC5_HS )";

                        SetMSSQLDBAdapter_ItemCode(ref insertCommand);
                        CDS_MSSQLDBAdapter.InsertCommand = insertCommand;
                        #endregion

                        #region "Update command"

                        updateCommand = new SqlCommand();
                        // This UPDATE rewrites every column, including the branch and all five
                        // type and HS pairs. Clearing a pair therefore means sending empty strings
                        // for it.
                        updateCommand.CommandText = "UPDATE " + DBTableName +
                                     " SET Job_No=@Job_No, Line_No=@Line_No, IC1_Type=@IC1_Type, " +
                                     "     IC1_HS=@IC1_HS, IC2_Type=@IC2_Type, IC2_HS=@IC2_HS, " +
                                     "     IC3_Type=@IC3_Type, IC3_HS=@IC3_HS, BranchID=@BranchID, " +
                                     "     IC4_Type=@IC4_Type, IC4_HS=@IC4_HS, IC5_Type=@IC5_Type, IC5_HS=@IC5_HS " +
                                     " WHERE (Job_No = @OriginalJob_No and BranchID = @OriginalBranchID and " +
                                     " Line_No=@OriginalLine_No) ";

                        SetMSSQLDBAdapter_ItemCode(ref updateCommand);
                        CDS_MSSQLDBAdapter.UpdateCommand = updateCommand;
                        #endregion

                        #region "Delete command"

                        deleteCommand = new SqlCommand();
                        deleteCommand.CommandText = " DELETE FROM " + DBTableName
                                    + " WHERE (Job_No = @OriginalJob_No and BranchID = @OriginalBranchID and "
                                    + " Line_No =@OriginalLine_No) ";

                        SetMSSQLDBAdapter_ItemCode(ref deleteCommand);
                        CDS_MSSQLDBAdapter.DeleteCommand = deleteCommand;
                        #endregion
                        break;

                    case "MYSQL":
                        break;
                    default:
                        break;
                }
            }
            /// <summary>
            /// Binds the item code parameters. Each type value is Char(2) and each HS value
            /// Char(10), with the usual Original parameters for the three key columns.
            /// </summary>
            private void SetMSSQLDBAdapter_ItemCode(ref SqlCommand cmd)
            {
                cmd.Parameters.Clear();
                cmd.Connection = DBAccess.MSSQLConnection;
                cmd.CommandType = CommandType.Text;

                cmd.Parameters.Add(new SqlParameter("@BranchID", SqlDbType.Char, 5, "BranchID"));
                cmd.Parameters.Add(new SqlParameter("@Job_No", SqlDbType.Char, 10, "Job_No"));
                cmd.Parameters.Add(new SqlParameter("@Line_No", SqlDbType.Char, 4, "Line_No"));

                cmd.Parameters.Add(new SqlParameter("@IC1_Type", SqlDbType.Char, 2, "IC1_Type"));
                cmd.Parameters.Add(new SqlParameter("@IC1_HS", SqlDbType.Char, 10, "IC1_HS"));
                cmd.Parameters.Add(new SqlParameter("@IC2_Type", SqlDbType.Char, 2, "IC2_Type"));
                cmd.Parameters.Add(new SqlParameter("@IC2_HS", SqlDbType.Char, 10, "IC2_HS"));
                cmd.Parameters.Add(new SqlParameter("@IC3_Type", SqlDbType.Char, 2, "IC3_Type"));
                cmd.Parameters.Add(new SqlParameter("@IC3_HS", SqlDbType.Char, 10, "IC3_HS"));
                cmd.Parameters.Add(new SqlParameter("@IC4_Type", SqlDbType.Char, 2, "IC4_Type"));
                cmd.Parameters.Add(new SqlParameter("@IC4_HS", SqlDbType.Char, 10, "IC4_HS"));
                cmd.Parameters.Add(new SqlParameter("@IC5_Type", SqlDbType.Char, 2, "IC5_Type"));
                cmd.Parameters.Add(new SqlParameter("@IC5_HS", SqlDbType.Char, 10, "IC5_HS"));

                cmd.Parameters.Add(new SqlParameter("@OriginalJob_No", SqlDbType.Char, 10, "Job_No")).SourceVersion = DataRowVersion.Original;
                cmd.Parameters.Add(new SqlParameter("@OriginalBranchID", SqlDbType.Char, 5, "BranchID")).SourceVersion = DataRowVersion.Original;
                cmd.Parameters.Add(new SqlParameter("@OriginalLine_No", SqlDbType.Char, 4, "Line_No")).SourceVersion = DataRowVersion.Original;

            }



            /// <summary>
            /// This class's working state only. SaveRecord_ItemCode writes it, and the adapter step
            /// and the command builder read it.
            /// </summary>
            private string EntryMode = "";
            private DataSet DBDataset = new DataSet();
            private DBMethods DBAccess = new DBMethods();
            private string DBTableName = "";
            private SqlDataAdapter CDS_MSSQLDBAdapter = new SqlDataAdapter();

        }

	}
}
