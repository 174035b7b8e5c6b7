namespace SolvoRio.Library_Resources
{
    /// <summary>
    /// The insert, update and delete texts that a table class's Set_MSSQLString writes and its
    /// command builder reads straight after.
    /// </summary>
    public class SQLCmd_String
    {
        public static string Insert_SQLString;
        public static string Update_SQLString;
        public static string Delete_SQLString;
    }
}
