/*
 * Checks the monthly brokerage reports. Each test recreates its clients with Client, seeds trades
 * with Trade, and compares a report to one compact string built by Rows. The shared period P spans
 * two months and is spread into the call arguments, so trades placed outside it test the date
 * filter. The last test reads a typed list instead and follows the saved file through
 * GetChartData.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class MISBrokerageTests
    {
        const string Svc = "Services/MISReportsService.svc";
        /// <summary>
        /// Name/value pairs for the period; Rows flattens this nested array into the call's
        /// arguments.
        /// </summary>
        static readonly object[] P = { "tdStartdate", new DateTime(2030, 5, 1), "tdEnddate", new DateTime(2030, 6, 30) };

        static void Client(string code, string family = null, string introducer = null)
        {
            // Drops the client's trades too, so reruns start from zero brokerage.
            Site.Sql("delete from trades where clientcode = :c; delete from clientmaster where clientcode = :c", ":c", code);
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname, familycode, introducercode) values ('01', :c, :c, :f, :i)", ":c", code, ":f", family, ":i", introducer);
        }

        /// <summary>
        /// date holds month and day only, and a fixed year is prefixed to it in the SQL parameter.
        /// </summary>
        static void Trade(string client, string date, int qty, int brok, string seg = "CM", string exch = "NSE", string scrip = "M4S", int rate = 100)
        {
            Site.Sql("insert into trades (firmnumber, exchangecode, segment, tradedate, clientcode, scripcode, quantity, rate, brokerage) values ('01', :e, :g, CAST(:d AS date), :c, :s, :q, :r, :b)",
                ":e", exch, ":g", seg, ":d", "2030-" + date, ":c", client, ":s", scrip, ":q", qty, ":r", rate, ":b", brok);
        }

        static string Rows(string op, string prefix, string cols, params object[] args)
        {
            // Keeps rows whose first column starts with prefix, joins the named columns with
            // colons and the rows with commas; decimals use 0.##, so 500.00 becomes 500 and 0.25
            // stays 0.25.
            return string.Join(",", Site.Call(Svc, op, Site.Login(), args.SelectMany(a => a as object[] ?? new[] { a }).ToArray()).Unzip<DataTable>(op + "Result").Rows.Cast<DataRow>().Where(r => r[0].ToString().StartsWith(prefix))
                .Select(r => string.Join(":", cols.Split(' ').Select(c => r[c] is decimal ? ((decimal)r[c]).ToString("0.##") : r[c].ToString()))));
        }

        [Fact]
        public void FamiliesInBands()
        {
            Client("M4FC1", "M4F1"); Client("M4FC2", "M4F2");
            // The 9000 trade lies outside the period, so M4F2 totals 500.
            Trade("M4FC1", "05-10", 10, 50); Trade("M4FC2", "05-11", 10, 500); Trade("M4FC2", "08-01", 10, 9000);
            // With thresholds of 10, 100, 1000 and up, 50 lands in band 1 and 500 in band 2.
            Assert.Equal("M4F1:50:1,M4F2:500:2", Rows("Fambrokmth", "M4F", "code brokerage band", P, "tnFirstbrok", 10, "tnSecondbrok", 100,
                "tnThirdbrok", 1000, "tnFourthbrok", 1e4, "tnFifthbrok", 1e5, "tnSixthbrok", 1e6));
        }

        [Fact]
        public void IntroducersBrokerage()
        {
            Client("M4IC1", null, "M4I1"); Client("M4IC2", null, "M4I1"); Client("M4IC3", null, "M4I2");
            Trade("M4IC1", "05-10", 1, 30); Trade("M4IC2", "05-12", 1, 20); Trade("M4IC3", "05-12", 1, 70);
            // M4I1 gets 30 + 20 = 50 from two clients, M4I2 gets 70 from one.
            Assert.Equal("M4I1:50:2,M4I2:70:1", Rows("Introbrokmth", "M4I", "code brokerage clients", P, "tnInclstkprice", 1));
        }

        [Fact]
        public void CrossMonths()
        {
            Client("M4XC1"); Client("M4YC1");
            Trade("M4XC1", "05-10", 1, 10); Trade("M4XC1", "06-10", 1, 25); Trade("M4YC1", "06-10", 1, 99);
            // tcMainstring M4X limits the report to M4XC1. The first month has no previous
            // brokerage and prints empty, while the second shows the first month's 10.
            Assert.Equal("M4XC1:2030-05:10:,M4XC1:2030-06:25:10", Rows("getCrossmonth", "M4", "clientcode month brokerage prevbrokerage", P, "tcMainstring", "M4X", "tnIgnoreexchange", 1));
        }

        [Fact]
        public void TopTurnover()
        {
            Client("M4TC1"); Client("M4TC2");
            Trade("M4TC1", "05-10", 10, 5); Trade("M4TC2", "05-10", -50, 9);
            // Turnover uses the size of the quantity: 50 × 100 = 5000 beats 10 × 100 = 1000, and
            // top 1 keeps only M4TC2.
            Assert.Equal("M4TC2:5000", Rows("GetTurnover", "M4", "clientcode turnover", P, "tcMainstring", "M4T", "tnTopXnumber", 1));
        }

        [Fact]
        public void FirmDailyVolumes()
        {
            Client("M4GC1");
            Trade("M4GC1", "09-03", 10, 1, "CM", "M4E"); Trade("M4GC1", "09-03", 2, 1, "FO", "M4E", "M4FUT", 300);
            // The quantity-7 trade is on M4X and must not count towards M4E.
            Trade("M4GC1", "09-03", 2, 1, "FO", "M4E", "M4OPTCE", 300); Trade("M4GC1", "09-03", 7, 1, "CM", "M4X");
            var day = new DateTime(2030, 9, 3);
            var reply = Site.Call(Svc, "getFirmTurnplusbrok", Site.Login(), "tcExchangeCode", "M4E", "tdStartdate", day, "tdEnddate", day);
            var row = reply.Unzip<System.Collections.Generic.List<getFirmTurnplusbrok>>("getFirmTurnplusbrokResult").Single();
            // Cash is 10 × 100 = 1000, the two FO trades of 2 × 300 = 600 split between futures
            // and options, and the total is 2200; the date prints day first.
            Assert.Equal("03/09/2030 1000 600 600 2200", row.DTRANSACTIONDATE + " " + row.NCASHVOL + " " + row.NFUTVOL + " " + row.NOPTVOL + " " + row.NTOTALVOL);
            Assert.Contains("<NCASHVOL>1000", System.IO.File.ReadAllText(Site.DownloadFile(reply.Value("tcXMLFileName"))));
            // GetChartData reads the saved file back by name and must give the same cash volume.
            Assert.Equal("1000", Site.Call(Svc, "GetChartData", Site.Login(), "vFileName", reply.Value("tcXMLFileName")).Descendants().First(e => e.Name.LocalName == "NCASHVOL").Value);
        }
    }
}
