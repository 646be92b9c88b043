using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class DayToDayE7Tests
    {
        static readonly DateTime Day = new DateTime(2026, 12, 7);

        static System.Xml.Linq.XElement Call(string operation, params object[] args)
        {
            return Site.Call("Service/DayToDayService.svc", operation, Site.Login(), args);
        }

        static string Said(string operation, params object[] args)
        {
            return Call(operation, args).Value(operation + "Result");
        }

        static DataRow[] Rows(string operation, params object[] args)
        {
            return Call(operation, args).Unzip<DataTable>(operation + "Result").Select();
        }

        static string Upload(string name, params string[] lines)
        {
            File.WriteAllLines(Site.DownloadFile(name), lines);
            return name;
        }

        static void Sql(string sql)
        {
            Site.Sql("delete from clientmaster where clientcode like 'E7%'; delete from ledger where clientcode like 'E7%'; delete from trades where clientcode like 'E7%'; " +
                "delete from dematinout where clientcode like 'E7%'; delete from closeout where clientcode like 'E7%'; " + sql);
        }

        [Fact]
        public void DefaultersAndShortMargin()
        {
            Sql("delete from clientmargin where clientcode like 'E7%'; insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'E7A', 'A'), ('01', 'E7B', 'B'); " +
                "insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-12-01', 'E7A', 500), ('01', '2026-12-01', 'E7B', -100); " +
                "insert into clientmargin values ('01', 'E7B', '2026-12-05', 300)");
            Assert.Equal(500m, Rows("getClientdefaulter", "dtTrDate", Day).Single(r => ((string)r["clientcode"]).StartsWith("E7"))["ledgerbalance"]);
            Assert.Equal("1 client(s) tagged as defaulters", Said("updateDefTag", "lstDefaulter", new List<string> { "E7A" }));
            Assert.Equal(100m, Rows("getShortMarginCli", "ldStartDate", Day.AddDays(-5), "ldEndDate", Day).Single()["available"]);
        }

        [Fact]
        public void EnamDataMigration()
        {
            Assert.Equal(new object[] { "E7A", 12.5m, "E7B", -3m }, Rows("getEnamDetails", "tnAngleSelection", 2, "Filename", Upload("e7enam", "E7A|12.5", "E7B|-3")).SelectMany(r => r.ItemArray));
        }

        [Fact]
        public void OfflineOrder()
        {
            Sql("delete from offlineorder where clientcode = 'E7A'; delete from settlementmaster where exchangecode = 'E7X'; " +
                "insert into settlementmaster (firmnumber, exchangecode, booktypecode, settlementno, startdate, enddate) values ('01', 'E7X', 'N', 7, '2026-12-07', '2026-12-07'); " +
                "insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'E7X', '2026-12-04', 'E7A', 'E7S', 1, 101.5)");
            var call = Call("getExchnageAndClosingMarket", "exchange", "E7X", "booktype", "N", "settlement", 7, "tcScripCode", "E7S");
            Assert.Equal("07/12/2026 101.5000", call.Value("getExchnageAndClosingMarketResult") + " " + call.Value("Marketrate"));
            var form = new ModOfflineOrderEntry { ClientCode = "E7A", ExchangeCode = "E7X", BookTypeCode = "N", SettlementNo = 7, OrderDate = Day };
            var grid = new List<ModOfflineOrderEntryGrid> { new ModOfflineOrderEntryGrid { ScripCode = "E7S", BuySell = "B", Quantity = 5, Rate = 101.5m }, new ModOfflineOrderEntryGrid { ScripCode = "E7T", BuySell = "S", Quantity = 2 } };
            Assert.EndsWith("saved with 2 line(s)", Said("SaveOfflineEntry", "formParam", form, "gridParam", grid));
            Assert.Equal("E7S E7T", string.Join(" ", Rows("RefreshOfflineData", "previuosDate", Day).Where(r => (string)r["clientcode"] == "E7A").Select(r => r["scripcode"])));
        }
    }
}
