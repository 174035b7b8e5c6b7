/*
 * Holds declaration exemption and claimant values as static fields. The struct therefore acts as
 * one process-wide store that every caller shares, rather than as data carried by each instance.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;

using SolvoRio.Library.DBComponents;
using SolvoRio.Library;
using SolvoRio.Library_Resources;

namespace SolvoRio.IXNEDEX.CDSuite
{
    public struct FieldNane_DeclarationType
    {
        // GE 
        public static string With_GEExemp;
        public static string GE_Type;
        public static string GE_RefNo;

        // Sales Tax       
        public static string With_STExemp;
        public static string ST_Type;
        public static string ST_RefNo;
        public static string ST_Station;
        /// <summary>
        /// Starts as DateTime.MinValue until assigned, unlike the base-class record, whose date
        /// defaults to GlobalParameter.DefaultDate. The With_ flags here are strings, not bools.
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
    }
}
