/*
 * Checks several add-on service operations against rows prefixed AD8: SMS sending, market rates,
 * job scheduling, hierarchy levels, selection data and dealer ranking. The static constructor runs
 * once for the class. It wipes AD8 rows from six tables and seeds two clients with dealers AD8D1
 * and AD8D2. Each test then calls an operation through C and reads its result table with Rows.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class AddonMiscTests
    {
        const string Svc = "Services/AddonService.svc";

        static XElement C(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a);

        /// <summary>
        /// Takes the result name from the reply's element name, so FooResponse becomes FooResult.
        /// It keeps rows whose first two columns, joined, contain AD8, and joins f of each row with
        /// commas.
        /// </summary>
        static string Rows(XElement r, Func<DataRow, object> f) => string.Join(",", r.Unzip<DataTable>(r.Name.LocalName.Replace("Response", "Result")).Rows.Cast<DataRow>()
            .Where(x => ("" + x[0] + x[1]).Contains("AD8")).Select(f));

        /// <summary>
        /// Each entry is a table and a column separated by a space. Replacing the space with "
        /// where " builds statements such as "delete from trades where clientcode like 'AD8%';".
        /// </summary>
        static AddonMiscTests() => Site.Sql(string.Concat("clientbrokerage clientcode,clientmaster clientcode,trades clientcode,jobscheduler jobname,hierarchymaster hierarchycode,marketrate scripcode"
            .Split(',').Select(t => $"delete from {t.Replace(" ", " where ")} like 'AD8%';")) +
            "insert into clientmaster (firmnumber, clientcode, clientname, dealercode) values ('01', 'AD8C1', 'n', 'AD8D1'), ('01', 'AD8C2', 'n', 'AD8D2')");

        [Fact]
        public void SmsReachGateway()
        {
            // The tick-based tag tells this run's SMS files apart from files that earlier runs
            // left in the shared folder.
            string tag = "AD8" + DateTime.Now.Ticks;
            C("SendSMS", "ReportCode", 7, "FileName", Site.Upload("AD8.txt", "AD8C1|A|91|" + tag, "AD8C2|B|92|" + tag));
            // Exactly two files must start with report 7 and a mobile beginning with 9 and end
            // with this run's tag, one per uploaded line.
            Assert.Equal(2, Directory.GetFiles(Site.DownloadFile("../../../.run/sms")).Select(File.ReadAllText).Count(s => s.StartsWith("report=7&mobile=9") && s.EndsWith(tag)));
        }

        [Fact]
        public void MarketRateReadBack()
        {
            Site.Sql("insert into marketrate values ('01', 'NSE', '2026-6-30', '', 'AD8S', 9)");
            // Rates 10 and 12.5 are saved with day numbers equal to their values. The single
            // expected value 12.5000 means one AD8 row comes back, carrying neither the seeded 9
            // nor the saved 10.
            C("SaveMarketRate", "lstMisMarketRateData", new[] { 10m, 12.5m }.Select(v => new NBFCValData { ScripCode = "AD8S", RateDate = new DateTime(2026, 6, (int)v), Rate = v }).ToList());
            Assert.Equal("12.5000", Rows(C("RefreshMisMarketRateSc"), x => x[3]));
        }

        [Fact]
        public void JobsStored()
        {
            C("InsertAutoDetails", "lstDetails", new[] { 6, 18 }.Select(h => new ModelIequateScheduler { JobName = "AD8J" + h, JobUrl = "x", JobHour = h }).ToList());
            // string_agg joins name and hour, ordered by hour, so job AD8J6 with hour 6 reads
            // AD8J66 and AD8J18 reads AD8J1818.
            Assert.Equal("AD8J66,AD8J1818", Site.Sql("select string_agg(jobname || jobhour, ',' order by jobhour) from jobscheduler where jobname like 'AD8%'").Rows[0][0]);
        }

        [Fact]
        public void LevelListed()
        {
            // AD8R is added before AD8B because AD8B names AD8R as its parent.
            foreach (string c in new[] { "AD8R", "AD8B" })
                C("AddHirerchyMaster", "param", new ModHirerchyMaster { HierarchyCode = c, HierarchyName = c, ParentCode = c == "AD8B" ? "AD8R" : "", UserAction = "Add" });
            // Column 3 is expected to be 1 for the parentless AD8R and 2 for its child AD8B.
            Assert.Equal("AD8R1,AD8B2", Rows(C("GetHirerchyDetails"), x => x[0] + "" + x[3]));
            Assert.Equal("AD8B", Rows(C("HierarchyExcelDet", "tcSearchKey", "AD8", "tcsubstring", "B"), x => x[0]));
        }

        [Fact]
        public void SelectionRows()
        {
            Site.Sql("insert into clientbrokerage values ('01', 'AD8C1', 'ONLINE', 'N', 'B1'), ('01', 'AD8C1', 'OFFLINE', 'N', 'B2'), ('01', 'AD8C2', 'X', 'N', 'B3')");
            // Only AD8C1 appears, with both of its brokerage codes B1 and B2 in one row. AD8C2's
            // row with code X is not in the result.
            Assert.Equal("AD8C1NB1B2", Rows(C("getMasterData"), x => x[0] + "" + x[2] + x[3] + x[4]));
        }

        [Fact]
        public void DealersRanked()
        {
            Site.Sql(@"insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate, brokerage)
 values ('01', 'N', '2026-5-4', 'AD8C1', 'S', 10, 100, 5), ('01', 'N', '2026-5-5', 'AD8C2', 'S', -10, 100, 8), ('01', 'N', '2026-6-5', 'AD8C1', 'S', 1, 1, 50)");
            var r = C("getdealerrank", "vparam", new dealerranking { FromDate = new DateTime(2026, 5, 1), ToDate = new DateTime(2026, 5, 31) });
            // Only trades inside the date range count, so the later brokerage of 50 is left out
            // and AD8D2 with 8 ranks ahead of AD8D1 with 5.
            Assert.Equal("AD8D2 8.0000,AD8D1 5.0000", Rows(r, x => x[1] + " " + x[5]));
            // The written file must carry AD8D2's line with 1000, which is 10 × 100 from AD8C2's
            // trade.
            Assert.Contains("AD8D2,,1,1000", File.ReadAllText(Site.DownloadFile(r.Value("lcFilename"))));
        }
    }
}
