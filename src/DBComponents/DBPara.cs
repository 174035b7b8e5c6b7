namespace SolvoRio.Library.DBComponents
{
    /// <summary>
    /// Set by the caller before any table class is used: the database type, where "MSSQL" takes
    /// the SqlClient branch of every switch, and the connection string of DBMethods.MSSQLConnection.
    /// </summary>
    public class DBPara
    {
        public static string DBType;
        public static string MSSQLConnectionString;
    }
}
