/*
 * Names the tables shared by all declaration kinds in StdTable and the CD1 tables in CD1Table, as
 * static strings that are not readonly. CD1Table repeats most names of CDS_TableInfo.CD1Table with
 * identical values. Its response entries point at RESPONSE_K1 and RESPSTT_K1 rather than the CD1_
 * prefixed tables, and it has no vehicle or send entries, so the two classes cannot be swapped for
 * each other.
 */
using SolvoRio.DBComponents;
using SolvoRio.DBComponents.Types;
namespace SolvoRio.IXNEDEX.CDSuite
{
    public class TableName
    {
        public TableName()
        {
        }

        public class StdTable
        {
            public StdTable()
            {
            }
            public static string LocalTrader= "LocalTrader";
            public static string OverseaTrader = "OverseaTrader";
            public static string RecordListingDetails = "RecordListingDetails";
            public static string LatestResponse = "LATEST_RESPONSE";
            public static string ResponseCode = "SMKRESPCODE";

        }

        public class CD1Table
        {
            public CD1Table()
            {
            }
            public static string JobHeader = "CD1Header";
            public static string JobTrader = "CD1JobTrader";
            public static string CargoInvoice = "CD1CargoDetails";
            public static string Shipment = "CD1Shipment";
            public static string Container = "CD1Container";
            public static string SDocuments = "CD1SDocuments";
            public static string WorkNote = "CD1WNDetails";
            public static string CD1_Items = "CD1Items";
            public static string CD1_ItemIC = "CD1ItemIC";
            public static string CD1_Response = "RESPONSE_K1";
            public static string CD1_RespSTT = "RESPSTT_K1";
        }
        
    }
}
