/*
 * Covers the login, version, free-query, layout and audit operations of Service1.svc. Each test
 * seeds the tables it reads, calls the operation with a login from Site.Login, and checks result
 * elements read as tables, data sets or plain values. Failures show up either as a SoapFault
 * thrown by Site.Call or as text in p_Error, and the tests fix which of the two each case gives.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    /// <summary>Service1: login, version, queries, layouts and audits.</summary>
    public class Service1Tests
    {
        const string Svc = "Service1.svc";

        [Fact]
        public void GetVersionGivesTheNewestVersion()
        {
            // The version is dated one day after now, so it is the newest unless another row
            // carries a later date still.
            Site.Sql("insert into versionmaster (versionno, versiondate, remarks) values ('9.9.1', now() + interval '1 day', 'Margin screens')");
            var response = Site.Call(Svc, "GetVersion", Site.Login());
            Assert.Equal("9.9.1", response.Value("GetVersionResult"));
            // lcOut carries the remarks of that version.
            Assert.Equal("Margin screens", response.Value("lcOut"));
        }

        [Fact]
        public void FirmRightsLogInWithTheFirmsSettings()
        {
            Site.Sql("delete from softwareinstall where computername = 'DESK-7'");
            // The OTP row for this computer is expected to appear in tblOTPDet below.
            Site.Sql("insert into softwareinstall (username, computername, ipaddress, otpverified) values ('fenra', 'DESK-7', '10.1.1.7', 'Y')");
            // Rows for firm 02 and for another user check the filter on firm and user; only
            // S1Bills and S1Reports should come back, ordered by menu name.
            Site.Sql("delete from firmrights where menuname like 'S1%'; insert into firmrights (firmnumber, username, menuname, allowadd) values ('01', 'fenra', 'S1Reports', false), " +
                "('01', 'fenra', 'S1Bills', true), ('02', 'fenra', 'S1Other', true), ('01', 'ravi', 'S1Ravi', true)");
            // The first call's response is not used; the assertions read the second.
            Site.Call(Svc, "getFirmRights", Site.Login());
            var response = Site.Call(Svc, "getFirmRights", Site.Login());

            var rights = response.Unzip<DataTable>("getFirmRightsResult").Select("menuname like 'S1%'");
            Assert.Equal(new[] { "S1Bills True", "S1Reports False" }, rights.Select(r => r["menuname"] + " " + r["allowadd"]));
            Assert.Equal("EMP001", response.Value("EmployeeID"));
            Assert.Equal("127.0.0.1", response.Value("HOLoginIpFilter"));
            Assert.Equal("30", response.Value("PassGrace"));
            Assert.Equal("false", response.Value("OleClass"));
            // Only the day part of LoginDateTime is compared, in day/month/year form, so the time
            // of the call doesn't matter.
            Assert.Equal(DateTime.Now.ToString("dd/MM/yyyy"), response.Value("LoginDateTime").Substring(0, 10));
            Assert.Contains("market risk", (string)response.Unzip<DataTable>("clsDisclaimer").Rows[0]["disclaimer"]);
            Assert.Contains("DESK-7", response.Element("tblOTPDet").Value);
            Assert.Equal("", response.Value("p_Error"));
        }

        [Fact]
        public void FirmRightsRefuseWrongPasswordAndMissingLogin()
        {
            // A wrong password fails with the database's authentication message, delivered as a
            // SoapFault.
            var wrong = Assert.Throws<SoapFault>(() => Site.Call(Svc, "getFirmRights", Site.Login("wrong")));
            Assert.Contains("password authentication failed", wrong.Message);
            // With no login at all the fault carries a null reference message.
            var none = Assert.Throws<SoapFault>(() => Site.Call(Svc, "getFirmRights", null));
            Assert.Contains("Object reference", none.Message);
            var other = Site.Login();
            // A firm the user has no login in is not a fault; the reason comes back in p_Error.
            other.FirmNumber = "99";
            Assert.Equal("User fenra has no login in firm 99", Site.Call(Svc, "getFirmRights", other).Value("p_Error"));
        }

        [Fact]
        public void QueriesRunAsGiven()
        {
            Site.Sql("delete from clientmaster where clientcode like 'Q%'");
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'Q1', 'Query One'), ('01', 'Q2', 'Query Two')");

            // The query goes through Site.Packed; ordering by code makes Q2's name the second row.
            var table = Site.Call(Svc, "LD_Datatable", Site.Login(), "p_value", Site.Packed("select clientname from clientmaster where clientcode like 'Q%' order by clientcode"))
                .Unzip<DataTable>("LD_DatatableResult");
            Assert.Equal("Query Two", table.Rows[1]["clientname"]);

            // Two statements separated by a semicolon yield two tables in the DataSet, in
            // statement order.
            var set = Site.Call(Svc, "LD_DataSet", Site.Login(), "p_value", Site.Packed("select count(*) as n from clientmaster where clientcode like 'Q%'; select firmname from Account.Multicompany"))
                .Unzip<DataSet>("LD_DataSetResult");
            // count(*) comes back as a 64-bit integer, hence 2L.
            Assert.Equal(2L, set.Tables[0].Rows[0]["n"]);
            Assert.Equal("Fenra Securities", set.Tables[1].Rows[0]["firmname"]);

            // LD_KYCDatatable takes no login object; the SQL goes unpacked, and the credentials
            // and data string travel as parameters.
            var kyc = Site.Call(Svc, "LD_KYCDatatable", null, "p_SQL", "select clientcode from clientmaster where clientname = 'Query One'",
                "p_UserName", "fenra", "p_Password", "Fenra#2026", "p_Datastring", Site.DataString);
            Assert.Equal("Q1", kyc.Unzip<DataTable>("LD_KYCDatatableResult").Rows[0]["clientcode"]);

            // An invalid column does not throw; the database error naming the column is returned
            // in p_Error.
            var bad = Site.Call(Svc, "LD_Datatable", Site.Login(), "p_value", Site.Packed("select nosuchcolumn from clientmaster"), "p_Error", "");
            Assert.Contains("nosuchcolumn", bad.Value("p_Error"));
        }

        [Fact]
        public void LayoutsRestoreAndDelete()
        {
            Site.Sql("delete from reportlayout where reportid = 77");
            Site.Sql("insert into reportlayout (reportid, reportname, username, layoutdata) values (77, 'Ledger', 'fenra', '<grid cols=\"5\"/>')");
            object[] args = { "lnReportId", 77, "lcReportName", "Ledger" };
            var restored = Site.Call(Svc, "RestoreLayout", Site.Login(), args).Unzip<DataTable>("RestoreLayoutResult");
            Assert.Equal("<grid cols=\"5\"/>", restored.Rows[0]["layoutdata"]);
            Assert.Equal("Layout deleted", Site.Call(Svc, "DeleteLayout", Site.Login(), args).Value("DeleteLayoutResult"));
            // Once the layout is deleted a restore gives no table, and a second delete reports
            // that nothing is saved.
            Assert.Null(Site.Call(Svc, "RestoreLayout", Site.Login(), args).Unzip<DataTable>("RestoreLayoutResult"));
            Assert.Equal("No saved layout", Site.Call(Svc, "DeleteLayout", Site.Login(), args).Value("DeleteLayoutResult"));
        }

        [Fact]
        public void AuditsFilterByPeriodAndOperator()
        {
            Site.Sql("delete from auditmenu; delete from auditdatabase; delete from auditbranchmaster");
            // The third menu row lies after the period end, leaving two rows inside the period.
            Site.Sql("insert into auditmenu (auditdate, firmnumber, operator, menuname, operation) values ('2026-05-02 10:00', '01', 'ravi', 'Ledger', 'OPEN'), ('2026-05-03 11:00', '01', 'meena', 'Bills', 'OPEN'), ('2026-06-01', '01', 'ravi', 'Late', 'OPEN')");
            Site.Sql("insert into auditdatabase (auditdate, operator, tablename, operation) values ('2026-05-02', 'ravi', 'clientmaster', 'UPDATE'), ('2026-05-02', 'meena', 'ledger', 'DELETE')");
            Site.Sql("insert into auditbranchmaster (auditdate, operator, branchcode, fieldname, oldvalue, newvalue) values ('2026-05-31 23:00', 'ravi', 'B1', 'branchname', 'Old', 'New')");
            object[] period = { "tdStartdate", new DateTime(2026, 5, 1), "tdEnddate", new DateTime(2026, 5, 31) };

            // tnSelectioncriteria 0 with an empty operator returns every operator in the period; 1
            // narrows the result to the operator given.
            var all = Site.Call(Svc, "Auditmenu", Site.Login(), period.Concat(new object[] { "tnSelectioncriteria", 0, "tcOperator", "", "tcFirmnumber", "01" }).ToArray());
            Assert.Equal(2, all.Unzip<DataTable>("AuditmenuResult").Rows.Count);
            var one = Site.Call(Svc, "Auditmenu", Site.Login(), period.Concat(new object[] { "tnSelectioncriteria", 1, "tcOperator", "meena", "tcFirmnumber", "01" }).ToArray());
            Assert.Equal("Bills", one.Unzip<DataTable>("AuditmenuResult").Rows[0]["menuname"]);

            var database = Site.Call(Svc, "Auditdatabase", Site.Login(), period.Concat(new object[] { "tcOperator", "meena" }).ToArray());
            // Single requires the operator filter to leave exactly one database audit row.
            Assert.Equal("ledger", database.Unzip<DataTable>("AuditdatabaseResult").Rows.Cast<DataRow>().Single()["tablename"]);

            var branch = Site.Call(Svc, "AuditBranchMaster", Site.Login(), period.Concat(new object[] { "tcOperator", "", "tnSelectioncriteria", 0 }).ToArray());
            // The branch change is logged late on the end date and still returned, so the end date
            // counts for the whole day.
            Assert.Equal("New", branch.Unzip<DataTable>("AuditBranchMasterResult").Rows[0]["newvalue"]);
        }
    }
}
