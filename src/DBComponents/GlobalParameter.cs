using System;

namespace SolvoRio.Library.DBComponents
{
    public class GlobalParameter
    {
        /// <summary>
        /// The "no date" value, 1 January 1900.
        /// </summary>
        public static DateTime DefaultDate = new DateTime(1900, 1, 1);
    }
}
