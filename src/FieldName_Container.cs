/*
 * Holds one container entry of a job, keyed by branch and job number, with its number, type, size
 * and status stored as strings.
 */
using System.Windows.Forms;

using SolvoRio.Library.DBComponents;

using System.Data.SqlClient;

namespace SolvoRio.IXNEDEX.CDSuite
{
    public struct FieldName_Container
    {
        public string BranchID;
        public string Job_No;

        public string CTNo;
        public string CTType;
        public string CTSize;
        public string CTStatus;
    }
}
