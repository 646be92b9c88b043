/*
 * Runs the ExecuteIequate page with a fixed caret-separated job string, then checks both the page
 * reply and the newest iequate_schedulertrans row. A run carrying a token from Site.Token must
 * export long positions to IQ1Stock.csv, and a run without one must fail and be logged as Failed.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
    public class IequateJobTests
    {
        const string Job = "x^x^IQ1Stock.csv^IQ1Poa.csv^^01^x^0^0^1^0^0^0^0^0^0^0^0^x^x^0^x^x^0^0^0^0^0^0^0^a,b,c,d,e,f,g,0,0,0,0,0,0,h,0,0,ExportPositions.aspx^IQ1Job^7";

        /// <summary>
        /// Any extra query text, such as the token, is appended after the escaped job string.
        /// </summary>
        static string Run(string query) => Site.Get("ExecuteIequate.aspx?QueryStr=" + Uri.EscapeDataString(Job) + query);

        static object[] Last() => Site.Sql("select jobfor, status, remarks from iequate_schedulertrans order by startdate desc limit 1").Rows[0].ItemArray;

        [Fact]
        public void ExportWritesLongPositions()
        {
            Site.Sql("delete from trades where clientcode like 'IQ1%'; delete from clientmaster where clientcode like 'IQ1%'; delete from iequate_schedulertrans where jobname like 'IQ1%';" +
                "insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'IQ1A', 'IQ1A'), ('01', 'IQ1B', 'IQ1B');" +
                "insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'N', '2026-1-5', 'IQ1A', 'IQ1S', 10, 100), ('01', 'N', '2026-1-5', 'IQ1B', 'IQ1S', -5, 100)");
            // The stock file is deleted first, so the assertions read only this run's output.
            File.Delete(Site.DownloadFile("IQ1Stock.csv"));
            Assert.StartsWith("200 Job IQ1Job recorded Completed", Run("&QueryStr2=" + Uri.EscapeDataString(Site.Token())));
            string file = File.ReadAllText(Site.DownloadFile("IQ1Stock.csv"));
            // IQ1A bought 10 at 100, giving a value of 1000.00; IQ1B is net short 5 and must be
            // left out.
            Assert.Contains("IQ1A,IQ1A,IQ1S,10.0000,100.0000,1000.00", file);
            Assert.DoesNotContain("IQ1B", file);
            Assert.Equal(new object[] { 7, "Completed", "Server.aspx: IQ1Stock.csv" }, Last());
        }

        [Fact]
        public void NoTokenFails()
        {
            // The page still answers 200 and reports the failure in its body.
            Assert.StartsWith("200 Exception from Execute Iequate Line No : 0 : Data is not valid", Run(""));
            Assert.Equal(new object[] { 0, "Failed", "Data is not valid" }, Last());
        }
    }
}
