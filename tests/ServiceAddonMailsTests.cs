/*
 * Runs the ServiceAddon mail jobs against seeded rows and checks what they write to the email log.
 * Rows clears every table the tests touch by the SA2 prefix and reseeds it, so each test starts
 * from the same clients, settlements and trades. Call sends an operation with a fresh login, and
 * Log reads log rows back by subject as one string each. The first test runs the contract-note and
 * report jobs for one day and checks recipients and attachments. The second adds report groups,
 * then checks the per-group mail and the mailing of ETL files.
 */
using System;
using System.IO;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class ServiceAddonMailsTests
    {
        const string Svc = "Service/ServiceAddon.svc";
        /// <summary>
        /// The test day. It matches the 5 May trades seeded in Rows and falls inside SA2X
        /// settlement 2601 (4–6 May).
        /// </summary>
        static readonly DateTime Day = new DateTime(2026, 5, 5);

        static System.Xml.Linq.XElement Call(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a);

        static void Rows()
        {
            // Deletes by prefix so reruns stay repeatable. SA2C1's master address ends with a
            // semicolon and gets a second address from contractmail. Two trades fall on 5 May on
            // SA2X for both clients, while SA2C2's SA2Y trade is dated 4 May, off the test day.
            Site.Sql(@"delete from trades where clientcode like 'SA2%'; delete from clientmaster where clientcode like 'SA2%'; delete from contractmail where clientcode like 'SA2%';
 delete from settlementmaster where exchangecode like 'SA2%'; delete from ukusreportgroup where exchangegrpcode like 'SA2%'; delete from emaillog where subject like '%SA2%';
 insert into settlementmaster values ('01', 'SA2X', 'SA2B', 2601, '2026-05-04', '2026-05-06'), ('01', 'SA2X', 'SA2B', 2602, '2026-05-07', '2026-05-08');
 insert into clientmaster (firmnumber, clientcode, clientname, email, city) values ('01', 'SA2C1', 'One', 'sa2c1@x.test;', 'London'), ('01', 'SA2C2', 'Two', 'sa2c2@x.test', 'Leeds');
 insert into contractmail values ('01', 'SA2C1', 1, 'PDF', 1, 0, 0, 1, 1, 'sa2c1b@x.test'), ('01', 'SA2C2', 1, 'PDF', 0, 0, 0, 1, 0, null);
 insert into trades (firmnumber, financialyear, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate, contractno)
 select '01', '2026-2027', e, 'SA2B', s, d::date, c, 'SA2S', q, r, n from (values ('SA2X', 2601, '2026-05-05', 'SA2C1', 10, 5, 77), ('SA2X', 2601, '2026-05-05', 'SA2C2', 4, 5, 78),
 ('SA2Y', 9, '2026-05-04', 'SA2C2', 1, 1, 5)) v(e, s, d, c, q, r, n)");
        }

        static string[] Log(string subject)
        {
            // Sendstatus is appended with no separator, so a sent row for SA2C1 with no attachment
            // reads "to||SA2C1Y". Ordering by logid lets callers pick rows by position.
            return Site.Sql("select toaddress || '|' || attachmentpath || '|' || coalesce(clientcode, '') || sendstatus from emaillog where subject = :s order by logid", ":s", subject)
                .Select().Select(r => r[0].ToString()).ToArray();
        }

        [Fact]
        public void ContractAndReportMailsGoToClientsWithContracts()
        {
            Rows();
            // Both jobs get the same arguments except the subject, which takes the enum name ("SA2
            // ContractNote", "SA2 Report") so Log can tell their rows apart.
            foreach (JobType type in new[] { JobType.ContractNote, JobType.Report })
                Call("getClientCOntractDetail", "datastring", Site.DataString, "uid", "fenra", "pass", "Fenra#2026", "FirmNumber", "01", "currDate", Day,
                    "item", new MailClientParameter { FinancialYear = 2026, SenderAddress = "sa2@fenra.test", MailSubject = "SA2 " + type }, "jobType", type);
            // Exactly one contract-note row may mention SA2C1. For the report, the second logged
            // row is used.
            string note = Assert.Single(Log("SA2 ContractNote"), n => n.Contains("SA2C1")), report = Log("SA2 Report")[1];
            // The recipient list holds the master address without its trailing semicolon, then the
            // contract-mail address, each followed by a comma.
            Assert.StartsWith("sa2c1@x.test,sa2c1b@x.test,", note);
            // The attachment field is empty, followed by client SA2C1 and send status Y.
            Assert.EndsWith("||SA2C1Y", note);
            // The attachment field lists paths separated by semicolons, and one is a report
            // workbook named with a 32-hex-digit suffix.
            Assert.Matches("UKNSEReportDetails_[0-9a-f]{32}\\.xls;", report);
            // Takes the second semicolon-separated attachment path and turns backslashes into
            // slashes so File.ReadAllText can open it.
            string etl = report.Split('|')[1].Split(';')[1].Replace('\\', '/');
            Assert.Contains("<scripcode>SA2S</scripcode>", File.ReadAllText(etl));
        }

        [Fact]
        public void UsUkReportsMailedPerGroup()
        {
            Rows();
            // Group 'SA2 GRP' (with a space) covers exchange SA2X and SA2OTH covers SA2Y. Both use
            // job SA2ETL.
            Site.Sql("insert into ukusreportgroup values ('01', 'SA2 GRP', 'SA2X', 'sa2grp@x.test', 'SA2ETL'), ('01', 'SA2OTH', 'SA2Y', 'sa2oth@x.test', 'SA2ETL')");
            var item = new MailClientParameter { SenderAddress = "sa2@fenra.test", MailSubject = "SA2 petra" };
            Assert.Equal("Success", Call("GetPetra", "item", item, "rptDate", Day).Value("GetPetraResult"));
            string petra = Assert.Single(Log("SA2 petra"));
            // Only one row is logged, addressed to the SA2X group and marked sent.
            Assert.Matches(@"^sa2grp@x\.test\|.*Y$", petra);
            // Attachment names drop the group name's space and add the client city (London for
            // SA2C1, Leeds for SA2C2).
            Assert.Contains("SA2GRPLondon_", petra);
            Assert.Contains("SA2GRPLeeds_", petra);
            string folder = Site.DownloadFile("SA2etl");
            // Runs twice with the same arguments. The check below reads the second matching log
            // row, so each run must log its own row.
            Call("getETL", "JobType", "SA2ETL", "rptDate", Day, "ManualPath", folder);
            Call("getETL", "JobType", "SA2ETL", "rptDate", Day, "ManualPath", folder);
            // The file name turns the group's space into an underscore and adds the date as
            // yyyyMMdd, while the subject keeps the space and writes the date as dd/MM/yyyy. The
            // client code is empty, so the status follows the path as "|Y".
            Assert.Equal("sa2grp@x.test|" + Path.Combine(folder, "SA2_GRP_20260505.xls") + "|Y", Log("US-UK report SA2 GRP 05/05/2026")[1]);
            Assert.Empty(Log("US-UK report SA2OTH 05/05/2026"));
        }
    }
}
