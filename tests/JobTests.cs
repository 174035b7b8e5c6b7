/*
 * Round-trips each kind of job record through its save, read and delete calls against the database
 * prepared by Database. Update_CDS1Table, CDS_DBUpdate and its nested classes take an entry-mode
 * string, a table name and a caller-owned DataSet. The job trader, job container and job document
 * base classes take an Appl_MainKey whose EntryMode, Type and TableKey1 pick the row. Deletes mark
 * DataSet rows deleted and then call the class's update or delete method to send them, and the
 * checks read a fresh load so they see what the database holds.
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
    public class JobTests
    {
        /// <summary>
        /// Builds a branch B1 key, and any argument left out stays null. Saves pass a trader type,
        /// a document code or nothing as Type. TableKey1 carries a trader type for fetches, a
        /// container number or a document reference.
        /// </summary>
        static Appl_MainKey Key(string table, string jobNo, string mode, string type = null, string tableKey1 = null)
        {
            return new Appl_MainKey { BranchID = "B1", Job_No = jobNo, TableName = table, EntryMode = mode, Type = type, TableKey1 = tableKey1 };
        }

        [Fact]
        public void K1HeaderIsSavedAndDeleted()
        {
            var cd1 = new Update_CDS1Table();
            // OpenffTables_CD1 fills the object's own DBDataset, from which the header calls below
            // send their changes. The presence of CD1JobTrader shows that it loads more than the
            // header table.
            cd1.OpenffTables_CD1(ref cd1.DBDataset, cd1.DBAccess);
            Assert.True(cd1.DBDataset.Tables.Contains("CD1JobTrader"));
            DataRow header = cd1.DBDataset.Tables["CD1Header"].NewRow();
            header["BranchID"] = "B1";
            header["Job_No"] = "HD01";
            header["Open_Date"] = new DateTime(2024, 3, 1);
            header["Trx_Type"] = "IMP";
            cd1.DBDataset.Tables["CD1Header"].Rows.Add(header);

            DataRow otherBranch = cd1.DBDataset.Tables["CD1Header"].NewRow();
            // The B2 copy shares job HD01, so every header change below must single out rows by
            // branch as well as by job.
            otherBranch.ItemArray = header.ItemArray;
            otherBranch["BranchID"] = "B2";
            cd1.DBDataset.Tables["CD1Header"].Rows.Add(otherBranch);

            Assert.True(cd1.UpdateDBType_JobHeader("CD1Header"));
            // Open_Date comes back as the date that was set, with no time part.
            Assert.Equal(new DateTime(2024, 3, 1), Database.Rows("CD1Header", "HD01").First()["Open_Date"]);

            header["Trx_Type"] = "EXP";
            Assert.True(cd1.UpdateDBType_JobHeader("CD1Header"));
            // Only the B1 row changed: ordered by branch, B1 gives EXP and B2 keeps IMP.
            Assert.Equal(new[] { "EXP", "IMP" }, Database.Rows("CD1Header", "HD01").OrderBy(r => r["BranchID"]).Select(r => r["Trx_Type"].ToString().Trim()));

            header.Delete();
            // The deletion marked on the B1 row is sent through DeleteJobHeaderDBType, with the
            // same DBDataset passed in explicitly.
            Assert.True(cd1.DeleteJobHeaderDBType(cd1.DBDataset, cd1.DBAccess));
            // Changing the job number of the remaining B2 row renames it. The rename must pass
            // without a box and leave no HD01 row behind.
            otherBranch["Job_No"] = "HD02";
            bool renamed = false;
            var boxes = Database.ClosingBoxes(() => renamed = cd1.UpdateDBType_JobHeader("CD1Header"));
            Assert.Empty(boxes);
            Assert.True(renamed);
            Assert.Empty(Database.Rows("CD1Header", "HD01"));
            Assert.Equal("B2", Database.Rows("CD1Header", "HD02").Single()["BranchID"].ToString().Trim());
        }

        [Fact]
        public void CargoItemIsSavedFoundByLineEditedAndDeleted()
        {
            var cd1 = new Update_CDS1Table();
            DataSet ds = Database.Load("CD1Items");
            FieldName_CargoItems item = new FieldName_CargoItems();
            Init_FieldName.CargoItemsDetail(ref item);
            item.BranchID = "B1";
            item.Job_No = "CI01";
            item.LineNo = "1";
            item.Description1 = "STEEL BOLTS";
            item.DeclQty = 12.5m;
            item.Import_DutyType = item.Import_ExptMethod = item.ST_DutyType = item.ST_ExptMethod = "";
            Assert.True(cd1.SaveRecord_CargoItemsDetails("NEW", ref ds, Database.Access(), "CD1Items", item));

            ds = Database.Load("CD1Items");
            // The line number is read from the stored row rather than from LineNo. The reload on
            // the line above gives ds that row for the edit.
            var key = new CDS_ItemKey { BranchID = "B1", Job_No = "CI01", Int_LineNo = (int)Database.Rows("CD1Items", "CI01").Single()["Int_LineNo"] };
            FieldName_CargoItems found = cd1.GetRecord_CargoItemsInfo(key, ds);
            Assert.Equal("STEEL BOLTS", found.Description1);
            Assert.Equal(12.5m, found.DeclQty);

            found.Description1 = "STEEL NUTS";
            Assert.True(cd1.SaveRecord_CargoItemsDetails("EDIT", ref ds, Database.Access(), "CD1Items", found));
            // Description1 is stored as Item_Desc1, and Trim allows for padding.
            Assert.Equal("STEEL NUTS", Database.Rows("CD1Items", "CI01").Single()["Item_Desc1"].ToString().Trim());

            ds.Tables["CD1Items"].Select("Job_No = 'CI01'").Single().Delete();
            // The row is marked deleted in ds first, and DBDelete_CargoItems sends that deletion.
            Assert.True(cd1.DBDelete_CargoItems(ref ds, "CD1Items", Database.Access()));
            Assert.Empty(Database.Rows("CD1Items", "CI01"));
        }

        [Fact]
        public void BusinessPartnerIsSavedEditedFoundByTypeAndDeleted()
        {
            var cds = new CDS_DBUpdate();
            DataSet ds = Database.Load("CD1JobTrader");
            FieldName_TPartner partner = Database.Partner("BP01", "2", "PACIFIC EXPORTS");
            // This partner has the same job and type 2 but branch B2, and the edit and lookups
            // below must not touch it.
            FieldName_TPartner otherBranch = Database.Partner("BP01", "2", "ATLANTIC EXPORTS");
            otherBranch.BranchID = "B2";
            Assert.True(cds.SaveRecord_BusinessPartner("NEW", ref ds, Database.Access(), "CD1JobTrader", partner));
            Assert.True(cds.SaveRecord_BusinessPartner("NEW", ref ds, Database.Access(), "CD1JobTrader", otherBranch));
            partner.Name = "PACIFIC EXPORTS LTD";
            Assert.True(cds.SaveRecord_BusinessPartner("EDIT", ref ds, Database.Access(), "CD1JobTrader", partner));

            // The type to find is the first argument and the table is the last. The key supplies
            // only the branch and the job.
            FieldName_TPartner found = cds.GetRecord_TPartnerInfo("2", Key(null, "BP01", null), Database.Load("CD1JobTrader"), "CD1JobTrader");
            Assert.Equal("PACIFIC EXPORTS LTD", found.Name);
            // BranchID comes back as five characters with trailing spaces, so this lookup does not
            // trim it.
            Assert.Equal("B1   ", found.BranchID);

            // A type changed in the DataSet is sent with the pending changes.
            DataRow row = ds.Tables["CD1JobTrader"].Select("Job_No = 'BP01' and BranchID = 'B1'").Single();
            row["Type"] = "3";
            bool sent = false;
            // DeleteBPType_BusinessPartner sends a changed type here, not a deletion. Afterwards,
            // with no box shown, the partner is found under type 3.
            var boxes = Database.ClosingBoxes(() => sent = cds.DeleteBPType_BusinessPartner(ds, Database.Access(), "CD1JobTrader"));
            Assert.Empty(boxes);
            Assert.True(sent);
            Assert.Equal("PACIFIC EXPORTS LTD", cds.GetRecord_TPartnerInfo("3", Key(null, "BP01", null), Database.Load("CD1JobTrader"), "CD1JobTrader").Name);

            row.Delete();
            Assert.True(cds.DeleteBPType_BusinessPartner(ds, Database.Access(), "CD1JobTrader"));
            // Deleting the B1 row leaves only the B2 partner of job BP01.
            Assert.Equal("ATLANTIC EXPORTS", Database.Rows("CD1JobTrader", "BP01").Single()["Name"].ToString().Trim());
        }

        [Fact]
        public void ContainerIsSavedEditedReadAndDeleted()
        {
            var cds = new CDS_DBUpdate();
            DataSet ds = Database.Load("CD1Container");
            FieldName_Container container = new FieldName_Container();
            Init_FieldName.ContainerDetail(ref container);
            container.BranchID = "B1";
            container.Job_No = "CT01";
            container.CTNo = "MSKU1234565";
            container.CTType = "1";
            container.CTSize = "20FT";
            container.CTStatus = "3";
            // The modes are lower case here, and they still insert and then update.
            Assert.True(cds.SaveRecord_ContainerInfo("new", ref ds, Database.Access(), "CD1Container", container));
            container.CTSize = "40FT";
            Assert.True(cds.SaveRecord_ContainerInfo("edit", ref ds, Database.Access(), "CD1Container", container));

            // A row fresh from the database is mapped, so the size shows what the edit stored.
            FieldName_Container read = cds.UpdateFieldName_ContainerInfo(Database.Rows("CD1Container", "CT01").Single());
            Assert.Equal("40FT", read.CTSize);
            Assert.Equal("MSKU1234565", read.CTNo);

            ds.Tables["CD1Container"].Select("Job_No = 'CT01'").Single().Delete();
            // Only the table name is passed, yet the deletion marked in ds must reach the
            // database.
            Assert.True(cds.UpdateDBFS_ContainerInfo("CD1Container"));
            Assert.Empty(Database.Rows("CD1Container", "CT01"));
        }

        [Fact]
        public void SupportingDocumentIsSavedEditedAndDeleted()
        {
            var cds = new CDS_DBUpdate();
            DataSet ds = Database.Load("CD1SDocuments");
            FieldName_SDocument document = new FieldName_SDocument();
            Init_FieldName.SDocumentDetail(ref document);
            document.BranchID = "B1";
            document.Job_No = "SD01";
            document.Code = "380";
            document.ReferenceNo = "INV-2024-7";
            document.Station = "W01";
            // This is a leap-day date, checked below to come back unchanged.
            document.Date = new DateTime(2024, 2, 29);
            Assert.True(cds.UpdateDBRecord_SDocumentInfo("NEW", ref ds, Database.Access(), "CD1SDocuments", document));
            document.Station = "W02";
            Assert.True(cds.UpdateDBRecord_SDocumentInfo("EDIT", ref ds, Database.Access(), "CD1SDocuments", document));

            DataRow row = Database.Rows("CD1SDocuments", "SD01").Single();
            // The columns are STATION and DATE_Value, unlike the field names Station and Date.
            Assert.Equal("W02", row["STATION"]);
            Assert.Equal(new DateTime(2024, 2, 29), row["DATE_Value"]);

            DataRow loaded = ds.Tables["CD1SDocuments"].Select("Job_No = 'SD01'").Single();
            loaded["STATION"] = "W03";
            // A change made straight on the DataSet row, with no field structure, is sent by a
            // call that takes only the table name.
            Assert.True(cds.UpdateDBFS_SDocumentInfo("CD1SDocuments"));
            Assert.Equal("W03", Database.Rows("CD1SDocuments", "SD01").Single()["STATION"]);

            loaded.Delete();
            // The row is already marked deleted in ds, and the DELETE mode call must remove it
            // from the database.
            Assert.True(cds.UpdateDBRecord_SDocumentInfo("DELETE", ref ds, Database.Access(), "CD1SDocuments", document));
            Assert.Empty(Database.Rows("CD1SDocuments", "SD01"));
        }

        [Fact]
        public void VehicleIsSavedEditedReadAndDeleted()
        {
            var vehicles = new CDS_DBUpdate.Vehicle_DBAccess();
            DataSet ds = Database.Load("CD1ItemVehicle");
            var vehicle = new CDS_FieldNameEntity.Vehicle
            {
                BranchID = "B1", Job_No = "VH01", Line_No = "1", Brand_Name = "TOYOTA", Model_Type = "HILUX",
                Engine_No = "E123", Chasis_No = "C456", CC = 2400, Mft_Date = new DateTime(2023, 6, 1)
            };
            Assert.True(vehicles.SaveRecord_VehicleInfo("NEW", ref ds, Database.Access(), "CD1ItemVehicle", vehicle));
            vehicle.CC = 2800;
            // Only CC changes, from 2400 to 2800. The read-back below checks it alongside two
            // fields that must stay as saved.
            Assert.True(vehicles.SaveRecord_VehicleInfo("EDIT", ref ds, Database.Access(), "CD1ItemVehicle", vehicle));

            CDS_FieldNameEntity.Vehicle read = vehicles.UpdateFieldName_VehicleInfo(Database.Rows("CD1ItemVehicle", "VH01").Single());
            Assert.Equal(2800, read.CC);
            Assert.Equal("HILUX", read.Model_Type);
            Assert.Equal(new DateTime(2023, 6, 1), read.Mft_Date);

            ds.Tables["CD1ItemVehicle"].Select("Job_No = 'VH01'").Single().Delete();
            // The deletion marked in ds is sent by a call that is given only the table name.
            Assert.True(vehicles.UpdateDBFS_VehicleInfo("CD1ItemVehicle"));
            Assert.Empty(Database.Rows("CD1ItemVehicle", "VH01"));
        }

        [Fact]
        public void ItemCodesAreClearedSavedEditedAndDeleted()
        {
            var codes = new CDS_DBUpdate.ItemCode_Class();
            DataSet ds = Database.Load("CD1ItemIC");
            var itemCode = new CDS_DBUpdate.ItemCode_Class.FieldName_ItemCode();
            // InitFieldName is static and fills the structure by ref before the fields below are
            // set.
            CDS_DBUpdate.ItemCode_Class.InitFieldName(ref itemCode);
            itemCode.BranchID = "B1";
            itemCode.Job_No = "IC01";
            itemCode.Line_No = "1";
            itemCode.IC1_Type = "PC";
            itemCode.IC1_HS = "8471300000";
            Assert.True(codes.SaveRecord_ItemCode("NEW", ref ds, Database.Access(), "CD1ItemIC", itemCode));
            itemCode.IC2_Type = "AH";
            // The edit adds IC2_Type, and IC1_HS must stay as first saved.
            Assert.True(codes.SaveRecord_ItemCode("EDIT", ref ds, Database.Access(), "CD1ItemIC", itemCode));

            DataRow row = Database.Rows("CD1ItemIC", "IC01").Single();
            Assert.Equal("8471300000", row["IC1_HS"]);
            Assert.Equal("AH", row["IC2_Type"]);

            ds.Tables["CD1ItemIC"].Select("Job_No = 'IC01'").Single().Delete();
            Assert.True(codes.UpdateDBFS_ItemCode("CD1ItemIC"));
            Assert.Empty(Database.Rows("CD1ItemIC", "IC01"));
        }

        [Fact]
        public void JobTradersAreSavedByTypeFetchedAndDeleted()
        {
            var traders = new JobTrader_BaseClass();
            DataSet ds = Database.Load("CD1JobTrader");
            var company = new JobTrader_BaseClass.FieldName { BranchID = "B1", Job_No = "JT01", BP_Type = "1", Name = "LOCAL TRADING SDN BHD",
                Address1 = "", Address2 = "", Address3 = "", ROC_No = "123456-A", Org_Type = "C", Agent_Code = "" };
            // FieldName is a value type, so each of these assignments copies company. Changing
            // overseas and agent therefore leaves company's name, type and agent code as set,
            // which the fetches below confirm.
            var overseas = company;
            overseas.BP_Type = "2";
            overseas.Name = "OVERSEAS SUPPLY CO";
            var agent = company;
            agent.BP_Type = "3";
            agent.Name = "PORT AGENCY";
            agent.Agent_Code = "AG0001";
            // The saves pass the trader type as the key's Type, while the fetches below pass it as
            // TableKey1.
            Assert.True(traders.SaveRecord_DBAdapter(Key("CD1JobTrader", "JT01", "NEW", "1"), ref ds, Database.Access(), company));
            Assert.True(traders.SaveRecord_DBAdapter(Key("CD1JobTrader", "JT01", "NEW", "3"), ref ds, Database.Access(), agent));
            Assert.True(traders.SaveRecord_DBAdapter(Key("CD1JobTrader", "JT01", "NEW", "2"), ref ds, Database.Access(), overseas));

            DataSet fresh = Database.Load("CD1JobTrader");
            JobTrader_BaseClass.FieldName foundCompany = traders.FetchRecord(Key("CD1JobTrader", "JT01", null, null, "1"), fresh);
            JobTrader_BaseClass.FieldName foundAgent = traders.FetchRecord(Key("CD1JobTrader", "JT01", null, null, "3"), fresh);
            JobTrader_BaseClass.FieldName foundOverseas = traders.FetchRecord(Key("CD1JobTrader", "JT01", null, null, "2"), fresh);
            // ROC_No comes back for types 1 and 3 but empty for type 2, though all three were
            // saved with 123456-A.
            Assert.Equal(new[] { "LOCAL TRADING SDN BHD", "123456-A", "" }, new[] { foundCompany.Name, foundCompany.ROC_No, foundCompany.Agent_Code });
            Assert.Equal(new[] { "PORT AGENCY", "123456-A", "AG0001" }, new[] { foundAgent.Name, foundAgent.ROC_No, foundAgent.Agent_Code });
            Assert.Equal(new[] { "OVERSEAS SUPPLY CO", "", "" }, new[] { foundOverseas.Name, foundOverseas.ROC_No, foundOverseas.Agent_Code });

            // The same job and type under another branch is not touched when this one moves to another job.
            Appl_MainKey otherKey = Key("CD1JobTrader", "JT01", "NEW", "2", "2");
            otherKey.BranchID = "B2";
            var otherBranch = overseas;
            otherBranch.BranchID = "B2";
            otherBranch.Name = "OTHER BRANCH SUPPLY";
            // Saves a B2 copy of the type 2 trader under the same job.
            Assert.True(traders.SaveRecord_DBAdapter(otherKey, ref ds, Database.Access(), otherBranch));
            overseas.Job_No = "JT02";
            bool moved = false;
            // The EDIT key still names JT01 while the fields hold JT02, so the B1 type 2 row moves
            // to the new job without a box.
            var boxes = Database.ClosingBoxes(() => moved = traders.SaveRecord_DBAdapter(Key("CD1JobTrader", "JT01", "EDIT", "2"), ref ds, Database.Access(), overseas));
            Assert.Empty(boxes);
            Assert.True(moved);
            fresh = Database.Load("CD1JobTrader");
            // The B2 row stays under JT01 with its own name.
            Assert.Equal("OTHER BRANCH SUPPLY", traders.FetchRecord(otherKey, fresh).Name);
            Assert.Equal("OVERSEAS SUPPLY CO", traders.FetchRecord(Key("CD1JobTrader", "JT02", null, null, "2"), fresh).Name);

            // The filter has no branch, so the B2 row is marked deleted too, and DeleteRecords
            // then sends all the deletions.
            foreach (DataRow row in ds.Tables["CD1JobTrader"].Select("Job_No in ('JT01', 'JT02')")) row.Delete();
            Assert.True(traders.DeleteRecords(ds, Database.Access(), "CD1JobTrader"));
            Assert.Empty(Database.Rows("CD1JobTrader", "JT01"));
            Assert.Empty(Database.Rows("CD1JobTrader", "JT02"));
        }

        [Fact]
        public void JobContainerIsSavedAsTheDatabaseDecidesAndDeleted()
        {
            var containers = new JobContainer_BaseClass();
            DataSet ds = Database.Load("CD1Container");
            // The key is in EDIT mode for the first save too. CheckRecordExist returning false
            // before and true after shows that the row is inserted anyway.
            Appl_MainKey key = Key("CD1Container", "JC01", "EDIT", null, "TGHU7654321");
            JobContainer_BaseClass.FieldName container = containers.Init_FieldName();
            container.BranchID = "B1";
            container.Job_No = "JC01";
            container.CTNo = "TGHU7654321";
            container.CTStatus = "3";
            Assert.False(containers.CheckRecordExist(key, Database.Access()));
            Assert.True(containers.SaveRecord_DBAdapter(key, ref ds, Database.Access(), container));
            Assert.True(containers.CheckRecordExist(key, Database.Access()));

            container.CTStatus = "6";
            // A second save with the same key updates the row, leaving one row at status 6.
            Assert.True(containers.SaveRecord_DBAdapter(key, ref ds, Database.Access(), container));
            Assert.Equal("6", containers.UpdateFieldName(Database.Rows("CD1Container", "JC01").Single()).CTStatus);

            container.CTNo = "TGHU7654322";
            bool renamed = false;
            // CTNo now differs from the key's TableKey1, which still holds the old number, and the
            // save must rename the single row without a box.
            var boxes = Database.ClosingBoxes(() => renamed = containers.SaveRecord_DBAdapter(key, ref ds, Database.Access(), container));
            Assert.Empty(boxes);
            Assert.True(renamed);
            Assert.Equal("TGHU7654322", containers.UpdateFieldName(Database.Rows("CD1Container", "JC01").Single()).CTNo);
            // The key follows the new number, so the delete and the last check look for the
            // renamed row.
            key.TableKey1 = "TGHU7654322";

            ds.Tables["CD1Container"].Select("Job_No = 'JC01'").Single().Delete();
            // The row is marked deleted in ds, DeleteRecords_DBAdapter sends the deletion, and the
            // check then finds nothing.
            Assert.True(containers.DeleteRecords_DBAdapter(key, ref ds, Database.Access()));
            Assert.False(containers.CheckRecordExist(key, Database.Access()));
        }

        [Fact]
        public void JobSupportingDocumentIsSavedAsTheDatabaseDecidesReadAndDeleted()
        {
            var documents = new JobSDocument_BaseClass();
            DataSet ds = Database.Load("CD1SDocuments");
            // Type carries the document code, and TableKey1 carries the reference number.
            Appl_MainKey key = Key("CD1SDocuments", "JS01", "NEW", "861", "CO-889");
            JobSDocument_BaseClass.FieldName document = documents.Init_FieldName();
            document.BranchID = "B1";
            document.Job_No = "JS01";
            document.Code = "861";
            document.Ref_No = "CO-889";
            document.Doc_Type = "O";
            Assert.False(documents.CheckRecordExist(key, Database.Access()));
            Assert.True(documents.SaveRecord_DBAdapter(key, ref ds, Database.Access(), document));
            Assert.True(documents.CheckRecordExist(key, Database.Access()));

            // Saved from a DataSet that does not hold the row, the database's row is updated.
            document.Station = "PKL";
            DataSet other = Database.Load("CD1SDocuments");
            // Clear drops the table's rows but keeps its columns, so the save has the schema but
            // no row to match.
            other.Tables["CD1SDocuments"].Clear();
            Assert.True(documents.SaveRecord_DBAdapter(key, ref other, Database.Access(), document));
            JobSDocument_BaseClass.FieldName read = documents.UpdateFieldName(Database.Rows("CD1SDocuments", "JS01").Single());
            Assert.Equal("PKL", read.Station);
            Assert.Equal("O", read.Doc_Type);
            // Doc_Date was never set, and it comes back as GlobalParameter.DefaultDate.
            Assert.Equal(GlobalParameter.DefaultDate, read.Doc_Date);

            document.Ref_No = "CO-890";
            bool renamed = false;
            // Ref_No now differs from TableKey1. The save must change the stored reference without
            // a box, and the key then follows it for the delete.
            var boxes = Database.ClosingBoxes(() => renamed = documents.SaveRecord_DBAdapter(key, ref ds, Database.Access(), document));
            Assert.Empty(boxes);
            Assert.True(renamed);
            Assert.Equal("CO-890", documents.UpdateFieldName(Database.Rows("CD1SDocuments", "JS01").Single()).Ref_No);
            key.TableKey1 = "CO-890";

            ds.Tables["CD1SDocuments"].Select("Job_No = 'JS01'").Single().Delete();
            Assert.True(documents.DeleteRecords_DBAdapter(key, ref ds, Database.Access()));
            Assert.False(documents.CheckRecordExist(key, Database.Access()));
        }

        [Fact]
        public void K9ShipmentIsSavedAndFetched()
        {
            var shipments = new ShipmentPort_BaseClass();
            DataSet ds = Database.Load("CD9Shipment");
            ShipmentPort_BaseClass.FieldName shipment = shipments.Init_FieldName();
            shipment.BranchID = "B1";
            shipment.Job_No = "SP01";
            shipment.Load_Port = "MYPKG";
            shipment.Discharge_Port = "SGSIN";
            shipment.VesselID = "9321483";
            shipment.Master_BL_AWB = "MBL100";
            shipment.SchdETA_Date = new DateTime(2024, 4, 15);
            shipment.Marking = "N/M";
            // This class's save takes an entry-mode string rather than an Appl_MainKey.
            Assert.True(shipments.SaveRecord_DBAdapter("NEW", ref ds, Database.Access(), shipment));

            // The key carries only the branch and the job, and a fresh load makes the fetch read
            // what the database holds.
            ShipmentPort_BaseClass.FieldName found = shipments.FetchRecord(Key(null, "SP01", null), Database.Load("CD9Shipment"));
            Assert.Equal(new[] { "MYPKG", "SGSIN", "9321483", "MBL100", "N/M" },
                new[] { found.Load_Port, found.Discharge_Port, found.VesselID, found.Master_BL_AWB, found.Marking });
            // The ETA date comes back as it was set.
            Assert.Equal(new DateTime(2024, 4, 15), found.SchdETA_Date);
        }
    }
}
