/*
 * Holds plain data shapes for the cargo lines of a job. One is a key that locates lines by branch,
 * job and line number; the other carries the classification, quantity, value and duty or exemption
 * fields of one line.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

using SolvoRio.Library.DBComponents;

using SolvoRio.Library;

namespace SolvoRio.IXNEDEX.CDSuite
{
    public struct CDS_ItemKey
    {
        public string BranchID;
        public string Job_No;
        public int Int_LineNo;
        public int NoOfItem;
    }



    public struct FieldName_CargoItems
    {
        public string BranchID;
        public string Job_No;
        public int Int_LineNo;     // From TextBox
        public string LineNo;      // Index to DataSet Table or Tradanet

        public string ProductCode;
        public string HSType;
        public string Origin;

        public string PDKHS;
        public string AHTNHS;

        public string Description1;
        public string Description2;

        /// <summary>
        /// Quantities and amount are decimal, so fractional values keep exact base-10 digits
        /// without floating-point rounding.
        /// </summary>
        public decimal StatQty;
        public string StatUnit;

        public decimal DeclQty;
        public string DeclUnit;

        public decimal ItemAmount;

        /// <summary>
        /// The exemption rate and specific duty are decimals here, while the Import_, STax_,
        /// Excise_ and CEPT duty fields below are strings, so moving values between the two groups
        /// needs a conversion.
        /// </summary>
        public string Import_ExptMethod;       
        public decimal Import_ExptRate;
        public decimal Import_ExptSpecDuty;

        public string ST_DutyType;
        public string ST_ExptMethod;
        public decimal ST_ExptRate;
        public decimal ST_ExptSpecDuty;

        public string Import_DutyType;
        public string Import_DutyRate;
        public string Import_SpecDuty;
        public string Import_SpecUnit;

        public string STax_DutyType;
        public string STax_DutyRate;

        public string Excise_Exemption_Method;
        public string Excise_Exemption_DutyRate;
        public string Excise_Exemption_SpecDuty;

        public string WithCEPT;
        public string WithCEPT_PreferenceDuty;

        public string WithCEPT_AseanDuty;

        public string CEPT_AseanDutyRate;

    }
}
