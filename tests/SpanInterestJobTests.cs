/*
 * Drives the span interest scheduler page for one client over three days and checks the reply, the
 * CSV it writes and the job row it leaves in the scheduler table, then checks that a malformed job
 * id is rejected but still logged. Run packs the pipe-separated arguments, the job name, the
 * client and a trailing 3 into Param, and adds the site token as Key; Row reads that job's
 * scheduler row back as one string.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class SpanInterestJobTests
    {
        static string Run(string args, string job) =>
            Site.Get("AutoJob/SpanInterestCal.aspx?Param=" + Uri.EscapeDataString(args + "~" + job + "~SI7A~3") + "&Key=" + Uri.EscapeDataString(Site.Token()));

        static string Row(string job) =>
            string.Join(" ", Site.Sql("select jobname, jobfor, status, remarks from iequate_schedulertrans where jobname = :j", ":j", job).Rows[0].ItemArray);

        [Fact]
        public void SpanInterest()
        {
            foreach (string t in "clientmaster interestrate clientmargin ledger".Split(' '))
                Site.Sql("delete from " + t + " where clientcode like 'SI7%'");
            Site.Sql("delete from iequate_schedulertrans where jobname like 'SI7%'");
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'SI7A', 'SI7 A'), ('01', 'SI7B', 'SI7 B');" +
                "insert into interestrate values ('01', 'SI7A', 12), ('01', 'SI7B', 12); insert into clientmargin values ('01', 'SI7A', '2026-06-01', 100000), ('01', 'SI7B', '2026-06-01', 100000);" +
                "insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-06-02', 'SI7A', -40000)");
            // SI7A: 100000 funded on 1 June, 60000 after its credit on 2 and 3 June, at 12% a year
            Assert.Equal("200 Job SI7J recorded FINISHED", Run("x|01/06/2026|03/06/2026|1|1|1|SI7A|0|0|1|1000|L", "SI7J"));
            // The newest SpanInterest CSV in the download folder is taken, because earlier runs
            // leave older ones beside it.
            string csv = new DirectoryInfo(Site.DownloadFile("")).GetFiles("SpanInterest_*.csv").OrderBy(f => f.LastWriteTimeUtc).Last().FullName;
            // funded sums the daily balances, 100000 + 60000 + 60000 = 220000, and 220000 × 12% /
            // 365 = 72.33.
            Assert.Equal(new[] { "clientcode,clientname,fromdate,todate,funded,interest", "SI7A,SI7 A,01/06/2026,03/06/2026,220000.0000,72.33" }, File.ReadAllLines(csv));
            Assert.Equal("SI7J 3 FINISHED SUCCESS", Row("SI7J"));
            Assert.Equal("200 Invalid job id.", Run("x", "SI7/J"));
            // The rejected id still gets a row, with jobfor 3 taken from Param and the error text
            // as its remarks.
            Assert.Equal("SI7/J 3 ERROR Invalid job id.", Row("SI7/J"));
        }

        [Fact]
        public void PagesServed()
        {
            Assert.StartsWith("200 ", Site.Get("AutoJob/ScripMaster.aspx"));
            // This page is expected to answer 500 when it is called without any parameters.
            Assert.StartsWith("500 ", Site.Get("AutoJob/SpanSplit.aspx"));
            Assert.StartsWith("200 ", Site.Get("AutoJob/GalvetroApi.aspx?Company=" + Uri.EscapeDataString(Site.Token())));
        }
    }
}
