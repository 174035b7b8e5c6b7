using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace SolvoRio.Library.DBComponents
{
    /// <summary>
    /// The database side of the table classes: the SQL Server connection that their adapter
    /// commands are bound to, the existence check and the loads into the caller's DataSet.
    /// </summary>
    public class DBMethods
    {
        private SqlConnection mMSSQLConnection;

        /// <summary>
        /// Made on first use from DBPara.MSSQLConnectionString and left closed; the adapters open
        /// and close it around each call.
        /// </summary>
        public SqlConnection MSSQLConnection
        {
            get
            {
                if (mMSSQLConnection == null)
                {
                    mMSSQLConnection = new SqlConnection(DBPara.MSSQLConnectionString);
                }
                return mMSSQLConnection;
            }
        }

        /// <summary>
        /// Runs a "Select Count(...)" query and returns true when the count is above 0.
        /// </summary>
        public bool FetchRecord(string strSQL)
        {
            bool RecordExist = false;
            try
            {
                SqlCommand cmd = new SqlCommand(strSQL, MSSQLConnection);
                MSSQLConnection.Open();
                try
                {
                    RecordExist = Convert.ToInt32(cmd.ExecuteScalar()) > 0;
                }
                finally
                {
                    MSSQLConnection.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + "\n" + ex.Message, "Fetch Record");
            }
            return RecordExist;
        }

        /// <summary>
        /// Fills the DataSet table of the given name with the rows of the query, replacing the rows
        /// it held. Returns whether it did.
        /// </summary>
        public bool GetTableRecords(string TableName, string strSQL, ref DataSet DBDataset)
        {
            bool RunResult = false;
            try
            {
                if (DBDataset.Tables.Contains(TableName))
                {
                    DBDataset.Tables[TableName].Clear();
                }
                SqlDataAdapter Adapter = new SqlDataAdapter(strSQL, MSSQLConnection);
                Adapter.Fill(DBDataset, TableName);
                RunResult = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + "\n" + ex.Message, "Get Table Records");
            }
            return RunResult;
        }
    }
}
