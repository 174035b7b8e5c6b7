/*
 * Declares an empty connection class whose only member is a parameterless constructor that does
 * nothing.
 */
using System.Windows.Forms;

#region SolvoRio.IXNEDEX.CDSuite
namespace SolvoRio.IXNEDEX.CDSuite
{
    #region SolvoRio.IXNEDEX.CDSuite.OpenDB_Connection
    public class OpenDB_Connection
    {
        #region OpenDB_Connection.Constructor

        public OpenDB_Connection()
        {
        }

        #endregion
    }
    #endregion
}
#endregion;
