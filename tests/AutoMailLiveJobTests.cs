/*
 * Drives the auto-mail and live job pages over HTTP and checks what they leave in the database and
 * the mail folder. The mail test seeds firm AM6 with a family, two clients, trades, ledger
 * entries, report groups and five mail jobs. It runs each job through ExecuteAutoMail.aspx and
 * counts the mails by recipient and content. The live tests send direct limits and a scheduled
 * check to Live.aspx and read back the rows it writes.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class AutoMailLiveJobTests
    {
        static readonly string Tok = Uri.EscapeDataString(Site.Token());

        /// <summary>
        /// Flattens every cell of every row into one space-separated string, so a null cell shows
        /// as empty text.
        /// </summary>
        static string Row(string sql) => string.Join(" ", Site.Sql(sql).Select().SelectMany(r => r.ItemArray));

        [Fact]
        public void MailJobsMailWhatTheirRowsSay()
        {
            string dir = Site.DownloadFile("../../../.run/mail");
            // Earlier mails to am6.test addresses are deleted, so the counts below see only this
            // run's output.
            foreach (string f in Directory.GetFiles(dir).Where(f => File.ReadAllText(f).Contains("@am6.test")))
                File.Delete(f);
            foreach (string t in new[] { "mailjobmaster", "clientmaster", "familymaster", "contractmail", "trades", "ledger", "ukusreportgroup" })
                Site.Sql("delete from " + t + " where firmnumber = 'AM6'");
            Site.Sql(@"insert into familymaster (firmnumber, familycode, email) values ('AM6', 'AM6F', 'am6f@am6.test');
 insert into clientmaster (firmnumber, clientcode, clientname, familycode, email) values ('AM6', 'AM6C1', 'One', 'AM6F', 'am6c1@am6.test'), ('AM6', 'AM6C2', 'Two', 'AM6F', 'am6c2@am6.test');
 insert into contractmail (firmnumber, clientcode, mailsubject) values ('AM6', 'AM6C1', 'AM6 note');
 insert into trades (firmnumber, financialyear, exchangecode, settlementno, tradedate, clientcode, scripcode, quantity, rate, contractno)
 values ('AM6', '2026-2027', 'AM6X', 1, current_date, 'AM6C1', 'AM6S', 10, 5, 1), ('AM6', '2026-2027', 'AM6X', 1, current_date - 1, 'AM6C2', 'AM6S', 3, 5, 2);
 insert into ledger (firmnumber, financialyear, voucherdate, clientcode, amount) values ('AM6', '2026-2027', current_date, 'AM6C2', 9), ('AM6', '2026-2027', current_date - 70, 'AM6C1', 9);
 insert into ukusreportgroup values ('AM6', 'AM6CR', 'AM6X', 'am6cr@am6.test', 'CompliancReport'), ('AM6', 'AM6OS', 'AM6X', 'am6os@am6.test', 'OrderSummary');
 insert into mailjobmaster (firmnumber, financialyear, jobname, jobtype, sender, subject, issingle, transreportperiod) select 'AM6', 2026, n, t, 'am6@am6.test', 'AM6 ' || t, n = 'AM6J', 'Monthly'
 from (values ('AM6J', 'TradeTransactionSummary'), ('AM6JF', 'TradeTransactionSummary'), ('AM6J', 'CompliancReport'), ('AM6J', 'OrderSummary'), ('AM6J', 'TransectionReport')) v(n, t)");
            // Each jobName value is jobname&connection=jobtype, so every request also passes that
            // job's type as the connection parameter.
            foreach (var r in Site.Sql("select jobname || '&connection=' || jobtype from mailjobmaster where firmnumber = 'AM6'").Select())
                Assert.Contains("Job completed successfully", Site.Get("AutoJob/ExecuteAutoMail.aspx?Key=" + Tok + "&jobdate=2026&item=AM6&jobFor=1&jobName=" + r[0]));
            var mails = Directory.GetFiles(dir).Select(File.ReadAllText).Where(m => m.Contains("@am6.test")).ToList();
            Func<string, int> n = s => mails.Count(m => m.Contains(s));
            // Expected counts, in order: client one, the family, client two, the compliance group,
            // the order-summary group, the contract subject, the attachment note, and the period
            // text. That last is the day after the same date one month back, formatted
            // dd-MMM-yyyy.
            Assert.Equal(new[] { 2, 3, 1, 1, 1, 4, 2, 2 }, new[] { n("am6c1@"), n("am6f@"), n("am6c2@"), n("am6cr@"), n("am6os@"), n("AM6 note"), n("1 row(s) attached."),
                n("from " + DateTime.Today.AddMonths(-1).AddDays(1).ToString("dd-MMM-yyyy")) });
        }

        [Fact]
        public void DirectLimitsGoToTheirFirmsClients()
        {
            // Each client is seeded under the firm named in its request line below.
            Site.Sql("delete from clientmaster where clientcode like 'AM6%'; insert into clientmaster (firmnumber, clientcode, clientname) values ('INDSW', 'AM6A', 'a'), ('IAXIT', 'AM6B', 'b'), ('ITBSD', 'AM6C', 'c')");
            foreach (string q in new[] { "AM6A|1500.5|INDSW|SX", "AM6B|2500|IAXIT|Q", "AM6C|99|ITBSD|X" })
                Site.Get("AutoJob/Live.aspx?DirectRequest=" + Uri.EscapeDataString(q));
            // Only the first two limits are stored, with two decimals. AM6C's limit stays null,
            // which leaves the trailing empty cell.
            Assert.Equal("1500.50 2500.00 ", Row("select directlimit from clientmaster where clientcode like 'AM6%' order by clientcode"));
        }

        [Fact]
        public void LiveScheduleStoresItsNamesAndCompletes()
        {
            Site.Sql("delete from iequate_schedulertrans where jobname like 'AM6%'; delete from liverun");
            // CheckParam is type~jobname~jobfor, and the token goes in ID.
            Assert.Equal("200 Job AM6MOD recorded Completed", Site.Get("AutoJob/Live.aspx?CheckParam=MUTUAL_ACTIVATION~AM6MOD~4&ID=" + Tok));
            Assert.Equal("FROMDATE|TODATE|EXCHANGE 01 p2 p3 127.0.0.1", Row("select parameters, firmnumber, param2, param3, mailserver from liverun"));
            Assert.Equal("4 LIVE Completed TRUE", Row("select jobfor, exchange, status, remarks from iequate_schedulertrans where jobname = 'AM6MOD'"));
            // Without an ID the page still answers 200, but with an authentication message.
            Assert.Equal("200 Authentication not provided", Site.Get("AutoJob/Live.aspx?CheckParam=UNREG_ALERT~AM6E"));
            // With no query at all, the reply is a 200 carrying an exception message.
            Assert.StartsWith("200 Object reference", Site.Get("AutoJob/Live.aspx"));
        }
    }
}
