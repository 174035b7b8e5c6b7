using System.Windows.Forms;
using System.Data;

using SolvoRio.Library.DBComponents;

namespace SolvoRio.IXNEDEX.CDSuite
{
    #region CD1Table

    public class CD1Table
    {
        #region CD1Table-LoadRecords

        public class LoadRecords
        {
            /// <summary>
            /// Load CD1Table Manifest Record Details
            /// </summary>
            /// <param name="DBDataset">Record Dataset</param>
            /// <param name="DBConnect">Database Connection</param>
            /// <returns>True/False</returns>
            public static bool CD1_RecordDetails(ref DataSet DBDataset, DBMethods DBConnect)
            {
                bool booSTDRunSQL = false;
                string strSQL = "";

                // The header table is joined to the trader table on job number, keeping only jobs
                // that have a type '1' (local) trader, so a job with several type '1' rows appears
                // once per such row.
                strSQL = "Select * from " + TableName.CD1Table.JobHeader
                      + " as H inner join " + TableName.CD1Table.JobTrader
                      + " as T on h.job_no = t.job_no and t.type = '1'";

                // The result is stored in the record listing table of the dataset, and the caller
                // gets back whether GetTableRecords reported success.
                booSTDRunSQL = DBConnect.GetTableRecords(TableName.StdTable.RecordListingDetails, strSQL, ref DBDataset);
                return booSTDRunSQL;
            }

            /// <summary>
            /// Load CD1Table Oversea Trader Records
            /// </summary>
            /// <param name="DBDataset">Record Dataset</param>
            /// <param name="DBConnect">Database Connection</param>
            /// <returns>True/False</returns>
            public static bool CD1_OverseaTrader(ref DataSet DBDataset, DBMethods DBConnect)
            {
                bool booSTDRunSQL = false;
                string strSQL = "";

                // Trader rows with type '2' go to the overseas trader table; type '1' rows are
                // loaded separately as local traders.
                strSQL = "SELECT * FROM " + TableName.CD1Table.JobTrader + " WHERE TYPE = '2'";

                booSTDRunSQL = DBConnect.GetTableRecords(TableName.StdTable.OverseaTrader, strSQL, ref DBDataset);
                return booSTDRunSQL;
            }

            /// <summary>
            /// Load CD1Table Local Trader Records
            /// </summary>
            /// <param name="DBDataset">Record Dataset</param>
            /// <param name="DBConnect">Database Connection</param>
            /// <returns>True/False</returns>
            public static bool CD1_LocalTrader(ref DataSet DBDataset, DBMethods DBConnect)
            {
                bool booSTDRunSQL = false;
                string strSQL = "";

                // Same trader table as the overseas query, filtered on type '1' instead.
                strSQL = "SELECT * FROM " + TableName.CD1Table.JobTrader + " WHERE TYPE = '1'";

                booSTDRunSQL = DBConnect.GetTableRecords(TableName.StdTable.LocalTrader, strSQL, ref DBDataset);
                return booSTDRunSQL;
            }
        }

        #endregion
    }

    #endregion
}
