using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using SolvoRio.IXNEDEX.CDSuite;
using SolvoRio.Library.DBComponents;

namespace CDSuite.Tests
{
    /// <summary>
    /// What the calling program does before it uses the library: DBPara set from the setting that
    /// points at the database, and DataSet tables filled through DBMethods.GetTableRecords.
    /// </summary>
    public static class Database
    {
        static Database()
        {
            DBPara.DBType = "MSSQL";
            DBPara.MSSQLConnectionString = Environment.GetEnvironmentVariable("CDS_MSSQL_CONNECTION");
            // The tables of the subclasses in BaseClassTests.
            Execute("CREATE TABLE TestJobHeader (BranchID char(5), Job_No char(10), Open_Date datetime, Trx_Type char(4))");
            Execute("CREATE TABLE TestWarehouse (BranchID char(5), Job_No char(10), Code char(6), Name char(35), Register_Date datetime)");
            Execute("CREATE TABLE TestDeclType (BranchID char(5), Job_No char(10), With_GE char(1), GE_RefNo char(20))");
            Execute("CREATE TABLE CD9CargoDetails (BranchID char(5), Job_No char(10), Invoice_No char(20), Invoice_Value decimal(14,2), Incoterm char(3))");
        }

        public static DBMethods Access()
        {
            return new DBMethods();
        }

        /// <summary>A fresh load of whole tables into a new DataSet.</summary>
        public static DataSet Load(params string[] tables)
        {
            DataSet ds = new DataSet();
            foreach (string table in tables)
            {
                Assert.True(Access().GetTableRecords(table, "Select * from " + table, ref ds));
            }
            return ds;
        }

        /// <summary>The rows of one job in a fresh load of the table.</summary>
        public static DataRow[] Rows(string table, string jobNo)
        {
            return Load(table).Tables[table].Select("Job_No = '" + jobNo + "'");
        }

        public static void Execute(string sql)
        {
            using (var cmd = new System.Data.SqlClient.SqlCommand(sql, Access().MSSQLConnection))
            {
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();
            }
        }

        /// <summary>
        /// Runs a call that may show message boxes, which are modal: a timer on this thread closes
        /// each one the call opens. Returns their captions.
        /// </summary>
        public static List<string> ClosingBoxes(Action call)
        {
            var captions = new List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        captions.Add(box.Text);
                        box.Close();
                    }
                };
                timer.Start();
                call();
            }
            return captions;
        }

        public static FieldName_TPartner Partner(string jobNo, string type, string name)
        {
            FieldName_TPartner partner = new FieldName_TPartner();
            Init_FieldName.TPartnerDetail(ref partner);
            partner.BranchID = "B1";
            partner.Job_No = jobNo;
            partner.BP_Type = type;
            partner.Name = name;
            partner.Address1 = "1 Harbour Road";
            return partner;
        }
    }
}
