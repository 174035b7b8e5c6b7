/*
 * Checks that a business partner saved through CDS_DBUpdate reaches the database and can be
 * counted and read back, and that a save aimed at a table the database lacks returns false and
 * writes no row.
 */
using System.Data;
using System.Linq;
using SolvoRio.IXNEDEX.CDSuite;
using Xunit;

namespace CDSuite.Tests
{
    public class StandInTests
    {
        [Fact]
        public void PartnerSavedThroughTheDatabaseIsCountedAndLoadedBack()
        {
            DataSet ds = Database.Load("CD1JobTrader");

            Assert.True(new CDS_DBUpdate().SaveRecord_BusinessPartner("NEW", ref ds, Database.Access(), "CD1JobTrader",
                Database.Partner("SI01", "1", "Harbour Trading")));

            // The count query yields true for the saved job and false for a job never saved.
            Assert.True(Database.Access().FetchRecord("Select Count(Job_No) from CD1JobTrader where Job_No = 'SI01'"));
            Assert.False(Database.Access().FetchRecord("Select Count(Job_No) from CD1JobTrader where Job_No = 'SI02'"));
            DataRow row = Database.Rows("CD1JobTrader", "SI01").Single();
            Assert.Equal("Harbour Trading", row["Name"].ToString().Trim());
            // Only the name is passed in this test, so this address is filled in by
            // Database.Partner or by the save.
            Assert.Equal("1 Harbour Road", row["Address1"].ToString().Trim());
        }

        [Fact]
        public void SaveIntoATableTheDatabaseLacksReturnsFalse()
        {
            DataSet ds = Database.Load("CD1JobTrader");
            ds.Tables["CD1JobTrader"].TableName = "CD1NoSuchTable";
            // Starting at true makes the later false check prove the save itself assigned false.
            bool saved = true;

            var boxes = Database.ClosingBoxes(() => saved = new CDS_DBUpdate().SaveRecord_BusinessPartner("NEW", ref ds,
                Database.Access(), "CD1NoSuchTable", Database.Partner("SI03", "1", "Nowhere Ltd")));

            Assert.False(saved);
            Assert.Equal(new[] { "Update BP Adapter" }, boxes);
            // The failed save leaves no row for the job in the real trader table.
            Assert.Empty(Database.Rows("CD1JobTrader", "SI03"));
        }
    }
}
