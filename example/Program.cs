// The caller's part of one K1 job, as a declaration program's screens do it, against the database
// that the setting CDS_MSSQL_CONNECTION points at:
//   CDSuite.Example.exe [INCOTERM [INVOICE [EXCHANGE_RATE [FREIGHT_PERCENT [INSURANCE_PERCENT]]]]]
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using SolvoRio.IXNEDEX.CDSuite;
using SolvoRio.IXNEDEX.CDSuite.DBUpdate;
using SolvoRio.IXNEDEX.CDSuite.GenerateDuty;
using SolvoRio.Library.DBComponents;

namespace CDSuite.Example
{
    /// <summary>
    /// Runs one K1 import job in a fixed order. It opens the K1 tables, adds and saves a header
    /// row, saves two traders and lists them, saves one cargo item and then prints the work-note
    /// values. Each step prints its result, and a false result does not stop the steps after it.
    /// </summary>
    class Program
    {
        const string JobNo = "K10001";

        static void Main(string[] args)
        {
            // DBPara has to be set before any table class is made, because DBMethods builds its
            // connection from MSSQLConnectionString on first use. GetEnvironmentVariable gives
            // null when CDS_MSSQL_CONNECTION is not set.
            DBPara.DBType = "MSSQL";
            DBPara.MSSQLConnectionString = Environment.GetEnvironmentVariable("CDS_MSSQL_CONNECTION");

            var cd1 = new Update_CDS1Table();
            // This fills cd1.DBDataset through ref. The header row and both trader saves below
            // work on that same DataSet, so this call has to come first; otherwise the Tables
            // lookup on the next lines finds nothing.
            cd1.OpenffTables_CD1(ref cd1.DBDataset, cd1.DBAccess);
            Console.WriteLine("K1 tables opened: " + string.Join(", ", cd1.DBDataset.Tables.Cast<DataTable>().Select(t => t.TableName)));

            DataTable headers = cd1.DBDataset.Tables[TableName.CD1Table.JobHeader];
            // NewRow takes the schema of the loaded JobHeader table, so every column name set
            // below must exist in it. Rows.Add only puts the row in the in-memory table as Added;
            // the save on the next line is what gets printed.
            DataRow header = headers.NewRow();
            header["BranchID"] = "KL";
            header["Job_No"] = JobNo;
            header["Open_Date"] = DateTime.Today;
            header["Trx_Type"] = "IMP";
            header["Transport_Mode"] = "1";
            headers.Rows.Add(header);
            Console.WriteLine("Job header saved: " + cd1.UpdateDBType_JobHeader(TableName.CD1Table.JobHeader));

            var traders = new JobTrader_BaseClass();
            foreach (var trader in new[] { new[] { JobTrader_Type.LocalTrader, "KLANG VALLEY TRADING SDN BHD" },
                                           new[] { JobTrader_Type.OverseaTrader, "SHENZHEN ELECTRONICS CO LTD" } })
            {
                // Each pair holds the trader type and the name. Each pair gets its own key with
                // EntryMode "NEW". The address, ROC and agent fields are set to empty strings, not
                // left null.
                var key = new Appl_MainKey { BranchID = "KL", Job_No = JobNo, TableName = TableName.CD1Table.JobTrader, EntryMode = "NEW", Type = trader[0] };
                var fields = new JobTrader_BaseClass.FieldName { BranchID = "KL", Job_No = JobNo, BP_Type = trader[0], Name = trader[1],
                    Address1 = "", Address2 = "", Address3 = "", ROC_No = "", Org_Type = "", Agent_Code = "" };
                Console.WriteLine("Trader type " + trader[0] + " saved: " + traders.SaveRecord_DBAdapter(key, ref cd1.DBDataset, cd1.DBAccess, fields));
            }

            // A separate DataSet gathers the three listings, each under its own StdTable name, so
            // Show can print them one after another.
            DataSet lists = new DataSet();
            Console.WriteLine("Record listing loaded: " + CD1Table.LoadRecords.CD1_RecordDetails(ref lists, cd1.DBAccess));
            Console.WriteLine("Local traders loaded: " + CD1Table.LoadRecords.CD1_LocalTrader(ref lists, cd1.DBAccess));
            Console.WriteLine("Overseas traders loaded: " + CD1Table.LoadRecords.CD1_OverseaTrader(ref lists, cd1.DBAccess));
            Show(lists.Tables[TableName.StdTable.RecordListingDetails], "Job_No", "Open_Date", "Trx_Type", "Name");
            Show(lists.Tables[TableName.StdTable.LocalTrader], "Job_No", "Type", "Name");
            Show(lists.Tables[TableName.StdTable.OverseaTrader], "Job_No", "Type", "Name");

            FieldName_CargoItems item = new FieldName_CargoItems();
            Init_FieldName.CargoItemsDetail(ref item);
            item.BranchID = "KL";
            item.Job_No = JobNo;
            item.LineNo = "1";
            item.HSType = "P";
            item.PDKHS = CDS_Tools.Format_HSCode("8471.30_00");
            item.Description1 = "PORTABLE COMPUTERS";
            item.DeclQty = 40;
            item.DeclUnit = "UNT";
            item.ItemAmount = 12500;
            item.Import_DutyType = item.Import_ExptMethod = item.ST_DutyType = item.ST_ExptMethod = "";
            DataSet items = new DataSet();
            cd1.DBAccess.GetTableRecords(TableName.CD1Table.CD1_Items, "Select * from " + TableName.CD1Table.CD1_Items, ref items);
            Console.WriteLine("Cargo item saved: " + cd1.SaveRecord_CargoItemsDetails("NEW", ref items, cd1.DBAccess, TableName.CD1Table.CD1_Items, item));
            // GetTableRecords clears the named table before it fills it. This second load
            // therefore replaces the rows read before the save instead of doubling them, and the
            // row just saved is among them.
            cd1.DBAccess.GetTableRecords(TableName.CD1Table.CD1_Items, "Select * from " + TableName.CD1Table.CD1_Items, ref items);
            Show(items.Tables[TableName.CD1Table.CD1_Items], "Job_No", "Int_LineNo", "PDK_CODE", "Item_Desc1", "DECLARE_QTY", "Item_AMOUNT");

            // args[0] is the incoterm, with FOB when there are no arguments. args[1] to args[4]
            // overwrite values[0] to values[3] in order, and the i <= values.Length bound drops
            // anything past the fifth argument. For example, "CIF 10000 4.5" gives invoice 10000
            // and rate 4.5, and keeps freight 5 and insurance 1.
            string incoterm = args.Length > 0 ? args[0] : "FOB";
            double[] values = { 12500, 4.25, 5, 1 };
            for (int i = 1; i < args.Length && i <= values.Length; i++) values[i - 1] = double.Parse(args[i], CultureInfo.InvariantCulture);
            double ins = 0, fob = 0, cif = 0, fom = 0, frt = 0, port = 0, other = 0;
            // All seven outputs start at 0 and come back through ref. Only fob, frt, ins, cif and
            // fom are printed; port and other are not used.
            new Calculation().GetK1FOB(incoterm, values[0], values[1], 0, 1, values[2], true, 1, values[3], true, 1, incoterm, 0, 1,
                ref ins, ref fob, ref cif, ref fom, ref frt, ref port, ref other);
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
                "Work note ({0} invoice {1} at {2}, freight {3} %, insurance {4} %): FOB {5:F2}  freight {6:F2}  insurance {7:F2}  CIF {8:F2}  FOM {9:F2}",
                incoterm, values[0], values[1], values[2], values[3], fob, frt, ins, cif, fom));
        }

        static void Show(DataTable table, params string[] columns)
        {
            Console.WriteLine("  " + table.TableName + ":");
            foreach (DataRow row in table.Rows)
            {
                // DateTime cells print as yyyy-MM-dd and every other value is trimmed, which
                // removes the padding of char columns. A DBNull cell prints as an empty string,
                // and a column name the table lacks throws.
                Console.WriteLine("    " + string.Join(" | ", columns.Select(c => row[c] is DateTime ? ((DateTime)row[c]).ToString("yyyy-MM-dd") : row[c].ToString().Trim())));
            }
        }
    }
}
