/*
 * Maps trader roles to single-digit codes, and declaration kinds CD1, CD2, CD3, CD8 and CD9 to K1,
 * K2, K3, K8 and K9. The fields are static and not readonly, so any assignment changes the code
 * for every later reader.
 */
using SolvoRio.DBComponents;
using SolvoRio.DBComponents.Types;

namespace SolvoRio.IXNEDEX.CDSuite
{
    public class JobTrader_Type
    {
        public JobTrader_Type()
        {
        }
        public static string LocalTrader = "1";
        public static string OverseaTrader = "2";
        public static string ShippingAgent = "3";
        public static string Applicant = "9";

    }
    public class CDS_Type
    {
        public CDS_Type()
        {
        }
        public static string CD1 = "K1";
        public static string CD2 = "K2";
        public static string CD3 = "K3";
        public static string CD8 = "K8";
        public static string CD9 = "K9";
    }
}
