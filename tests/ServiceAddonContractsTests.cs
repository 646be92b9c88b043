/*
 * Tests the contract operations of ServiceAddon.svc against a family of two clients set up by
 * Seed. One client receives contract mail and the other has opted out, and both have trades on the
 * report day plus one trade a day later. Results are read through Of without regard to namespaces,
 * and each test uses its own report day. The mail test also gives its rows a fresh subject so that
 * only its own mail files are matched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class ServiceAddonContractsTests
    {
        const string Svc = "Service/ServiceAddon.svc";

        /// <summary>
        /// Clears every SA3 row, then seeds in one batch bound to :s and :d; each trade falls on d
        /// plus its offset o, so 93009 lands on the next day.
        /// </summary>
        static void Seed(DateTime d, string subject = "SA3")
        {
            foreach (string t in new[] { "trades", "clientmaster", "contractmail", "emaillog" })
                Site.Sql("delete from " + t + " where clientcode like 'SA3%'");
            Site.Sql(@"delete from familymaster where familycode like 'SA3%'; delete from fiiconfformat where owncode like 'SA3%'; delete from domicilecountry where code like 'SA3%';
 insert into familymaster (firmnumber, familycode) values ('01', 'SA3F'); insert into domicilecountry values ('01', '2026-2027', true, 'SA3F', 'US');
 insert into clientmaster (firmnumber, clientcode, clientname, familycode, email, ccemail, isinstitution) select '01', c, c, 'SA3F', lower(c) || '@x.test', 'sa3cc@x.test', true from unnest(array['SA3C1', 'SA3C2']) c;
 insert into contractmail (firmnumber, clientcode, optout, mailsubject, clientukus) values ('01', 'SA3C1', false, :s, 1), ('01', 'SA3C2', true, :s, 0);
 insert into fiiconfformat (firmnumber, owncode, segment, formatno, filename, content, emailid, emailsubject) values
 ('01', 'SA3C1', 'CM', 1, 'SA3_{ClientCode}.txt', 'For {ClientName}', 'sa3fii@x.test', :s), ('01', 'SA3F', 'CM', 2, 'x', '', '', '');
 insert into trades (firmnumber, financialyear, exchangecode, segment, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate, contractno)
 select '01', '2026-2027', 'NSE', 'CM', 'N', 1, :d::date + o, c, 'X', q, 5, n from (values (0, 'SA3C1', 10, 93001), (0, 'SA3C1', -4, 93002), (0, 'SA3C2', 3, 93003), (1, 'SA3C1', 1, 93009)) v(o, c, q, n)",
                ":s", subject, ":d", d);
        }

        /// <summary>
        /// Client details for the day, not grouped by family; its DatPath value is passed on as
        /// Path to the report calls.
        /// </summary>
        static XElement Detail(DateTime d) => Site.Call(Svc, "getClientDetail", Site.Login(), "rptDate", d, "FinancialYear", 2026, "FamilyWise", false);

        /// <summary>
        /// Collects the text of every descendant with local name m, ignoring namespaces, in
        /// document order.
        /// </summary>
        static List<string> Of(XElement r, string m) => r.Descendants().Where(e => e.Name.LocalName == m).Select(e => e.Value).ToList();

        [Fact]
        public void ClientFilesByOptOut()
        {
            var d = new DateTime(2026, 6, 1);
            Seed(d);
            var r = Detail(d);
            Assert.Equal(new[] { "SA3C1", "SA3C2" }, Of(r, "CLientCode").Where(c => c.StartsWith("SA3")));
            var files = Of(Site.Call(Svc, "generateReport", Site.Login(), "clientID", new[] { "SA3C1", "SA3C2" }, "Path", r.Value("DatPath"),
                "FamilyWise", false, "OptOutlag", false), "string");
            var chosen = (List<Contract>)Serialization.Server.Deserialize(File.ReadAllBytes(files[0]));
            // Each entry joins contract number and whole amount: 93001 gives 10 × 5 = 50 and 93002
            // gives 4 × 5 = 20, so C2's contract and the next day's contract are absent.
            Assert.Equal(new[] { "9300150", "9300220" }, chosen.Select(c => c.ContractNumber + (int)c.ContractAmount));
            // The second file is expected to be byte-identical to the first.
            Assert.Equal(File.ReadAllBytes(files[0]), File.ReadAllBytes(files[1]));
        }

        [Fact]
        public void FiiDataByFormatAndStatus()
        {
            var d = new DateTime(2026, 6, 2);
            Seed(d);
            Site.Sql("insert into emaillog (firmnumber, sendstatus, clientcode, segment, booktypecode, exchangecode, tradedate) select '01', 'Y', 'SA3C1', 'CM', 'N', 'NSE', :d", ":d", d);
            var r = Site.Call(Svc, "getManualSendingData", Site.Login(), "rptDate", d, "FinancialYear", 2026, "IsFii", true, "segment", "CM");
            var rows = Of(r, "CLientCode").Zip(Of(r, "ContractNo"), (c, n) => c + n).Zip(Of(r, "FormatNo"), (c, f) => c + f).Where(c => c.StartsWith("SA3"));
            // Client, contract and format are zipped by position; each of C1's two contracts is
            // expected once with format 1 and once with All, with no C2 row.
            Assert.Equal(new[] { "SA3C1930011", "SA3C1930021", "SA3C193001All", "SA3C193002All" }, rows);
        }

        [Fact]
        public void PermittedClientMailedAndMarked()
        {
            var d = new DateTime(2026, 6, 3);
            // A unique subject lets the test pick out only its own mail files.
            string s = "SA3 " + Guid.NewGuid();
            Seed(d, s);
            Site.Call(Svc, "SendClientWise", Site.Login(), "ContractNos", new[] { "93001", "93003" }, "Path", Detail(d).Value("DatPath"), "FamilyWise", false, "OptOutlag", false,
                "rptDate", d, "mContractsPermits", new ContractsPermits { PdfContract = true, VerticalContract = true, FiiConfirmation = true }, "Sender", "sa3@x.test",
                "lstFiiFormats", new List<FiiFormats> { new FiiFormats { ClientCode = "SA3C1", Formats = "1" } });
            var mails = Directory.GetFiles(Site.DownloadFile("../../../.run/mail")).Select(File.ReadAllText).Where(m => m.Contains(s));
            Assert.Contains(mails, m => m.Contains("sa3c1@x.test") && m.Contains("sa3cc@x.test"));
            // The file name template is filled in with the client code.
            Assert.Contains(mails, m => m.Contains("sa3fii@x.test") && m.Contains("SA3_SA3C1.txt"));
            // C2, seeded as opted out, must get no mail.
            Assert.DoesNotContain(mails, m => m.Contains("sa3c2@x.test"));
            // The file's last line shows the buy of 10 at rate 5 for contract 93001, amount 50.
            Assert.EndsWith("NSE,93001,B,10.0000,50.00000000", File.ReadAllText(Site.DownloadFile("SA3_SA3C1.txt")).Trim());
            // Both contracts passed in, C1's 93001 and C2's 93003, are expected to be marked as
            // sent.
            Assert.Equal(new[] { "93001", "93003" }, Site.Sql("select contractno from trades where clientcode like 'SA3%' and contractsent order by 1").Select().Select(x => x[0] + ""));
        }
    }
}
