/*
 * Covers trade-side services: client scrip margins, scheduler jobs and span files, client
 * snapshots, an FT session reply, institutional and financial summaries, and error mail. xUnit
 * runs the constructor before each test. It removes TW7-prefixed client rows from four tables plus
 * TW7 jobs and span files, then inserts two clients under branch TW7B, of which only TW7C1 is
 * institutional and has terminal TW7T1. T and L append trade and ledger rows from literal SQL
 * value lists. V reads a result string, and Rows formats chosen columns for exact comparison.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Tests
{
    public class TradeSchedulerTests
    {
        /// <summary>
        /// Service paths are relative to the site. The error mail test also sends one Mail call to
        /// an absolute address.
        /// </summary>
        const string Trade = "Services/iTradeService.svc";
        const string Rakshak = "Services/RakshakService.svc";
        const string Test = "Services/ServiceTest.svc";
        const string Ft = "Services/FTApiCall.svc";
        const string Mail = "Services/ErrorMailService.svc";

        static string V(string svc, string op, params object[] args)
        {
            return Site.Call(svc, op, Site.Login(), args).Value(op + "Result");
        }

        static string Rows(string svc, string op, params object[] args)
        {
            // The last argument is not sent; it is a comma-separated column list. Each row becomes
            // those columns joined by |, formatted with {0:0.##} so 12.5000 prints as 12.5 and
            // 5.0000 as 5. Rows are joined by ;.
            return string.Join(";", Site.Call(svc, op, Site.Login(), args.Take(args.Length - 1).ToArray()).Unzip<DataTable>(op + "Result").Rows.Cast<DataRow>()
                .Select(r => string.Join("|", ((string)args.Last()).Split(',').Select(c => string.Format("{0:0.##}", r[c])))));
        }

        static void T(string rows)
        {
            // The rows text continues after values ( and must close its own parentheses. Each
            // tuple gives date, client, scrip, quantity and rate, and the select prepends firm 01,
            // book N, settlement 5, mark 1 and exchange TW7E. Callers write date before the first
            // value so the values list has a date type.
            Site.Sql("insert into trades (firmnumber, booktypecode, settlementno, instmark, exchangecode, tradedate, clientcode, scripcode, quantity, rate) select '01', 'N', 5, 1, 'TW7E', * from (values (" + rows + ") v");
        }

        static void L(string rows)
        {
            // Each ledger tuple gives voucher date, client and amount, with firm 01 prepended.
            Site.Sql("insert into ledger (firmnumber, voucherdate, clientcode, amount) select '01', * from (values (" + rows + ") v");
        }

        public TradeSchedulerTests()
        {
            foreach (string table in new[] { "clientscripaddmargin", "clientmaster", "trades", "ledger" })
                Site.Sql("delete from " + table + " where clientcode like 'TW7%'");
            // TW7C2 has no terminal and is not an institution.
            Site.Sql(@"delete from equatejob where filename like 'TW7%'; delete from equatespanfile where exchangecode = 'TW7X';
 insert into clientmaster (firmnumber, clientcode, clientname, branchcode, terminalcode, isinstitution) values ('01', 'TW7C1', 'TW7 one', 'TW7B', 'TW7T1', true), ('01', 'TW7C2', 'TW7 two', 'TW7B', null, false)");
        }

        [Fact]
        public void MarginFromFileIsListed()
        {
            // Each line holds client, scrip and margin. The last line names TW7X, which is not a
            // seeded client.
            Site.Upload("tw7m.txt", "TW7C1|S1|12.5", "TW7C1|S2|5", "TW7C2|S1|3", "TW7X|S1|9");
            // Only the three lines for seeded clients are saved, hence 3 of 4.
            Assert.Equal("3 of 4 client scrip margin(s) saved", V(Trade, "getclScAddiMarginSave", "lcFileUploadName", "tw7m.txt"));
            Assert.Equal("S1|12.5;S2|5", Rows(Trade, "GetClScriptAddMarginGrid", "ClientCode", "TW7C1", "scripcode,addmargin"));
            // A search by TW7C2's name finds its single margin of 3.
            Assert.Equal("TW7C2|3", Rows(Trade, "GetClientScriptMarginSearch", "tcSubString", "TW7 two", "clientcode,addmargin"));
            // TW7T1 is the terminal seeded for TW7C1, and the lookup reports true.
            Assert.Equal("true", V(Trade, "getclientTermCode", "tcTermcode", "TW7T1"));
        }

        [Fact]
        public void SchedulerKeepsJobsAndSpanFiles()
        {
            // Adds three jobs: TW7c under id 78 and the other two under 77.
            foreach (string job in new[] { "TW7a", "TW7b", "TW7c" })
                V(Trade, "InsertJobDetails", "fileName", job, "naspuniqueid", job == "TW7c" ? 78 : 77);
            // Repeating TW7b with isDelete true removes it, leaving one job for 77.
            V(Trade, "InsertJobDetails", "fileName", "TW7b", "isDelete", true, "naspuniqueid", 77);
            Assert.Equal("77|TW7a", Rows(Trade, "getjobs", "jobFor", 77, "jobfor,filename"));
            // Paths are stored by file name only, so /x/a.spn becomes a.spn, as the SQL count of 2
            // confirms.
            Assert.Equal("Success", V(Trade, "InsertEquateSpanfiledetails", "fileName", new[] { "/x/a.spn", "b.spn" }, "ExchangeCode", "TW7X"));
            Assert.Equal(2, Site.Sql("select 1 from equatespanfile where exchangecode = 'TW7X' and filename in ('a.spn', 'b.spn')").Rows.Count);
        }

        [Fact]
        public void SnapshotOfTheDate()
        {
            // TW7C1 buys 10, sells 4 the next day, and buys 100 a day after that.
            T("date '2026-11-01', 'TW7C1', 'S1', 10, 1), ('2026-11-02', 'TW7C1', 'S1', -4, 1), ('2026-11-03', 'TW7C1', 'S1', 100, 1)");
            // The ledger holds 1000 dated before the snapshot date and 50 dated after it.
            L("date '2026-10-01', 'TW7C1', 1000), ('2026-12-01', 'TW7C1', 50)");
            // As of the second trade day, bought is 0 and sold is 4 while net is 6. Bought and
            // sold cover only that day, but net includes the earlier buy of 10. The later buy of
            // 100 and the ledger 50 are excluded, leaving a balance of 1000.
            Assert.Equal("S1|0|4|6|1000", Rows(Rakshak, "getClientSnapShot", "vTransactionDate", new DateTime(2026, 11, 2), "vClientCode", "TW7C1", "vBranchCode", "TW7B", "scripcode,bought,sold,netqty,ledgerbalance"));
        }

        [Fact]
        public void FtApiLoginReplies()
        {
            // Called without a login, using the full action name and the namespaced result
            // element. The reply must begin with 1, the literal <MEMBER_ID> field and today's date
            // as dd/MM/yyyy.
            Assert.StartsWith("1|<MEMBER_ID>|" + DateTime.Now.ToString("dd/MM/yyyy"), Site.Call(Ft, "http://tempuri.org/IFTApiCall/CallFtApiSession", null).Value("{http://tempuri.org/}CallFtApiSessionResult"));
        }

        [Fact]
        public void InstitutionalSummary()
        {
            // Two trades on the first day, 10 at 100 and 30 at 120, and one trade on the next day.
            T("date '2026-12-01', 'TW7C1', 'S', 10, 100), ('2026-12-01', 'TW7C1', 'S', 30, 120), ('2026-12-02', 'TW7C1', 'S', 5, 1)");
            // Only the first day counts: quantity is 40 and the weighted rate is (10×100 + 30×120)
            // / 40 = 4600 / 40 = 115.
            Assert.Equal("TW7C1|40|115", Rows(Test, "GetInstitutionalsummary", "tcExchangecode", "TW7E", "tnSettlement", 5, "tdTransactiondate", new DateTime(2026, 12, 1), "tnEntirecontract", 1, "tcBooktypecode", "N", "clientcode,quantity,avgrate"));
        }

        [Fact]
        public void FinancialSummary()
        {
            // TW7C1's entries within the range net 1000 − 250 = 750, and its third entry falls
            // after the end date. TW7C2 has −400.
            L("date '2026-04-05', 'TW7C1', 1000), ('2026-04-20', 'TW7C1', -250), ('2026-05-03', 'TW7C1', 9), ('2026-04-10', 'TW7C2', -400)");
            // A positive net shows as debit and a negative net as credit, so TW7C1 has 750 debit
            // and TW7C2 has 400 credit.
            Assert.Equal("TW7C1|750|0;TW7C2|0|400", Rows(Test, "getFinancialsummary", "tdStartdate", new DateTime(2026, 4, 1), "tdEnddate", new DateTime(2026, 4, 30), "tcMainstring", "TW7C", "accountcode,debit,credit"));
        }

        [Fact]
        public void ErrorLogIsMailed()
        {
            Assert.Equal("UPMA", V(Mail, "Test"));
            var zip = new MemoryStream();
            // Builds an in-memory zip with two entries, each containing its own name.
            // MemoryStream.ToArray still works after disposing the zip stream has closed it.
            using (var z = new ZipOutputStream(zip))
                foreach (string entry in new[] { "TW7 log", "TW7 body" })
                {
                    z.PutNextEntry(new ZipEntry(entry));
                    z.Write(Encoding.UTF8.GetBytes(entry), 0, entry.Length);
                }
            // Ticks make the file name unique, so this run's mail can be picked out from earlier
            // ones.
            string name = "TW7err" + DateTime.Now.Ticks;
            Site.Call(Mail, "SendErrorMail", Site.Login(), "vFilename", name, "vContent", zip.ToArray());
            // The same operation at an absolute address, with name plus x, must return an empty
            // result.
            Assert.Empty(V("http://127.0.0.1:8081/" + Mail, "SendErrorMail", "vFilename", name + "x", "vContent", zip.ToArray()));
            // Gives the mail two seconds to be written before the folder is read.
            Thread.Sleep(2000);
            // Exactly one mail file may mention this run's file name.
            string sent = Directory.GetFiles(Site.DownloadFile("../../../.run/mail")).Select(File.ReadAllText).Single(m => m.Contains("filename=" + name));
            // The mail must carry the attachment in encoded form and must name the configured
            // recipient.
            Assert.Contains("VFc3IGxvZw==", sent);
            Assert.Contains("ops@fenra.test", sent);
        }
    }
}
