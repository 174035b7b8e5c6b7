/*
 * Drives the save and lookup classes down their failure and edge paths against the database: a key
 * holding a quote, lookups for a job with no rows, an edit of a row deleted outside the DataSet,
 * and a DataSet lacking its table or a column. Calls that may raise message boxes run inside
 * Database.ClosingBoxes. The captions it collects show which calls reported an error, and an empty
 * list means none did.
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
    public class ErrorPathTests
    {
        [Fact]
        public void CountQueryDoublesAQuoteInTheKey()
        {
            var containers = new JobContainer_BaseClass();
            // The apostrophe in TableKey1 and CTNo ends a SQL string literal unless it is doubled,
            // so the existence checks and the saves must cope with it for the test to pass with no
            // error box.
            var key = new Appl_MainKey { BranchID = "B1", Job_No = "EQ01", TableName = "CD1Container", EntryMode = "NEW", TableKey1 = "O'NEIL1" };
            DataSet ds = Database.Load("CD1Container");
            JobContainer_BaseClass.FieldName container = containers.Init_FieldName();
            container.BranchID = "B1";
            container.Job_No = "EQ01";
            container.CTNo = "O'NEIL1";
            bool existed = true, exists = false, saved = false, edited = false;

            var boxes = Database.ClosingBoxes(() =>
            {
                // The check before the save must be false and the one after it true. The second
                // save, with EntryMode still NEW, is expected to change the existing row, leaving
                // one row at status 6.
                existed = containers.CheckRecordExist(key, Database.Access());
                saved = containers.SaveRecord_DBAdapter(key, ref ds, Database.Access(), container);
                exists = containers.CheckRecordExist(key, Database.Access());
                container.CTStatus = "6";
                edited = containers.SaveRecord_DBAdapter(key, ref ds, Database.Access(), container);
            });

            Assert.Empty(boxes);
            Assert.False(existed);
            Assert.True(saved && exists && edited);
            Assert.Equal("6", containers.UpdateFieldName(Database.Rows("CD1Container", "EQ01").Single()).CTStatus);
        }

        [Fact]
        public void LookupsThatFindNoRowGiveTheInitialFields()
        {
            // Job NONE has no rows in any loaded table, so each lookup below returns its initial
            // field values: empty strings, a zero amount and an ETA of 1 January 1900.
            var key = new Appl_MainKey { BranchID = "B1", Job_No = "NONE", TableName = "CD1JobTrader", TableKey1 = "1" };
            DataSet ds = Database.Load("CD1JobTrader", "CD1Items", "CD9Shipment");

            FieldName_TPartner partner = new CDS_DBUpdate().GetRecord_TPartnerInfo("1", key, ds, "CD1JobTrader");
            JobTrader_BaseClass.FieldName trader = new JobTrader_BaseClass().FetchRecord(key, ds);
            FieldName_CargoItems item = new Update_CDS1Table().GetRecord_CargoItemsInfo(new CDS_ItemKey { BranchID = "B1", Job_No = "NONE", Int_LineNo = 1 }, ds);
            ShipmentPort_BaseClass.FieldName shipment = new ShipmentPort_BaseClass().FetchRecord(key, ds);

            Assert.Equal(new[] { "", "", "" }, new[] { partner.Name, partner.Job_No, partner.Org_Type });
            Assert.Equal(new[] { "", "", "" }, new[] { trader.Name, trader.BP_Type, trader.Agent_Code });
            Assert.Equal("", item.Description1);
            Assert.Equal(0m, item.ItemAmount);
            Assert.Equal(new DateTime(1900, 1, 1), shipment.SchdETA_Date);
            Assert.Equal("", shipment.VesselID);
        }

        [Fact]
        public void EditOfARowTheDatabaseNoLongerHoldsIsAConcurrencyFailure()
        {
            var cds = new CDS_DBUpdate();
            DataSet ds = Database.Load("CD1Container");
            FieldName_Container container = new FieldName_Container();
            Init_FieldName.ContainerDetail(ref container);
            container.BranchID = "B1";
            container.Job_No = "EC01";
            container.CTNo = "EC0000001";
            Assert.True(cds.SaveRecord_ContainerInfo("NEW", ref ds, Database.Access(), "CD1Container", container));
            // The row is removed straight from the database, so ds still holds a row that the
            // database has lost.
            Database.Execute("DELETE FROM CD1Container WHERE Job_No = 'EC01'");
            container.CTSize = "45FT";
            bool saved = true;

            // The edit must fail, show one box captioned Update Container Adapter, and not put the
            // row back.
            var boxes = Database.ClosingBoxes(() => saved = cds.SaveRecord_ContainerInfo("EDIT", ref ds, Database.Access(), "CD1Container", container));

            Assert.False(saved);
            Assert.Equal(new[] { "Update Container Adapter" }, boxes);
            Assert.Empty(Database.Rows("CD1Container", "EC01"));
        }

        [Fact]
        public void DataSetWithoutTheTableOrAColumnIsReportedAndNotSaved()
        {
            DataSet empty = new DataSet();
            ShipmentPort_BaseClass shipments = new ShipmentPort_BaseClass();
            ShipmentPort_BaseClass.FieldName shipment = shipments.Init_FieldName();
            shipment.Job_No = "ET01";
            DataSet ds = Database.Load("CD1SDocuments");
            // Without the DATE_Value column, the document save is expected to fail.
            ds.Tables["CD1SDocuments"].Columns.Remove("DATE_Value");
            FieldName_SDocument document = new FieldName_SDocument();
            Init_FieldName.SDocumentDetail(ref document);
            document.Job_No = "ET01";
            bool shipmentSaved = true, documentSaved = true;

            var boxes = Database.ClosingBoxes(() =>
            {
                // empty has no CD9Shipment table, so the shipment save has no table to write into.
                shipmentSaved = shipments.SaveRecord_DBAdapter("NEW", ref empty, Database.Access(), shipment);
                documentSaved = new CDS_DBUpdate().UpdateDBRecord_SDocumentInfo("NEW", ref ds, Database.Access(), "CD1SDocuments", document);
            });

            Assert.False(shipmentSaved);
            Assert.False(documentSaved);
            // There is one box per failure, in call order, and neither job reaches the database.
            Assert.Equal(new[] { "Update Shipment Details", "Update Supporting Documents" }, boxes);
            Assert.Empty(Database.Rows("CD9Shipment", "ET01"));
            Assert.Empty(Database.Rows("CD1SDocuments", "ET01"));
        }
    }
}
