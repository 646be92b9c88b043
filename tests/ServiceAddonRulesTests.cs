/*
 * Covers the ServiceAddon lookup and setup operations: domicile countries, delivery rules, mail
 * jobs, audit reports, firm details and the mail log. C sends a call with a fresh login. V reads
 * the "<op>Result" text. Bytes and Zip turn that result into a DataTable, by base64-decoding and
 * deserializing it or by unzipping it. Mine keeps the rows whose column starts with SA1, paired
 * with the table's last column. Dom, Rule and Job each save one record and return the service's
 * message.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class ServiceAddonRulesTests
    {
        const string Svc = "Service/ServiceAddon.svc";

        static System.Xml.Linq.XElement C(string op, object[] a) => Site.Call(Svc, op, Site.Login(), a);
        static string V(string op, params object[] a) => C(op, a).Value(op + "Result");
        /// <summary>
        /// Base64 text becomes bytes, is deserialized, and is cast to DataTable. The cast throws if
        /// the result is some other type.
        /// </summary>
        static DataTable Bytes(string op, params object[] a) => (DataTable)Serialization.Server.Deserialize(Convert.FromBase64String(V(op, a)));
        static DataTable Zip(string op, params object[] a) => C(op, a).Unzip<DataTable>(op + "Result");

        /// <summary>
        /// Uses a DataTable filter expression. For example, a row with code SA1C and last column
        /// SA1L yields "SA1C:SA1L".
        /// </summary>
        static string[] Mine(DataTable t, string col) => t.Select(col + " like 'SA1%'").Select(r => r[col] + ":" + r[t.Columns.Count - 1]).ToArray();

        static string Dom(string c, string t, string f) => V("InsertUpdateDomicileCountry", "mDomicileCountryLookup", new DomicileCountryLookup { Code = c, Country = t }, "FirmNumber", f, "FinYear", "2026-2027");

        static string Rule(string c, string t, string f) => V("InsertRulesToDeliver", "mDeliveryContract", new DeliveryContract { Code = c, DeliverTo = t }, "FirmNumber", f);

        /// <summary>
        /// Every job is a Report with subject "SA1 s", which getJobMasterDetails later reads back.
        /// </summary>
        static string Job(string name, int year = 2026) => V("InsertJobMaster", "MailClientParameter", new MailClientParameter { JobName = name, FinancialYear = year, jobType = JobType.Report, MailSubject = "SA1 s" });

        [Fact]
        public void DomicileCountries()
        {
            // Seeds country SA1L so a domicile can point to it, after removing any earlier copy.
            Site.Sql("delete from domicilecountry where code like 'SA1%'; delete from countrymaster where countrycode = 'SA1L'; insert into countrymaster values ('SA1L', 'SA1 Land')");
            Assert.Equal("Domicile country saved.", Dom("SA1C", "UK", "01"));
            // A second save of SA1C for firm 01 replaces the first, since the list below has only
            // SA1C:SA1L. SA1D belongs to firm 02 and stays out of firm 01's list.
            Dom("SA1C", "SA1L", "01");
            Dom("SA1D", "US", "02");
            Assert.Equal(new[] { "SA1C:SA1L" }, Mine(Zip("GetDomicileCountry", "Firmnumber", "01"), "code"));
            // In GetCountry's table, column 1 holds the country name.
            Assert.Equal("SA1 Land", Zip("GetCountry").Select("countrycode = 'SA1L'")[0][1]);
        }

        [Fact]
        public void RulesToDeliver()
        {
            Site.Sql("delete from rulestodeliver where code like 'SA1%'");
            Rule("SA1F", "Client", "01");
            // Saving SA1F again replaces Client with Family. SA1G (firm 02) is left out of firm
            // 01's rules.
            Assert.Equal("Rule saved.", Rule("SA1F", "Family", "01"));
            Rule("SA1G", "Client", "02");
            Assert.Equal(new[] { "SA1F:Family" }, Mine(Zip("GetRules", "Firmnumber", "01"), "code"));
        }

        [Fact]
        public void AuditReports()
        {
            // Seeds an audit row by operator SA1OP. It supplies the getOperator result and must
            // not count in the logged-in operator's reports.
            Site.Sql(@"delete from mailaudit where detail like '%SA1A%'; insert into mailaudit values (0, 'rulestodeliver', '01', 'SA1OP', now(), 'INSERT', 'SA1A')");
            // Each save below must add exactly one audit row mentioning SA1A to its report.
            Dom("SA1A", "UK", "01");
            Rule("SA1A", "Client", "01");
            Job("SA1A");
            // For d = -1 the range runs from 9 days ago to yesterday with no operator, so 0 rows
            // are expected. For d = 0 the range is today only, for the logged-in operator, so 1
            // row is expected.
            foreach (string op in new[] { "DomicileCountryLookUp", "RulesToDeliver", "UsUkJobSetting" })
                for (int d = -1; d <= 0; d++)
                    Assert.Equal(1 + d, Bytes("getAuditReport" + op, "stDate", DateTime.Today.AddDays(9 * d), "EndDate", DateTime.Today.AddDays(d),
                        "Operator", d < 0 ? "" : "fenra").Select("detail like '%SA1A%'").Length);
            // The operator column is also that table's last column, hence "SA1OP:SA1OP".
            Assert.Equal(new[] { "SA1OP:SA1OP" }, Mine(Bytes("getOperator"), "operator"));
        }

        [Fact]
        public void MailJobMaster()
        {
            Site.Sql("delete from mailjobmaster where jobname like 'SA1%'");
            Assert.Equal("Job saved.", Job("SA1J6"));
            Job("SA1J5", 2025);
            // Getjobs lists both the 2025 and the 2026 job. getJobMaster lists only SA1J6, paired
            // with the operator that saved it.
            Assert.Equal(new[] { "SA1J5:Report", "SA1J6:Report" }, Mine(Bytes("Getjobs"), "jobname"));
            Assert.Equal(new[] { "SA1J6:fenra" }, Mine(Bytes("getJobMaster"), "jobname"));
            // The same lookup runs before and after the delete, to show the job is gone.
            var args = new object[] { "JobName", "SA1J6", "JobType", "Report", "FirmName", "01" };
            Assert.Equal("SA1 s", Bytes("getJobMasterDetails", args).Rows[0]["subject"]);
            Assert.Equal("1 job(s) deleted.", V("deleteJob", "jobType", "Report", "JobName", "SA1J6"));
            Assert.Empty(Bytes("getJobMasterDetails", args).Rows);
            Assert.Equal("Fenra Securities", Bytes("GetFirmDetails").Select("firmnumber = '01'")[0][1]);
            var log = Bytes("GetMailLog", "emailLog", new EmailLog { ClientCode = "SA1C", Status = true }, "FinYear", "2026-2027").Rows[0];
            // Status true comes back as sendstatus Y.
            Assert.Equal("SA1C Y 2026-2027", string.Join(" ", log["clientcode"], log["sendstatus"], log["financialyear"]));
        }
    }
}
