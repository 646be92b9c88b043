/*
 * Drives the scheduled-job pages with plain GETs that carry a login token in the header query
 * value. Each test then checks the written file, the job's log row and the captured mail. Rows
 * clears OP2 trades, clients and job log rows, then seeds one client plus the given trades.
 * Remarks reads a job's newest log entry as status and remarks joined by a space.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class OnOffPasmJobTests
    {
        static string Tok => Uri.EscapeDataString(Site.Token());

        static void Rows(string insert)
        {
            Site.Sql("delete from trades where clientcode like 'OP2%'");
            Site.Sql("delete from clientmaster where clientcode like 'OP2%'");
            Site.Sql("delete from iequate_schedulertrans where jobname like 'OP2%'");
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname, pan) values ('01', 'OP2C', 'OP2 Client', 'OP2PAN')");
            Site.Sql("insert into trades (firmnumber, exchangecode, tradedate, clientcode, branchcode, scripcode, quantity, rate, brokerage, online) values " + insert);
        }

        /// <summary>
        /// Newest by startdate; Rows[0] throws when the job has no log row.
        /// </summary>
        static string Remarks(string job) => (string)Site.Sql("select status || ' ' || remarks from iequate_schedulertrans where jobname = :j order by startdate desc", ":j", job).Rows[0][0];

        [Fact]
        public void OnlineOfflineBrokerage()
        {
            // The trades are online brokerage 7 yesterday, offline 5 today, and online 100 three
            // days back. The expected line sums only 7 and 5 into 12 with one trade each, so the
            // older trade is expected to fall outside the job's window.
            Rows("('01','NSE',current_date-1,'OP2C','OP2B','OP2S',1,10,7,true), ('01','NSE',current_date,'OP2C','OP2B','OP2S',1,10,5,false), ('01','NSE',current_date-3,'OP2C','OP2B','OP2S',1,10,100,true)");
            // Deleting the old file keeps a stale file from passing the check.
            File.Delete(Site.DownloadFile("OP2ONOFF.csv"));
            Assert.Equal("200 Job OP2ONOFF recorded Success", Site.Get("ExecuteONOFFJob.aspx?p1=01|01/01/2026|01/01/2026|OP2B||01|2026-2027|2|2|OP2ONOFF.csv|OP2ONOFF|op2onoff@fenra.test|91&header=" + Tok).Trim());
            Assert.StartsWith("01,OP2C,OP2 Client,OP2B,7.0000,5.0000,12.0000,1,1", File.ReadAllLines(Site.DownloadFile("OP2ONOFF.csv"))[1]);
            // The window runs from two days back through today, and each date is led by three
            // spaces, as in the remarks.
            string dates = "   " + DateTime.Today.AddDays(-2).ToString("dd/MM/yyyy") + "   " + DateTime.Today.ToString("dd/MM/yyyy");
            Assert.Equal("Success " + dates + "Email status: success", Remarks("OP2ONOFF"));
            // Some mail file under .run/mail must carry both the recipient and the dates.
            Assert.Contains(Directory.GetFiles(Site.DownloadFile("../../../.run/mail")).Select(File.ReadAllText), m => m.Contains("op2onoff@fenra.test") && m.Contains(dates));
        }

        [Fact]
        public void PasmFile()
        {
            // Only today's trade is expected: 10 × 100 = 1000. Tomorrow's 5 shares must not
            // appear.
            Rows("('01','NSE',current_date,'OP2C','OP2B','OP2S',10,100,0,false), ('01','NSE',current_date+1,'OP2C','OP2B','OP2S',5,100,0,false)");
            // The file name carries today's date as yyyyMMdd.
            string file = "PASM_01_" + DateTime.Today.ToString("yyyyMMdd") + ".txt", job = "OP2 PASM Non Custodial Settlement";
            Assert.Equal("200 Job " + job + " recorded Success", Site.Get("ExecutePASMfile.aspx?p1=x|x|x|" + job + "|x|92|op2pasm@fenra.test&header=" + Tok).Trim());
            Assert.Contains("01|OP2C|OP2PAN|OP2S|10.0000|1000.00", File.ReadAllLines(Site.DownloadFile(file)));
            Assert.Equal("Success " + file + "   Non Custodial Settlement" + "Email status: success", Remarks(job));
            // This token's password is "x", so the same job must log a failure.
            Site.Get("ExecutePASMfile.aspx?p1=x|x|x|" + job + "|x|92|op2pasm@fenra.test&header=" + Uri.EscapeDataString(Site.Token("fenra|x|" + Site.DataString + "|HO|01|2026-2027")));
            Assert.StartsWith("Failure ", Remarks(job));
        }

        [Fact]
        public void NoHeader()
        {
            // With no header the job logs under its own default name; old rows for that name are
            // cleared first.
            Site.Sql("delete from iequate_schedulertrans where jobname like 'Online OffLine Pos%'");
            Assert.Equal("200 Credential header not passed", Site.Get("ExecuteONOFFJob.aspx?p1=x|y").Trim());
            // The remarks join the credential error directly to the mail lookup error.
            Assert.Equal("Failure Credential header not passedEmail Id not found. Error Encountered during mail fetch", Remarks("Online OffLine Pos download Import Automatically"));
        }
    }
}
