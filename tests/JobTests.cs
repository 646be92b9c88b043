/*
 * Exercises job scheduling, automatic receipt posting with its export, and the liquidation mail
 * through the second service. The tests check reply strings, ledger and scheduler rows, and files
 * written to disk. The posting test seeds through the service itself and then exports what it
 * posted, so those two calls must run in that order. Each test first deletes its own prefix, and
 * the mail test also removes every client with an email, so only its two seeded clients can be
 * mailed.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Service1: scheduled jobs, cash/bank vouchers, the Dalvezo interface and the liquidation mail.</summary>
    public class JobTests
    {
        const string Svc = "Service1.svc";

        [Fact]
        public void SetJobSchedulesAndReschedules()
        {
            Site.Sql("delete from jobscheduler where jobname like 'T-%'");
            // Hour and minute go as strings, and the reply shows them as 6:30 with no padding of
            // the hour.
            var first = Site.Call(Svc, "LD_SetJob", Site.Login(), "tcJobName", "T-Margin", "tcJobUrl", "AutoJob/VarMargin.aspx", "tcStartDate", "2026-12-14",
                "tcHour", "6", "tcMinuts", "30", "tcUserid", "fenra", "tcUserpass", "x", "tcDatastring", Site.DataString, "Freq", "Daily");
            Assert.Equal("Job T-Margin scheduled for 2026-12-14 6:30", first.Value("LD_SetJobResult"));

            string[] names = { "T-Margin", "T-Span" };
            // The collection form takes parallel arrays, one entry per job; T-Margin already
            // exists from the call above, so its result must report a reschedule.
            var many = Site.Call(Svc, "LD_SetJob_Coll", Site.Login(), "tcJobName", names, "tcJobUrl", new[] { "a.aspx", "b.aspx" }, "tcStartDate", new[] { "2026-12-15", "2026-12-15" },
                "tcHour", new[] { "7", "8" }, "tcMinuts", new[] { "0", "15" }, "tcUserid", new[] { "fenra", "fenra" }, "tcUserpass", new[] { "x", "x" },
                "tcDatastring", new[] { "d", "d" }, "Freq", new[] { "Daily", "Weekly" });
            Assert.Contains("rescheduled", many.Element("LD_SetJob_CollResult").Elements().First().Value);
            DataTable jobs = Site.Sql("select jobname, joburl, jobhour from jobscheduler where jobname like 'T-%' order by jobname");
            // Rows are ordered by name, so T-Margin comes first and must now carry a.aspx and hour
            // 7 from the second call; jobhour is compared as an int.
            Assert.Equal(new object[] { "a.aspx", 7, "b.aspx", 8 }, new[] { jobs.Rows[0]["joburl"], jobs.Rows[0]["jobhour"], jobs.Rows[1]["joburl"], jobs.Rows[1]["jobhour"] });
        }

        [Fact]
        public void AutoCashBankPostsReceiptsAndDalvezoExportsThem()
        {
            Site.Sql("delete from ledger where clientcode like 'CB%'");
            // p_Str holds one receipt per line as client, amount and narration separated by pipes;
            // p_ComionStr supplies the date and bank shared by all lines.
            var response = Site.Call(Svc, "AutoCashBank", Site.Login(), "p_ComionStr", "2026-04-10|BANK1", "p_LoginDet", "fenra", "p_Str", "CB1|1000|NEFT in\nCB2|250.25|cheque",
                "tcFirmnumber", "01", "tcFinancialyear", "2026-2027", "p_msg", "");
            Assert.Equal("2 voucher(s) posted", response.Value("AutoCashBankResult"));
            // A receipt is stored as a negative ledger amount, so 250.25 comes back as -250.25.
            Assert.Equal(-250.25m, Site.Sql("select amount from ledger where clientcode = 'CB2'").Rows[0]["amount"]);

            // Exports firm 01's postings for the single day just posted.
            var export = Site.Call(Svc, "LD_DalvezoInterface", Site.Login(), "p_Str", "01|2026-04-10|2026-04-10", "P_Msg", "");
            string[] lines = File.ReadAllLines(Site.DownloadFile(export.Value("LD_DalvezoInterfaceResult")));
            // The CB1 amount is exported as negative 1000, and the date is written day first with
            // slashes.
            Assert.Contains(lines, line => line.Contains("|CB1|-1000") && line.Contains("10/04/2026"));
            // The count in P_Msg is one less than the file's line count, so one line is not a
            // posting.
            Assert.Equal((lines.Length - 1) + " posting(s) exported", export.Value("P_Msg"));
        }

        [Fact]
        public void LiquidationLettersGoToDebtorsWithMail()
        {
            // The mail folder is found relative to the download folder.
            string mail = Path.Combine(Site.DownloadFile(""), "../../../.run/mail");
            Site.Sql("delete from ledger where clientcode like 'LQ%'; delete from clientmaster where clientcode like 'LQ%' or email is not null");
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname, email) values ('01', 'LQ1', 'Asha Rao', 'asha@example.test'), ('01', 'LQ2', 'Paid Up', 'paid@example.test')");
            // LQ1 nets 5000 - 1200 = 3800 debit and should get a letter; LQ2 nets -10, a credit,
            // and should not.
            Site.Sql("insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-04-01', 'LQ1', 5000), ('01', '2026-04-02', 'LQ1', -1200), ('01', '2026-04-01', 'LQ2', -10)");
            // Counting the files first lets the test require exactly one new mail, whatever
            // earlier runs left behind.
            var before = Directory.Exists(mail) ? Directory.GetFiles(mail).Length : 0;
            var response = Site.Call(Svc, "SendLiquidationLetterMail", Site.Login(), "reportTypeName", "Liquidation Letter", "pResult", "");
            Assert.Equal("1", response.Value("pResult"));
            // Takes the last file in name order as the new mail.
            string sent = File.ReadAllText(Directory.GetFiles(mail).OrderBy(f => f).Last());
            Assert.Equal(before + 1, Directory.GetFiles(mail).Length);
            Assert.Contains("asha@example.test", sent);
            Assert.Contains("3800.00", sent);
        }
    }
}
