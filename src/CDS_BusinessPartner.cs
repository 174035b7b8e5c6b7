/*
 * Declares the business-partner categories with fixed numeric codes, and a plain field set for one
 * partner record keyed by branch and job number. The record holds its partner type as a string,
 * not as the enum.
 */
using System.Windows.Forms;

using SolvoRio.Library;
using SolvoRio.Library.DBComponents;

namespace SolvoRio.IXNEDEX.CDSuite
{
    public enum BPartner_Type
    {
        LocalTrader = 1,
        OverseaTrader = 2,
        ShippingAgent = 3,
        Applicant = 9
    }

    public struct FieldName_TPartner 
    {
        public string Job_No;
        public string BranchID;
        public string Name;
        public string BP_Type;          // Local Trader, Oversea Trader, Agent, AT SSAP AGT,  Applicant
        public string Address1;
        public string Address2;
        public string Address3;
        public string ROC_No;
        public string Org_Type;

        public string Agent_Code ;
    }
}
