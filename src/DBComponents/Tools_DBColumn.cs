using System;

namespace SolvoRio.Library.DBComponents
{
    public class Tools_DBColumn<T>
    {
        /// <summary>
        /// Returns the column value, or the fallback when it is null or DBNull.
        /// </summary>
        public static T GetValue(object Value, T Fallback)
        {
            if (Value == null || Value == DBNull.Value)
            {
                return Fallback;
            }
            return (T)Value;
        }
    }
}
