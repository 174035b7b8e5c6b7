/*
 * Exercises the CD1 save, fetch, delete and listing paths against the test database through the
 * Database helper. That helper loads tables into a DataSet, hands out an access object, and
 * through ClosingBoxes runs an action and returns the strings raised during it. Each test saves
 * rows first, then runs the call under test and checks both the returned flags and what the
 * database or a fresh load holds. TraderKey and Trader build the key and row that every trader
 * save here shares.
 */
using System;
using System.Data;
using System.Linq;
using SolvoRio.IXNEDEX.CDSuite;
using SolvoRio.IXNEDEX.CDSuite.DBUpdate;
using SolvoRio.Library.DBComponents;
using Xunit;

namespace CDSuite.Tests
{
    public class SlipTests
    {
        /// <summary>
        /// Builds a CD1JobTrader key under branch B1 where the trader type doubles as TableKey1, so
        /// the same value selects the row on fetch; mode is passed through and is null when the key
        /// is only used for fetching.
        /// </summary>
        static Appl_MainKey TraderKey(string jobNo, string mode, string type)
        {
            return new Appl_MainKey { BranchID = "B1", Job_No = jobNo, TableName = "CD1JobTrader", EntryMode = mode, Type = type, TableKey1 = type };
        }

        /// <summary>
        /// Every trader built here has empty address and agent fields, the same ROC number and
        /// Org_Type P, so rows differ only by job, type and name.
        /// </summary>
        static JobTrader_BaseClass.FieldName Trader(string jobNo, string type, string name)
        {
            return new JobTrader_BaseClass.FieldName { BranchID = "B1", Job_No = jobNo, BP_Type = type, Name = name,
                Address1 = "", Address2 = "", Address3 = "", ROC_No = "778899-K", Org_Type = "P", Agent_Code = "" };
        }

        [Fact]
        public void K1ListingsReadTheTraderTable()
        {
            // The CD1 tables must be opened on the updater's own DataSet before a header row can
            // be added and pushed with UpdateDBType_JobHeader.
            var cd1 = new Update_CDS1Table();
            cd1.OpenffTables_CD1(ref cd1.DBDataset, cd1.DBAccess);
            DataRow header = cd1.DBDataset.Tables["CD1Header"].NewRow();
            header["BranchID"] = "B1";
            header["Job_No"] = "LR01";
            cd1.DBDataset.Tables["CD1Header"].Rows.Add(header);
            Assert.True(cd1.UpdateDBType_JobHeader("CD1Header"));
            var traders = new JobTrader_BaseClass();
            // Type 1 is read back as the local trader and type 2 as the overseas one by the
            // listing loaders below.
            Assert.True(traders.SaveRecord_DBAdapter(TraderKey("LR01", "NEW", "1"), ref cd1.DBDataset, cd1.DBAccess, Trader("LR01", "1", "LOCAL ONE")));
            Assert.True(traders.SaveRecord_DBAdapter(TraderKey("LR01", "NEW", "2"), ref cd1.DBDataset, cd1.DBAccess, Trader("LR01", "2", "OVERSEAS TWO")));
            DataSet ds = new DataSet();
            bool listing = false, local = false, overseas = false;

            // All three loaders fill the same DataSet, each adding its own named table, and none
            // of them may raise a string.
            var boxes = Database.ClosingBoxes(() =>
            {
                listing = CD1Table.LoadRecords.CD1_RecordDetails(ref ds, Database.Access());
                local = CD1Table.LoadRecords.CD1_LocalTrader(ref ds, Database.Access());
                overseas = CD1Table.LoadRecords.CD1_OverseaTrader(ref ds, Database.Access());
            });

            Assert.Empty(boxes);
            Assert.True(listing && local && overseas);
            // The listing row for the job carries the type 1 trader's name; names are trimmed
            // before comparing, so padding stored with them does not matter.
            Assert.Equal("LOCAL ONE", ds.Tables["RecordListingDetails"].Select("Job_No = 'LR01'").Single()["Name"].ToString().Trim());
            Assert.Equal("LOCAL ONE", ds.Tables["LocalTrader"].Select("Job_No = 'LR01'").Single()["Name"].ToString().Trim());
            Assert.Equal("OVERSEAS TWO", ds.Tables["OverseaTrader"].Select("Job_No = 'LR01'").Single()["Name"].ToString().Trim());
        }

        [Fact]
        public void SavesThatTheDatabaseRefusesReturnFalse()
        {
            DataSet ds = Database.Load("CD1Items", "TestJobHeader", "CD1Container", "CD1JobTrader");
            // Prefixing every table name makes each save below target a table the database lacks,
            // so its adapter update has to fail.
            foreach (DataTable table in ds.Tables) table.TableName = "Missing" + table.TableName;
            FieldName_CargoItems item = new FieldName_CargoItems();
            Init_FieldName.CargoItemsDetail(ref item);
            item.Import_DutyType = item.Import_ExptMethod = item.ST_DutyType = item.ST_ExptMethod = "";
            var header = new BaseClassTests.TestJobHeader();
            var container = new JobContainer_BaseClass();
            bool[] saved = null;

            // Four saves run inside one ClosingBoxes call, so the collected strings come back in
            // save order.
            var boxes = Database.ClosingBoxes(() => saved = new[]
            {
                new Update_CDS1Table().SaveRecord_CargoItemsDetails("NEW", ref ds, Database.Access(), "MissingCD1Items", item),
                header.SaveRecord_DBAdapter(BaseClassTests.Key("MissingTestJobHeader", "RF01"), ref ds, Database.Access(), header.Init_FieldName()),
                container.SaveRecord_DBAdapter(BaseClassTests.Key("MissingCD1Container", "RF01"), ref ds, Database.Access(), container.Init_FieldName()),
                new JobTrader_BaseClass().SaveRecord_DBAdapter(new Appl_MainKey { BranchID = "B1", Job_No = "RF01", TableName = "MissingCD1JobTrader",
                    EntryMode = "NEW", Type = "2" }, ref ds, Database.Access(), Trader("RF01", "2", "REFUSED"))
            });

            Assert.Equal(new[] { false, false, false, false }, saved);
            // Four failed saves give five strings because the header save reports both its adapter
            // update and a Fetch Record string, in that order, before the container save reports.
            Assert.Equal(new[] { "Update Adpater Cargo Items Details DB", "Update Job Header Adapter", "Fetch Record",
                "Update Container Adapter", "Update BP Adapter" }, boxes);
        }

        [Fact]
        public void CompanyOrgTypeComesBack()
        {
            var traders = new JobTrader_BaseClass();
            DataSet ds = Database.Load("CD1JobTrader");
            Assert.True(traders.SaveRecord_DBAdapter(TraderKey("OT01", "NEW", "1"), ref ds, Database.Access(), Trader("OT01", "1", "COMPANY")));

            // The fetch reads a newly loaded DataSet with no entry mode, so Org_Type P has to come
            // from the database rather than from the row held in ds.
            Assert.Equal("P", traders.FetchRecord(TraderKey("OT01", null, "1"), Database.Load("CD1JobTrader")).Org_Type);
        }

        [Fact]
        public void TraderDeleteAfterAnotherTableIsSavedDeletesTheTrader()
        {
            DataSet ds = Database.Load("CD1JobTrader", "CD1SDocuments");
            Assert.True(new JobTrader_BaseClass().SaveRecord_DBAdapter(TraderKey("TD01", "NEW", "2"), ref ds, Database.Access(), Trader("TD01", "2", "SUPPLIER")));
            var documents = new JobSDocument_BaseClass();
            JobSDocument_BaseClass.FieldName document = documents.Init_FieldName();
            document.Job_No = "TD01";
            // Saving a document through the same DataSet sits between the trader save and its
            // delete, which is the order this test checks.
            Assert.True(documents.SaveRecord_DBAdapter(BaseClassTests.Key("CD1SDocuments", "TD01"), ref ds, Database.Access(), document));
            // Delete only marks the row; DeleteRecords must push that removal for the job's rows
            // to be gone from the database.
            ds.Tables["CD1JobTrader"].Select("Job_No = 'TD01'").Single().Delete();
            bool deleted = false;

            var boxes = Database.ClosingBoxes(() => deleted = new JobTrader_BaseClass().DeleteRecords(ds, Database.Access(), "CD1JobTrader"));

            Assert.Empty(boxes);
            Assert.True(deleted);
            Assert.Empty(Database.Rows("CD1JobTrader", "TD01"));
        }

        [Fact]
        public void SecondPartyOfAJobSavedInEditModeKeepsTheFirst()
        {
            var traders = new JobTrader_BaseClass();
            var cds = new CDS_DBUpdate();
            DataSet ds = Database.Load("CD1JobTrader");
            // One key is reused for both trader types; its TableName and TableKey1 are set inside
            // the loop before each fetch.
            var key = new Appl_MainKey { BranchID = "B1", Job_No = "TP01" };
            var partnerKey = new Appl_MainKey { BranchID = "B1", Job_No = "TP02" };
            bool[] saved = null;

            // Each job gets a type 1 party saved as NEW and then a type 2 party saved as EDIT,
            // once through JobTrader_BaseClass and once through CDS_DBUpdate.
            var boxes = Database.ClosingBoxes(() => saved = new[]
            {
                traders.SaveRecord_DBAdapter(TraderKey("TP01", "NEW", "1"), ref ds, Database.Access(), Trader("TP01", "1", "LOCAL TRADER")),
                traders.SaveRecord_DBAdapter(TraderKey("TP01", "EDIT", "2"), ref ds, Database.Access(), Trader("TP01", "2", "OVERSEAS TRADER")),
                cds.SaveRecord_BusinessPartner("NEW", ref ds, Database.Access(), "CD1JobTrader", Database.Partner("TP02", "1", "LOCAL PARTNER")),
                cds.SaveRecord_BusinessPartner("EDIT", ref ds, Database.Access(), "CD1JobTrader", Database.Partner("TP02", "2", "OVERSEAS PARTNER"))
            });

            Assert.Empty(boxes);
            Assert.Equal(new[] { true, true, true, true }, saved);
            DataSet fresh = Database.Load("CD1JobTrader");
            // Checking both the working DataSet and a fresh load shows that each EDIT save added
            // the second party without overwriting the first, in memory and in the database.
            foreach (DataSet set in new[] { ds, fresh })
            {
                key.TableName = "CD1JobTrader";
                key.TableKey1 = "1";
                Assert.Equal("LOCAL TRADER", traders.FetchRecord(key, set).Name);
                key.TableKey1 = "2";
                Assert.Equal("OVERSEAS TRADER", traders.FetchRecord(key, set).Name);
                Assert.Equal("LOCAL PARTNER", cds.GetRecord_TPartnerInfo("1", partnerKey, set, "CD1JobTrader").Name);
                Assert.Equal("OVERSEAS PARTNER", cds.GetRecord_TPartnerInfo("2", partnerKey, set, "CD1JobTrader").Name);
            }
        }
    }
}
