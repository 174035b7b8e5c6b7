/*
 * Declares holders for customs declaration data, none of which has behaviour of its own. BPFields
 * keeps per-object text values for one business party. ShipmentFields, CargoFields,
 * ContainerFields, SDocument and JobItems make every member static, so each holds a single
 * process-wide set of strings shared by all callers. CDS_FieldNameEntity nests two structs that
 * carry typed decimal, DateTime and int values for cargo invoice and vehicle rows.
 */
using System;
using SolvoRio.DBComponents;
using SolvoRio.DBComponents.Types;

namespace SolvoRio.IXNEDEX.CDSuite
{
    #region STRUCTURE/DECLARATION
    /// <summary>
    /// Unlike the static classes that follow, these are instance fields, so several parties can be
    /// held at once in separate objects; every field starts as null.
    /// </summary>
    public class BPFields
    {
        public string Name;
        public string BP_Type;
        public string Address1;
        public string Address2;
        public string Address3;
        public string ROC_No;
        public string Org_Type;
        public string Agent_Code;
    }
    #endregion
    /// <summary>
    /// All members are static, so there is one shipment slot per application domain: writing a
    /// value replaces whatever any earlier caller stored, and readers see the latest write
    /// whichever job made it.
    /// </summary>
    public class ShipmentFields
    {
        public static string Load_Port;
        public static string Discharge_Port;
        public static string Via_Port;
        public static string UNC_No;
        public static string Port_Operator;
        public static string Submission_Station;
        public static string SCN_No;
        public static string VesselID;
        public static string VoyageNo;
        public static string ShippingAgent;
        public static string Schdule_Date;
        public static string Master_BL_AWB;
        public static string House_BL_AWB;
        public static string ManifestNo_Coload;
        public static string Direct_Entry;
        public static string Marking;
    }
    /// <summary>
    /// Quantities such as PackageNo and Grs_Weight are kept as text here, whereas CD9_CargoInvoice
    /// holds the same kinds of values as decimal; converting between the two is left to callers.
    /// </summary>
    public class CargoFields
    {
        public static string CargoClass;
        public static string CargoDesc1;
        public static string CargoDesc2;
        public static string PackageNo;
        public static string PackageType;
        public static string Grs_Weight;
        public static string Weight_Unit;
        public static string Measurement;
        public static string Volumn_Unit;
    }
    public class ContainerFields
    {
        public static string CTNo;
        public static string CTType;
        public static string CTSize;
        public static string CTStatus;
    }
    public class SDocument
    {
        public static string Code;
        public static string ReferenceNo;
        public static string Station;
        public static string DateType;
        public static string Date;
    }
    /// <summary>
    /// Holds a single line item at a time in static fields, so code that handles several items has
    /// to fill and read these once per item, in sequence.
    /// </summary>
    public class JobItems
    {
        public static string LineNo;
        public static string ProductCode;
        public static string HSType;
        public static string Origin;
        public static string PDKHS;
        public static string AHTNHS;
        public static string Description1;
        public static string Description2;
        public static string StatQty;
        public static string StatUnit;
        public static string DeclQty;
        public static string DeclUnit;
        public static string ItemAmount;
        public static string WithCEPT;
        public static string WithCEPT_PreferenceDuty;
        public static string WithCEPT_AseanDuty;
        public static string CEPT_AseanDutyRate;
        public static string Import_Exemption_Method;
        public static string Import_Exemption_DutyRate;
        public static string Import_Exemption_SpecDuty;
        public static string SaleTax_Exemption_Method;
        public static string SaleTax_Exemption_DutyRate;
        public static string Excise_Exemption_Method;
        public static string Excise_Exemption_DutyRate;
        public static string Excise_Exemption_SpecDuty;
        public static string Import_DutyMethod;
        public static string Import_DutyRate;
        public static string Import_SpecDuty;
        public static string Import_SpecUnit;
        public static string SaleTax_Type;
        public static string SaleTax_Rate;
    }



    #region STRUCTURE/DECLARATION
    public class CDS_FieldNameEntity
    {
        /// <summary>
        /// As a struct, it copies every field when assigned or passed; decimals start at 0,
        /// Invoice_Date at DateTime.MinValue and strings at null.
        /// </summary>
        public struct CD9_CargoInvoice
        {
            public string BranchID;
            public string Job_No;
            public string CargoClass;
            public string CargoDesc1;
            public string CargoDesc2;
            public decimal PackageNo;
            public string PackageType;
            public decimal Grs_Weight;
            public string Grs_Unit;
            public decimal Volume;
            public string Volume_Unit;
            public DateTime Invoice_Date;
            public string Invoice_No;
            public string Currency;
            public decimal Exchange_Rate;
            public decimal Invoice_Value;
            public string Incoterm;
            public string Pay_Country;
            public string Marking;
        }

        /// <summary>
        /// Line_No is text while CC is an int, so an unset CC reads as 0 rather than null.
        /// </summary>
        public struct Vehicle
        {
            public string BranchID;
            public string Job_No;
            public string Line_No;
            public string Brand_Name;
            public string Model_Type;
            public string Engine_No;
            public string Chasis_No;
            public int CC;
            public DateTime Mft_Date;
        }
    }
    #endregion
}
