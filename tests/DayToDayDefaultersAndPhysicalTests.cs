/*
 * Tests the defaulter, close-out, maker-checker, physical share and opening stock operations of
 * DayToDayService. The constructor reseeds the E7 rows before each test. The tests chain calls,
 * feeding rows or ids read from one operation into the save operation that follows, and check the
 * counts or values each returns. Zip unzips a result into a DataTable or a model list, and Rows
 * turns a table into its rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class DayToDayDefaultersAndPhysicalTests
    {
        /// <summary>
        /// Day equals the 2017-07-07 date used by every seeded row.
        /// </summary>
        static DateTime Day = new DateTime(2017, 7, 7);

        static System.Xml.Linq.XElement Call(string op, params object[] args) => Site.Call("Service/DayToDayService.svc", op, Site.Login(), args);

        static string Said(string op, params object[] args) => Call(op, args).Value(op + "Result");

        static DataRow[] Rows(string op, params object[] args) => Zip<DataTable>(op, args).Select();

        static T Zip<T>(string op, params object[] args) where T : class => Call(op, args).Unzip<T>(op + "Result");

        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before each one.
        /// </summary>
        public DayToDayDefaultersAndPhysicalTests()
        {
            Site.Sql("do $$ declare t text; begin foreach t in array '{clientmaster,ledger,trades,dematinout,closeout,clientmargin,openingstock}'::text[] loop " +
                "execute format('delete from %I where clientcode like ''E7%%''', t); end loop; end $$; insert into clientmaster (firmnumber, clientcode, clientname, custodiancode) " +
                "values ('01', 'E7A', 'A', null), ('01', 'E7C', 'C', 'CU'); insert into trades " +
                "values (default, '01', null, 'E7X', 'CM', 'N', 9, '2017-07-07', 'E7C', null, null, null, 'E7S', -10, 50); insert into ledger (firmnumber, voucherno, vouchertype, voucherdate, clientcode, amount, makerpending) " +
                "values ('01', 'E7J', 'JV', '2017-07-07', 'E7A', 500, true); insert into clientmargin values ('01', 'E7A', '2017-07-07', 900); " +
                "insert into openingstock values ('01', 'P', 'E7A', 'E7S', 4, 10); insert into closeout values (-7, '01', 'B', 'E7X', 'N', 9, 'E7C', 'E7S', 2, 60)");
        }

        [Fact]
        public void DefaultersTradesAndJvs()
        {
            // Column 1 of the defaulter rows holds the client code, and only E7A is tagged.
            var tag = Rows("getClientdefaulter", "dtTrDate", Day).Select(r => r[1] + "").Where(c => c == "E7A").ToList();
            Assert.StartsWith("1 client", Said("updateDefTag", "lstDefaulter", tag));
            Assert.Equal(-500m, Rows("getShortMarginCli", "ldStartDate", Day, "ldEndDate", Day).Single()[3]);
            // The closing rate of 50 comes from E7C's seeded trade.
            Assert.Equal("50.0000", Call("getExchnageAndClosingMarket", "exchange", "E7X", "booktype", "N", "settlement", 9, "tcScripCode", "E7S").Value("Marketrate"));
            var grid = new[] { "E7S", "E7T" }.Select(s => new ModOfflineOrderEntryGrid { ScripCode = s, BuySell = "B" }).ToList();
            Assert.EndsWith("2 line(s)", Said("SaveOfflineEntry", "formParam", new ModOfflineOrderEntry { ClientCode = "E7A" }, "gridParam", grid));
            var cm = new modCustodialMarkUnmarkparam { TradeDate = Day };
            // The only trade offered for custodial marking is E7C's, since E7C has a custodian.
            // Column 0 holds its id.
            var mark = new List<MarkUnmarkDetails> { new MarkUnmarkDetails { TradeId = (int)Rows("getCustodialMarkupdetails", "param", cm).Single()[0], Custodial = true } };
            Assert.StartsWith("1 trade", Said("SaveCustodialMark", "listMarkUnmark", mark, "param", cm));
            var co = new modInternalCloseOutparam { ExchangeCode = "E7X", BookTypeCode = "N", SettlementNo = 9 };
            var sh = Zip<List<InternalCloseOutDetails>>("getInternalCloseOutDetails", "param", co);
            // The 10 sold shares less the 2 already closed out leave 8.
            Assert.Equal(8m, sh.Single().Quantity);
            Assert.StartsWith("1 close", Said("SaveinternalCloseOut", "listinternalCloseOut", sh, "param", co));
            var buyIn = new List<BuyInReversal> { new BuyInReversal { CloseoutId = -7 } };
            Assert.StartsWith("1 buy", Said("SaveBuyinReversal", "listBuyinRev", buyIn, "param", new BuyInReversalparam()));
            // Column 0 of each row is a JV number, and the numbers are joined with commas for the
            // insert.
            var jvs = Rows("getJVCheckerMakerData", "param", new modMakerCheckerClearanceparam { FromDate = Day, ToDate = Day }).Select(r => r[0]);
            Assert.StartsWith("1 JV", Said("InsertMakerChecker", "icjvdetail", string.Join(",", jvs)));
        }

        [Fact]
        public void PhysicalDematAndStock()
        {
            // The ranges 1–10 and 21–30 hold 10 shares each, giving "20 share(s), 2" ranges.
            var ranges = new[] { 1, 21 }.Select(n => new DistinctiveNumbrs { FromNo = n, ToNo = n + 9 }).ToList();
            Assert.Contains("20 share(s), 2", Said("SaveInsertPhysical", "listDistinctiveDet", ranges, "param", new modInsertShareIOdetailsparam { ClientCode = "E7A", ScripCode = "E7P", TranType = "I" }));
            // Each line is client|scrip|quantity|type.
            File.WriteAllLines(Site.DownloadFile("e7"), new[] { "E7A|E7S|5|I", "E7B|E7S|3|I" });
            Said("InsertScripData", "fileName", "e7", "tcExchange", "E7X", "tcSettlement", "7", "tdTransactionDate", Day);
            // Row 1, column 2 is the quantity 3 from the E7B line.
            Assert.Equal("3", Rows("getEnamDetails", "tnAngleSelection", 3, "Filename", "e7")[1][2]);
            // Both inward lines of E7S sum to 5 + 3 = 8.
            Assert.Equal(8m, Zip<List<ScripDataSC>>("getSharesDematDetails", "param", new ScripWiseDematDetailsparam { ExchangeCode = "E7X", SettlementNo = 7 }, "tnAngleSelction", 1).Single().Quantity);
            var s9 = new getSettlementMaster { ExchangeCode = "E7X", BookTypeCode = "N", SettlementNo = 9 };
            // No settlement 9 is seeded for E7X, so the check raises a SOAP fault instead of
            // returning.
            Assert.EndsWith("9 not found", Assert.Throws<SoapFault>(() => Call("CheckSettlement", "SelectedBseEXchItem", s9)).Message);
            Assert.StartsWith("No rights on", Assert.Throws<SoapFault>(() => Call("CheckRole")).Message);
            var stock = new modOpeningStockparam { ClientCode = "E7A" };
            var e7s = new List<modOpeningStock> { new modOpeningStock { ScripCode = "E7S", Quantity = 6 } };
            // The same E7S line is passed as both deleted and saved, replacing the seeded opening
            // quantity of 4 with 6.
            Assert.Equal("1 row(s) saved, 1 deleted", Said("savePortfolio", "listdeleteditems", e7s, "listscrip", e7s, "param", stock));
            Assert.Equal(6m, Rows("getOpeningStockdetails", "param", stock).Single()[3]);
        }
    }
}
