/*
 * Tests four table base classes, each derived for a test table keyed by BranchID and Job_No, by
 * driving save, existence check, fetch and delete through the base methods. Each subclass supplies
 * its row-to-field mapping. It also writes the insert, update and delete texts into SQLCmd_String,
 * and supplies SqlParameters whose source columns tie DataSet rows to those texts. The tests save
 * a FieldName into a DataSet from Database.Load and then check the outcome on freshly loaded
 * DataSets or through CheckRecordExist. A delete first marks the row Deleted in the DataSet that
 * was saved into, and then hands that DataSet to DeleteRecords.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using SolvoRio.IXNEDEX.CDSuite;
using SolvoRio.Library.DBComponents;
using SolvoRio.Library_Resources;
using Xunit;

namespace CDSuite.Tests
{
    /// <summary>
    /// The abstract bases, each derived as a calling program derives it, for a table the test
    /// creates.
    /// </summary>
    public class BaseClassTests
    {
        /// <summary>
        /// Every key uses branch B1 and entry mode NEW, and leaves Type and TableKey1 null. The
        /// same key is used for a first save and a repeat save alike.
        /// </summary>
        public static Appl_MainKey Key(string table, string jobNo)
        {
            return new Appl_MainKey { BranchID = "B1", Job_No = jobNo, TableName = table, EntryMode = "NEW" };
        }

        /// <summary>The texts and parameters of a table keyed by BranchID and Job_No.</summary>
        static void SetStrings(string table, params string[] columns)
        {
            // For table T and columns (A, B) this gives INSERT INTO T (BranchID, Job_No, A, B)
            // VALUES (@BranchID, @Job_No, @A, @B). It also gives an UPDATE that sets only A and B
            // and a DELETE, both matched on BranchID and Job_No. The key columns never appear in
            // the SET list, so an update cannot move a row to another job.
            SQLCmd_String.Insert_SQLString = "INSERT INTO " + table + " (BranchID, Job_No, " + string.Join(", ", columns)
                + ") VALUES (@BranchID, @Job_No, " + string.Join(", ", columns.Select(c => "@" + c)) + ")";
            SQLCmd_String.Update_SQLString = "UPDATE " + table + " SET " + string.Join(", ", columns.Select(c => c + " = @" + c))
                + " WHERE BranchID = @BranchID AND Job_No = @Job_No";
            SQLCmd_String.Delete_SQLString = "DELETE FROM " + table + " WHERE BranchID = @BranchID AND Job_No = @Job_No";
        }

        static void SetParameters(SqlCommand cmd, DBMethods DBAccess, params SqlParameter[] parameters)
        {
            // Clearing first means the parameters from an earlier call on the same command are not
            // left behind. The two key parameters name their source columns, so the adapter fills
            // them from each row it sends, just like the table's own parameters added after them.
            cmd.Parameters.Clear();
            cmd.Connection = DBAccess.MSSQLConnection;
            cmd.Parameters.Add(new SqlParameter("@BranchID", SqlDbType.Char, 5, "BranchID"));
            cmd.Parameters.Add(new SqlParameter("@Job_No", SqlDbType.Char, 10, "Job_No"));
            cmd.Parameters.AddRange(parameters);
        }

        public class TestJobHeader : JobHeader_BaseClass
        {
            public override FieldName Update_FieldName(DataRow dr)
            {
                FieldName header = Init_FieldName();
                header.BranchID = dr["BranchID"].ToString().Trim();
                header.Job_No = dr["Job_No"].ToString().Trim();
                // This cast throws on DBNull, so it relies on Open_Date being stored; the header
                // test always sets it.
                header.Open_Date = (DateTime)dr["Open_Date"];
                header.Trx_Type = dr["Trx_Type"].ToString().Trim();
                return header;
            }

            public override void Set_MSSQLString(string DBTableName)
            {
                SetStrings(DBTableName, "Open_Date", "Trx_Type");
            }

            public override void SaveTableRow(DataRow dr, FieldName header)
            {
                dr["BranchID"] = header.BranchID;
                dr["Job_No"] = header.Job_No;
                dr["Open_Date"] = header.Open_Date;
                dr["Trx_Type"] = header.Trx_Type;
            }

            public override void SetSQLParameter_DBAdapter(ref SqlCommand cmd, DBMethods DBAccess)
            {
                SetParameters(cmd, DBAccess, new SqlParameter("@Open_Date", SqlDbType.DateTime, 8, "Open_Date"),
                    new SqlParameter("@Trx_Type", SqlDbType.Char, 4, "Trx_Type"));
            }
        }

        class TestWarehouse : Warehouse_BaseClass
        {
            public override FieldName Update_FieldName(DataRow dr)
            {
                FieldName warehouse = Init_FieldName();
                warehouse.Job_No = dr["Job_No"].ToString().Trim();
                warehouse.Code = dr["Code"].ToString().Trim();
                warehouse.Name = dr["Name"].ToString().Trim();
                // The warehouse test never sets Register_Date and expects
                // GlobalParameter.DefaultDate back. The column must therefore come back as a
                // DateTime, because DBNull would throw at this cast.
                warehouse.Register_Date = (DateTime)dr["Register_Date"];
                return warehouse;
            }

            public override void Set_MSSQLString(string DBTableName)
            {
                SetStrings(DBTableName, "Code", "Name", "Register_Date");
            }

            public override void SaveTableRow(DataRow dr, FieldName warehouse)
            {
                dr["BranchID"] = warehouse.BranchID;
                dr["Job_No"] = warehouse.Job_No;
                dr["Code"] = warehouse.Code;
                dr["Name"] = warehouse.Name;
                dr["Register_Date"] = warehouse.Register_Date;
            }

            public override void SetSQLParameter_DBAdapter(ref SqlCommand cmd, DBMethods DBAccess)
            {
                SetParameters(cmd, DBAccess, new SqlParameter("@Code", SqlDbType.Char, 6, "Code"),
                    new SqlParameter("@Name", SqlDbType.Char, 35, "Name"),
                    new SqlParameter("@Register_Date", SqlDbType.DateTime, 8, "Register_Date"));
            }
        }

        class TestDeclarationType : DeclarationType_BaseClass
        {
            public override FieldName Update_FieldName(DataRow dr)
            {
                FieldName declaration = Init_FieldName();
                declaration.Job_No = dr["Job_No"].ToString().Trim();
                // With_GE is kept as a one-character flag, and anything but "Y", including DBNull,
                // reads as false. SaveTableRow writes it back as "Y" or "N" to fit the Char(1)
                // parameter.
                declaration.With_GE = dr["With_GE"].ToString() == "Y";
                declaration.GE_RefNo = dr["GE_RefNo"].ToString().Trim();
                return declaration;
            }

            public override void Set_MSSQLString(string DBTableName)
            {
                SetStrings(DBTableName, "With_GE", "GE_RefNo");
            }

            public override void SaveTableRow(DataRow dr, FieldName declaration)
            {
                dr["BranchID"] = declaration.BranchID;
                dr["Job_No"] = declaration.Job_No;
                dr["With_GE"] = declaration.With_GE ? "Y" : "N";
                dr["GE_RefNo"] = declaration.GE_RefNo;
            }

            public override void SetSQLParameter_DBAdapter(ref SqlCommand cmd, DBMethods DBAccess)
            {
                SetParameters(cmd, DBAccess, new SqlParameter("@With_GE", SqlDbType.Char, 1, "With_GE"),
                    new SqlParameter("@GE_RefNo", SqlDbType.Char, 20, "GE_RefNo"));
            }
        }

        class TestCargoInvoice : CargoInvoice_CDSBaseClass
        {
            /// <summary>
            /// Unlike the other three subclasses, this one builds its own empty FieldName. The four
            /// text fields become empty strings, and Invoice_Value stays at its default of 0.
            /// </summary>
            public override FieldName Init_FieldName()
            {
                return new FieldName { BranchID = "", Job_No = "", Invoice_No = "", Incoterm = "" };
            }

            public override FieldName Update_FieldName(DataRow dr)
            {
                FieldName invoice = Init_FieldName();
                invoice.Job_No = dr["Job_No"].ToString().Trim();
                invoice.Invoice_No = dr["Invoice_No"].ToString().Trim();
                // The column must come back as a decimal, because an int or DBNull would throw at
                // this cast. The test checks the value 15250.75 survives to two places.
                invoice.Invoice_Value = (decimal)dr["Invoice_Value"];
                invoice.Incoterm = dr["Incoterm"].ToString().Trim();
                return invoice;
            }

            public override void SaveTableRow(DataRow dr, FieldName invoice)
            {
                dr["BranchID"] = invoice.BranchID;
                dr["Job_No"] = invoice.Job_No;
                dr["Invoice_No"] = invoice.Invoice_No;
                dr["Invoice_Value"] = invoice.Invoice_Value;
                dr["Incoterm"] = invoice.Incoterm;
            }

            public override void Set_MSSQLString(string DBTableName)
            {
                SetStrings(DBTableName, "Invoice_No", "Invoice_Value", "Incoterm");
            }

            public override void SetSQLParameter_DBAdapter(ref SqlCommand cmd, DBMethods DBAccess)
            {
                SetParameters(cmd, DBAccess, new SqlParameter("@Invoice_No", SqlDbType.Char, 20, "Invoice_No"),
                    new SqlParameter("@Invoice_Value", SqlDbType.Decimal, 14, "Invoice_Value"),
                    new SqlParameter("@Incoterm", SqlDbType.Char, 3, "Incoterm"));
            }
        }

        [Fact]
        public void JobHeaderThroughASubclassIsSavedFetchedAndDeleted()
        {
            var headers = new TestJobHeader();
            Appl_MainKey key = Key("TestJobHeader", "JH01");
            DataSet ds = Database.Load("TestJobHeader");
            JobHeader_BaseClass.FieldName header = headers.Init_FieldName();
            header.BranchID = "B1";
            header.Job_No = "JH01";
            header.Open_Date = new DateTime(2024, 1, 2);
            header.Trx_Type = "IMP";
            // The job must be absent before the save, so the first check is false and the second,
            // after the save, is true.
            Assert.False(headers.CheckRecordExist(key, Database.Access()));
            Assert.True(headers.SaveRecord_DBAdapter(key, ref ds, Database.Access(), header));
            Assert.True(headers.CheckRecordExist(key, Database.Access()));

            // The fetch reads a freshly loaded DataSet, so the values checked come from the
            // database and not from ds.
            JobHeader_BaseClass.FieldName found = headers.FetchRecord(key, Database.Load("TestJobHeader"));
            Assert.Equal("IMP", found.Trx_Type);
            Assert.Equal(new DateTime(2024, 1, 2), found.Open_Date);

            // Delete only marks the row in ds as Deleted, and DeleteRecords receives that DataSet.
            // The final existence check shows the removal reached the database.
            ds.Tables["TestJobHeader"].Select("Job_No = 'JH01'").Single().Delete();
            Assert.True(headers.DeleteRecords(key, ds, Database.Access()));
            Assert.False(headers.CheckRecordExist(key, Database.Access()));
        }

        [Fact]
        public void WarehouseThroughASubclassIsSavedAsTheDatabaseDecidesFetchedAndDeleted()
        {
            var warehouses = new TestWarehouse();
            Appl_MainKey key = Key("TestWarehouse", "WH01");
            DataSet ds = Database.Load("TestWarehouse");
            Warehouse_BaseClass.FieldName warehouse = warehouses.Init_FieldName();
            warehouse.BranchID = "B1";
            warehouse.Job_No = "WH01";
            warehouse.Code = "W0001";
            warehouse.Name = "NORTH PORT BONDED STORE";
            Assert.False(warehouses.CheckRecordExist(key, Database.Access()));
            // The second save keeps the same NEW key but uses a DataSet whose TestWarehouse table
            // was emptied, so it holds no WH01 row. The test passes only if WH01 ends as a single
            // row with Code W0002, not as two rows.
            Assert.True(warehouses.SaveRecord_DBAdapter(key, ref ds, Database.Access(), warehouse));
            warehouse.Code = "W0002";
            DataSet other = Database.Load("TestWarehouse");
            other.Tables["TestWarehouse"].Clear();
            Assert.True(warehouses.SaveRecord_DBAdapter(key, ref other, Database.Access(), warehouse));

            Warehouse_BaseClass.FieldName found = warehouses.FetchRecord(key, Database.Load("TestWarehouse"));
            Assert.Equal("W0002", found.Code);
            Assert.Equal(GlobalParameter.DefaultDate, found.Register_Date);
            Assert.Single(Database.Rows("TestWarehouse", "WH01"));

            ds.Tables["TestWarehouse"].Select("Job_No = 'WH01'").Single().Delete();
            Assert.True(warehouses.DeleteRecords(key, ds, Database.Access()));
            Assert.False(warehouses.CheckRecordExist(key, Database.Access()));
        }

        [Fact]
        public void DeclarationTypeThroughASubclassIsSavedFetchedAndDeleted()
        {
            var declarations = new TestDeclarationType();
            Appl_MainKey key = Key("TestDeclType", "DT01");
            DataSet ds = Database.Load("TestDeclType");
            DeclarationType_BaseClass.FieldName declaration = declarations.Init_FieldName();
            // Init_FieldName has to start With_GE as false and STax_RegisterDate at
            // GlobalParameter.DefaultDate; these two checks hold it to that.
            Assert.False(declaration.With_GE);
            Assert.Equal(GlobalParameter.DefaultDate, declaration.STax_RegisterDate);
            declaration.BranchID = "B1";
            declaration.Job_No = "DT01";
            declaration.With_GE = true;
            declaration.GE_RefNo = "GE/2024/11";
            Assert.False(declarations.CheckRecordExist(key, Database.Access()));
            Assert.True(declarations.SaveRecord_DBAdapter(key, ref ds, Database.Access(), declaration));
            Assert.True(declarations.CheckRecordExist(key, Database.Access()));
            declaration.GE_RefNo = "GE/2024/12";
            DataSet other = Database.Load("TestDeclType");
            other.Tables["TestDeclType"].Clear();
            // As with the warehouse, this repeat save into an emptied DataSet must change GE_RefNo
            // to GE/2024/12 on the one DT01 row.
            Assert.True(declarations.SaveRecord_DBAdapter(key, ref other, Database.Access(), declaration));

            DeclarationType_BaseClass.FieldName found = declarations.FetchRecord(key, Database.Load("TestDeclType"));
            Assert.True(found.With_GE);
            Assert.Equal("GE/2024/12", found.GE_RefNo);
            Assert.Single(Database.Rows("TestDeclType", "DT01"));

            ds.Tables["TestDeclType"].Select("Job_No = 'DT01'").Single().Delete();
            Assert.True(declarations.DeleteRecords(key, ds, Database.Access()));
            Assert.False(declarations.CheckRecordExist(key, Database.Access()));
        }

        [Fact]
        public void CargoInvoiceThroughASubclassIsSavedAndFetchedFromTheK9Table()
        {
            var invoices = new TestCargoInvoice();
            DataSet ds = Database.Load("CD9CargoDetails");
            CargoInvoice_CDSBaseClass.FieldName invoice = invoices.Init_FieldName();
            invoice.BranchID = "B1";
            invoice.Job_No = "CV01";
            invoice.Invoice_No = "INV-55";
            invoice.Invoice_Value = 15250.75m;
            invoice.Incoterm = "FOB";
            Assert.True(invoices.SaveRecord_DBAdapter(Key("CD9CargoDetails", "CV01"), ref ds, Database.Access(), invoice));

            // Another form's invoice table in the same DataSet is read when the key names it.
            DataSet fresh = Database.Load("CD9CargoDetails");
            // The copy is renamed CD1CargoDetails and its invoice number is changed only in
            // memory; K1-INV-55 is never written to the database. Getting it back through the
            // CD1CargoDetails key shows that FetchRecord reads the DataSet table the key names,
            // while the CD9CargoDetails key still gives INV-55.
            DataTable k1Invoices = fresh.Tables["CD9CargoDetails"].Copy();
            k1Invoices.TableName = "CD1CargoDetails";
            k1Invoices.Select("Job_No = 'CV01'").Single()["Invoice_No"] = "K1-INV-55";
            fresh.Tables.Add(k1Invoices);
            CargoInvoice_CDSBaseClass.FieldName found = invoices.FetchRecord(Key("CD9CargoDetails", "CV01"), fresh);
            Assert.Equal("INV-55", found.Invoice_No);
            Assert.Equal(15250.75m, found.Invoice_Value);
            Assert.Equal("K1-INV-55", invoices.FetchRecord(Key("CD1CargoDetails", "CV01"), fresh).Invoice_No);
        }
    }
}
