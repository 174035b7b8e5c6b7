/*
 * Holds a declaration's exemption and claimant details as static fields, so one set is shared
 * across the process and each write replaces the last. The With_ members are text flags, not bool,
 * for general, sales tax and ASEAN exemption and for a claimant.
 */
using System;
using SolvoRio.DBComponents;
using SolvoRio.DBComponents.Types;

namespace SolvoRio.IXNEDEX.CDSuite
{
	/// <summary>
	/// Summary description for DeclarationFields.
	/// </summary>
    public class DeclarationFields
    {
        #region ItemName
        public static string With_GEExemp;
        public static string GE_Type;
        public static string GE_RefNo;
        public static string With_STExemp;
        public static string ST_Type;
        public static string ST_RefNo;
        public static string ST_Station;
        /// <summary>
        /// This is the only DateTime here; until it is assigned it holds DateTime.MinValue, not
        /// null.
        /// </summary>
        public static DateTime ST_Reg_Date;
        public static string With_AseanExemp;
        public static string Asean_Type;
        public static string Asean_RefNo;
        public static string With_Claiment;
        public static string Claiment_Name;
        public static string Claiment_Company;
        public static string Claiment_Status;
        public static string Claiment_NRIC_No;
        #endregion
    }

}
