namespace SolvoRio.Library.DBComponents
{
    /// <summary>
    /// The key of one record of a job: branch and job number, the table it is in, the entry mode
    /// ("NEW" or "EDIT"), and the type and extra key that some tables add.
    /// </summary>
    public class Appl_MainKey
    {
        public string BranchID;
        public string Job_No;
        public string TableName;
        public string EntryMode;
        public string Type;
        public string TableKey1;
    }
}
