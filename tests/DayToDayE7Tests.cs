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

        static System.Xml.Linq.XElement Call(string op, params object[] args) => Site.Call("Service/DayToDayService.svc", op, Site.Login(), args);

        static string Said(string op, params object[] args) => Call(op, args).Value(op + "Result");

        static DataRow[] Rows(string op, params object[] args) => Call(op, args).Unzip<DataTable>(op + "Result").Select();

        static T Zip<T>(string op, params object[] args) where T : class => Call(op, args).Unzip<T>(op + "Result");

        static string Upload(params string[] lines)
        {
            File.WriteAllLines(Site.DownloadFile("e7up"), lines);
            return "e7up";
        }

        public DayToDayE7Tests()
        {
            Site.Sql("do $$ declare t text; begin foreach t in array '{clientmaster,ledger,trades,dematinout,closeout,clientmargin,openingstock}'::text[] loop " +
                "execute format('delete from %I where clientcode like ''E7%%''', t); end loop; end $$; insert into clientmaster (firmnumber, clientcode, clientname, custodiancode) " +
                "values ('01', 'E7A', 'A', null), ('01', 'E7C', 'C', 'CU'); insert into trades " +
                "values (default, '01', null, 'E7X', 'CM', 'N', 9, '2026-12-07', 'E7C', null, null, null, 'E7S', -10, 50); insert into ledger (firmnumber, voucherno, vouchertype, voucherdate, clientcode, amount, makerpending) " +
                "values ('01', 'E7J', 'JV', '2026-12-07', 'E7A', 500, true); insert into clientmargin values ('01', 'E7A', '2026-12-07', 900); " +
                "insert into openingstock values ('01', 'P', 'E7A', 'E7S', 4, 10); insert into closeout values (-7, '01', 'B', 'E7X', 'N', 9, 'E7C', 'E7S', 2, 60)");
        }

        [Fact]
        public void DefaultersShortMarginAndEnam()
        {
            var debtors = Rows("getClientdefaulter", "dtTrDate", Day).Select(r => r["clientcode"] + "").Where(c => c.StartsWith("E7")).ToList();
            Assert.StartsWith("1 client", Said("updateDefTag", "lstDefaulter", debtors));
            Assert.Equal(-500m, Rows("getShortMarginCli", "ldStartDate", Day, "ldEndDate", Day).Single()["available"]);
            Assert.Equal("12.5", Rows("getEnamDetails", "tnAngleSelection", 2, "Filename", Upload("E7A|12.5"))[0][1]);
        }

        [Fact]
        public void OfflineOrderCloseOutsCustodialMarkAndJvs()
        {
            Assert.Equal("50.0000", Call("getExchnageAndClosingMarket", "exchange", "E7X", "booktype", "N", "settlement", 9, "tcScripCode", "E7S").Value("Marketrate"));
            var grid = new[] { "E7S", "E7T" }.Select(s => new ModOfflineOrderEntryGrid { ScripCode = s, BuySell = "B" }).ToList();
            Assert.EndsWith("2 line(s)", Said("SaveOfflineEntry", "formParam", new ModOfflineOrderEntry { ClientCode = "E7A" }, "gridParam", grid));
            var param = new modCustodialMarkUnmarkparam { TradeDate = Day };
            var mark = new List<MarkUnmarkDetails> { new MarkUnmarkDetails { TradeId = (int)Rows("getCustodialMarkupdetails", "param", param).Single()["tradeid"], Custodial = true } };
            Assert.StartsWith("1 trade", Said("SaveCustodialMark", "listMarkUnmark", mark, "param", param));
            var co = new modInternalCloseOutparam { ExchangeCode = "E7X", BookTypeCode = "N", SettlementNo = 9 };
            var shorts = Zip<List<InternalCloseOutDetails>>("getInternalCloseOutDetails", "param", co);
            Assert.Equal(8m, shorts.Single().Quantity);
            Said("SaveinternalCloseOut", "listinternalCloseOut", shorts, "param", co);
            var buyIn = new List<BuyInReversal> { new BuyInReversal { CloseoutId = -7 } };
            Assert.StartsWith("1 buy-in", Said("SaveBuyinReversal", "listBuyinRev", buyIn, "param", new BuyInReversalparam()));
            var jvs = Rows("getJVCheckerMakerData", "param", new modMakerCheckerClearanceparam { FromDate = Day, ToDate = Day }).Select(r => r["voucherno"]);
            Assert.StartsWith("1 JV row(s) approved", Said("InsertMakerChecker", "icjvdetail", string.Join(",", jvs)));
        }

        [Fact]
        public void PhysicalDematAndOpeningStock()
        {
            var ranges = new[] { 1, 21 }.Select(n => new DistinctiveNumbrs { FromNo = n, ToNo = n + 9 }).ToList();
            Assert.EndsWith("20 share(s), 2 range(s)", Said("SaveInsertPhysical", "listDistinctiveDet", ranges, "param", new modInsertShareIOdetailsparam { ClientCode = "E7A", ScripCode = "E7P", TranType = "I" }));
            Said("InsertScripData", "fileName", Upload("E7A|E7S|5|I", "E7B|E7S|3|I"), "tcExchange", "E7X", "tcSettlement", "7", "tdTransactionDate", Day);
            Assert.Equal(8m, Zip<List<ScripDataSC>>("getSharesDematDetails", "param", new ScripWiseDematDetailsparam { ExchangeCode = "E7X", SettlementNo = 7 }, "tnAngleSelction", 1).Single().Quantity);
            var s9 = new getSettlementMaster { ExchangeCode = "E7X", BookTypeCode = "N", SettlementNo = 9 };
            Assert.Equal("Settlement E7X/N/9 not found", Assert.ThrowsAny<Exception>(() => Call("CheckSettlement", "SelectedBseEXchItem", s9)).Message);
            Assert.StartsWith("No rights on", Assert.ThrowsAny<Exception>(() => Call("CheckRole")).Message);
            var stock = new modOpeningStockparam { ClientCode = "E7A" };
            Said("savePortfolio", "listdeleteditems", new List<modOpeningStock> { new modOpeningStock { ScripCode = "E7S" } }, "listscrip", new List<modOpeningStock> { new modOpeningStock { ScripCode = "E7T" } }, "param", stock);
            Assert.Equal("E7T", Rows("getOpeningStockdetails", "param", stock).Single()["scripcode"]);
        }
    }
}
