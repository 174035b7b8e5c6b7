/*
 * Holds one supporting-document entry of a job: the branch and job keys, a code and reference
 * number, a station, a date with its date type, and an EDI type.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;

using SolvoRio.Library.DBComponents;


using SolvoRio.Library ;
using SolvoRio.Library_Resources;


namespace SolvoRio.IXNEDEX.CDSuite
{
    public struct FieldName_SDocument
    {
        public string BranchID;
        public string Job_No;
        public string Code;
        public string ReferenceNo;
        
        public string Station;
        public string DateType;
        public DateTime Date;
        public string EDI_Type;
    }
}
