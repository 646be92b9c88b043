/*
 * Tests ServiceAddon over SOAP: mailing statements, manual trade reports, bounce lookup and
 * resend, interface-run listings, and error replies. Sent mail is read back from files under
 * Run/mail, and bounces are placed as .eml files under Run/bounces. Each test gives its rows,
 * files and mail subjects an SA4 prefix or a fresh GUID, so leftovers from other runs do not
 * match.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class ServiceAddonStatementsTests
    {
        const string Svc = "Service/ServiceAddon.svc";
        /// <summary>
        /// Climbs out of Download, App_Data and src, so this points at .run under the repository
        /// root.
        /// </summary>
        static readonly string Run = Site.DownloadFile("../../../.run/");

        static XElement C(string op, params object[] args) => Site.Call(Svc, op, Site.Login(), args);

        /// <summary>
        /// Takes every mail file that contains s and keeps its first line, up to '\r'. The lines
        /// are sorted and joined by spaces, e.g. "X-Rcpt-To: F@t X-Rcpt-To: SA4C2@t,CC@t".
        /// </summary>
        static string To(string s) => string.Join(" ", Directory.GetFiles(Run + "mail").Select(File.ReadAllText).Where(m => m.Contains(s)).Select(m => m.Split('\r')[0]).OrderBy(m => m));

        /// <summary>
        /// Joins the first column of every row with spaces.
        /// </summary>
        static string Col(DataTable t) => string.Join(" ", t.Rows.Cast<DataRow>().Select(r => r[0]));

        [Fact]
        public void Statements()
        {
            // A unique subject keeps mail from earlier runs out of To.
            string s = "SA4 " + Guid.NewGuid();
            // The statement data is a serialized list of two clients that share family code F.
            File.WriteAllBytes(Site.DownloadFile("SA4.dat"), Serialization.Server.Serialize(new[] { "SA4C1", "SA4C2" }.Select(c => new MonthlyTransectionDetail
                { ClientCode = c, KeyClientId = c, FamilyCode = "F", ClientEmail = c + "@t", ClientCC = "CC@t", ClientBCC = "", FamEmail = "F@t" }).ToList()));
            // Generating for SA4C2 alone returns a new data path, which getStatement then mails
            // from.
            string path = C("generateStatement", "clientID", new[] { "SA4C2" }, "DataPath", Site.DownloadFile("SA4.dat")).Value("generateStatementResult");
            C("getStatement", "mailsubject", s, "Sender", "a@t", "DataPath", path, "Clients", new[] { "SA4C1", "SA4C2" });
            // Expected: one mail to the family address alone and one to SA4C2 with its CC. SA4C1
            // gets no mail of its own.
            Assert.Equal("X-Rcpt-To: F@t X-Rcpt-To: SA4C2@t,CC@t", To(s));
            File.Copy(path, Site.DownloadFile("../SA4.dat"), true);
            // A data file outside the download folder is refused with "Invalid file name".
            Assert.Contains("Invalid file name", Assert.ThrowsAny<Exception>(() => C("getStatement", "DataPath", Site.DownloadFile("../SA4.dat"), "Clients", new[] { "SA4C2" })).Message);
        }

        [Fact]
        public void ManualReports()
        {
            // SA4M has two trades on the report date; SA4N trades a day later and is expected to
            // be left out.
            Site.Sql(@"delete from trades where clientcode like 'SA4%'; insert into trades (firmnumber, financialyear, exchangecode, tradedate, clientcode, scripcode, quantity, rate)
 values ('01','Y','E','2026-11-17','SA4M','X',10,100), ('01','Y','E','2026-11-17','SA4M','Z',-5,200), ('01','Y','E','2026-11-18','SA4N','X',1,1)");
            object[] args = { "uid", "fenra", "pass", "Fenra#2026", "FinancialYear", "Y", "Date", new DateTime(2026, 11, 17), "Type", "ContractNote" };
            var client = C("getManualReportCLientData", args).Elements().Single().Elements().Single().Elements().ToList();
            // Takes fields 0, 4 and 5 without decimals. The expected 2000 equals 10 × 100 plus 5 ×
            // 200, so the sold quantity counts without its sign.
            Assert.Equal("SA4M 2 2000", string.Join(" ", new[] { 0, 4, 5 }.Select(i => client[i].Value.Split('.')[0])));
            string file = C("getManualReport", args).Elements().Single().Elements().Single().Value;
            // The report's data lines, after the header, hold the scrip codes X then Z in the
            // third column.
            Assert.Equal(new[] { "X", "Z" }, File.ReadAllLines(file).Skip(1).Select(l => l.Split(',')[2]));
        }

        [Fact]
        public void BounceMails()
        {
            // Substring(4, 8) skips "SA4 ", so to is the GUID's first eight characters plus "@t".
            string s = "SA4 " + Guid.NewGuid(), to = s.Substring(4, 8) + "@t";
            // Both rows share the address and subject but differ in firm, 01 and 99. Only the firm
            // 01 row should come back.
            Site.Sql("delete from emaillog where clientcode like 'SA4%'; insert into emaillog (firmnumber, sendstatus, clientcode, toaddress, subject, sender) values ('01','Y','SA4B',:to,:s,'a@t'), ('99','Y','SA4X',:to,:s,'a@t')", ":to", to, ":s", s);
            string id = Col(Site.Sql("select logid from emaillog where clientcode = 'SA4B'"));
            // The bounce file names the failed recipient in its header.
            File.WriteAllText(Run + "bounces/SA4" + to + ".eml", "X-Failed-Recipients: " + to + "\r\n\r\nx");
            // The result is base64 of a serialized List<BounceEmailData>; the entry for this
            // address is picked out.
            var bounce = ((List<BounceEmailData>)Serialization.Server.Deserialize(Convert.FromBase64String(C("getBounceMailData", "MailUserName", "bounce", "MailPassword", "Bounce#2026")
                .Value("getBounceMailDataResult")))).Single(b => b.EmailID == to);
            Assert.Equal(id + " SA4B", bounce.LogId + " " + bounce.ClientCode);
            Assert.Equal("1 of 1 mails resent", C("ResendEmail", "UserName", "fenra", "Password", "Fenra#2026", "lstTransection", new[] { id }).Value("ResendEmailResult"));
            // The resend is the only mail that carries this subject.
            Assert.Equal("X-Rcpt-To: " + to, To(s));
        }

        [Fact]
        public void PsglDetails()
        {
            // Firm 01 has two runs on consecutive months and firm 99 has one; only firm 01's runs
            // may appear.
            Site.Sql("delete from psglinterfacerun where filename like 'SA4%'; insert into psglinterfacerun (firmnumber, fromdate, todate, filename) values ('01','2026-6-1','2026-6-30','SA4a'), ('01','2026-7-1','2026-7-31','SA4b'), ('99','2026-6-1','2026-6-30','SA4c')");
            foreach (string check in new[] { "Y SA4a", "N SA4a SA4b" })
                Assert.EndsWith(check.Substring(2), Col(C("getPSGLInterface", "tcDateCheck", check[0], "tdTransactionDate", new DateTime(2026, 6, 15))
                    .Unzip<DataTable>("getPSGLInterfaceResult").DefaultView.ToTable(false, "filename")));
        }

        [Fact]
        public void ErrorPaths()
        {
            // A null user sends no AppUser header, and the service answers with a null reference
            // fault.
            Assert.Contains("Object reference", Assert.ThrowsAny<Exception>(() => Site.Call(Svc, "getPSGLInterface", null)).Message);
            // The missing data path is echoed in the error.
            Assert.Contains("SA4no", Assert.ThrowsAny<Exception>(() => C("getStatement", "DataPath", "SA4no")).Message);
            var r = C("getBounceMailData", "MailUserName", "bounce", "MailPassword", "x");
            // A wrong password yields the message "Authentication failed." and an empty or absent
            // result, joined here by a space.
            Assert.Equal("Authentication failed. ", r.Value("Message") + " " + r.Value("getBounceMailDataResult"));
        }
    }
}
