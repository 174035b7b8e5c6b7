/*
 * Names the database tables for each declaration kind, with one nested class of static strings per
 * kind. Each of the five classes has header, trader, cargo, shipment, container,
 * supporting-document, work-note and item tables. CD1 adds vehicle, IC, response and send tables,
 * and CD9 adds a warehouse table. The fields are not readonly, so assigning one sends every later
 * caller to a different table.
 */
using SolvoRio.DBComponents;
using SolvoRio.DBComponents.Types;

namespace SolvoRio.IXNEDEX.CDSuite
{
    public class CDS_TableInfo
    {
        public CDS_TableInfo()
        {
        }

        /// <summary>
        /// TableName.CD1Table repeats several of these names as separate fields with the same
        /// values, so renaming a table means changing both places; its response entries differ from
        /// the ones here.
        /// </summary>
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
            public static string CD1_ItemVehicle = "CD1ItemVehicle";
            public static string CD1_ItemIC = "CD1ItemIC";
            public static string CD1_RespHDR = "CD1_RESPHDR";
            public static string CD1_RespTrx = "CD1_RespTrx";
            public static string CD1_RespStt = "CD1_RespStt";
            public static string CD1_Send = "CD1Send";

        }

        public class CD2Table
        {
            public CD2Table()
            {
            }
            public static string JobHeader = "CD2Header";
            public static string JobTrader = "CD2JobTrader";
            public static string CargoInvoice = "CD2CargoDetails";
            public static string Shipment = "CD2Shipment";
            public static string Container = "CD2Container";
            public static string SDocuments = "CD2SDocuments";
            public static string WorkNote = "CD2WNDetails";
            public static string CD2_Items = "CD2Items";

        }

        public class CD3Table
        {
            public CD3Table()
            {
            }
            public static string JobHeader = "CD3Header";
            public static string JobTrader = "CD3JobTrader";
            public static string CargoInvoice = "CD3CargoDetails";
            public static string Shipment = "CD3Shipment";
            public static string Container = "CD3Container";
            public static string SDocuments = "CD3SDocuments";
            public static string WorkNote = "CD3WNDetails";
            public static string CD3_Items = "CD3Items";

        }

        public class CD8Table
        {
            public CD8Table()
            {
            }
            public static string JobHeader = "CD8Header";
            public static string JobTrader = "CD8JobTrader";
            public static string CargoInvoice = "CD8CargoDetails";
            public static string Shipment = "CD8Shipment";
            public static string Container = "CD8Container";
            public static string SDocuments = "CD8SDocuments";
            public static string WorkNote = "CD8WNDetails";
            /// <summary>
            /// The CD8 item table is reached through a member named CD3_Items, which holds
            /// CD8Items, so code that needs CD8 items must use this member name.
            /// </summary>
            public static string CD3_Items = "CD8Items";

        }

        public class CD9Table
        {
            public CD9Table()
            {
            }
            public static string JobHeader = "CD9Header";
            public static string JobTrader = "CD9JobTrader";
            public static string CargoInvoice = "CD9CargoDetails";
            public static string Shipment = "CD9Shipment";
            public static string Container = "CD9Container";
            public static string SDocuments = "CD9SDocuments";
            public static string WorkNote = "CD9WNDetails";
            /// <summary>
            /// In this class the item table member is plain Items rather than a kind-prefixed name,
            /// and only CD9 has a Warehouse table.
            /// </summary>
            public static string Items = "CD9Items";
            public static string Warehouse = "CD9Warehouse";

        }
    }

    

}
