/*
 * Integration tests for DayToDayService NBFC transfers, bulk valuation, strike prices and SEBI MTF
 * square-off and reports. Holding resets the E6 client's trades, transfers, ledger and OTP rows
 * and seeds one 10-unit trade at 50 under product 96 plus one ledger entry whose amount, closing
 * parenthesis and any extra statements come from the caller. Import operations read pipe-delimited
 * files written by Put, and the results are checked as E6C rows or as flattened SQL query output.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class NbfcAndSebiMtfTests
    {
        /// <summary>
        /// Fixed as-on date used by every test, later than the seeded trade and ledger dates.
        /// </summary>
        static readonly DateTime Day = new DateTime(2026, 6, 1);

        static System.Xml.Linq.XElement Call(string operation, params object[] args) =>
            Site.Call("Service/DayToDayService.svc", operation, Site.Login(), args);

        static DataRow Row(string operation, params object[] args) =>
            Call(operation, args).Unzip<DataTable>(operation + "Result").Select("clientcode = 'E6C'")[0];

        static void Put(string name, string line) =>
            File.WriteAllText(Site.DownloadFile(name), line + "\n");

        static string Sql(string sql) =>
            string.Join(",", Site.Sql(sql).Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray.Select(v => v is decimal ? ((decimal)v).ToString("0") : v))));

        static void Holding(string more)
        {
            // delete from sebimtfotp has no filter and clears the whole table.
            Site.Sql("delete from trades where clientcode = 'E6C'; delete from bentransfer where clientcode like 'E6%'; delete from ledger where clientcode like 'E6%'; delete from sebimtfotp;" +
                "insert into scripmaster values ('E6X', 'X6') on conflict do nothing; insert into multicompany values ('E6S', 'S6') on conflict do nothing;" +
                "insert into clientmaster (firmnumber, clientcode, clientname, branchcode, pan) values ('01', 'E6C', 'C6', 'E6R', 'P6') on conflict do nothing;" +
                "insert into trades (firmnumber, exchangecode, tradedate, clientcode, productcode, scripcode, quantity, rate) values ('01', 'NSE', '2026-05-01', 'E6C', '96', 'E6X', 10, 50);" +
                "insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-05-01', 'E6C', " + more);
        }

        [Fact]
        public void NbfcToSecurities()
        {
            Holding("-700)");
            // The seeded ledger amount of -700 comes back as the NBFC balance.
            Assert.Equal(-700m, Row("GetNBFCtoSecurity", "nbfc", new ModNBFCtoSecurities { SecuritiesFirm = "E6S", AsOnDate = Day })["nbfcbalance"]);
            Put("e6n.txt", "E6C|650");
            Call("insertNBFCtoSecurity", "icimportfile", "e6n.txt", "idnbfcvoucherdate", Day, "icnbfccashbank", "E6B", "icsecuritiesfirmnumber", "E6S",
                "idsecuritiesvoucherdate", Day, "icsecuritiescashbank", "E6B", "NNbfcBreakupValue", 400, "NNbfcMinimumBalance", 100, "icnbfcexchange", "NSE", "icsecuritiesexchange", "BSE");
            // The expected ledger rows move a total of 600 split into 400 (NNbfcBreakupValue) and
            // 200, credited to the client and debited to cash bank E6B under firm 01 on NSE, then
            // mirrored with opposite signs under firm E6S on BSE.
            Assert.Equal("01 E6C 400 NSE,01 E6C 200 NSE,01 E6B -600 NSE,E6S E6C -400 BSE,E6S E6C -200 BSE,E6S E6B 600 BSE", Sql("select firmnumber, clientcode, amount, exchangecode from ledger where vouchertype like 'B_' and clientcode like 'E6%' order by entryid"));
            // The cash bank balance reflects the -600 firm 01 entry.
            Assert.Equal("-600", Call("GetChequeDD", "tcAccounttype", "B", "tcCashbankcode", "E6B").Value("cashamount"));
        }

        [Fact]
        public void NbfcToPoaAndBenToBen()
        {
            Holding("0)");
            var param = new modNBFCtoPOAparam { ClientCode = "E6C", AsOnDate = Day };
            Put("e6p.txt", "E6C|E6X|4");
            Call("SaveNBFCtoPOA", "fileName", "e6p.txt");
            // The trade held 10 units and the file moves 4, so 6 are expected.
            Assert.Equal(6m, Row("getNBFCtoPOAdetails", "param", param)["quantity"]);
            var branches = new[] { new BranchHoldDetails { BranchCode = "E6R" } }.ToList();
            Assert.Equal(10m, Row("getBentoBendetails", "filterBranchcode", branches, "param", param)["netqty"]);
            Put("e6b.txt", "E6C|E6D|E6X|3|MTF");
            Call("SaveBentoBen", "fileName", "e6b.txt", "tlProductwiseentry", true);
            Assert.Equal("E6C 3 MTF", Sql("select fromclient, quantity, productcode from bentransfer where clientcode = 'E6D'"));
            Site.Sql("insert into clientmaster values ('01', 'E6D', 'D6', 'E6R') on conflict do nothing; insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'NSE', '2026-05-01', 'E6C', 'E6Y', 2, 1)");
            // After the 3-unit transfer to E6D, the E6X view shows 10-3 = 7 for E6C and 3 for E6D;
            // the E6Y trade is left out by the scrip filter.
            Assert.Equal("E6C 7,E6D 3", string.Join(",", Call("getBentoBendetails", "filterBranchcode", branches, "param", new modNBFCtoPOAparam { AsOnDate = Day, ScripCode = "E6X" })
                .Unzip<DataTable>("getBentoBendetailsResult").Rows.Cast<DataRow>().Select(r => r["clientcode"] + " " + ((decimal)r["netqty"]).ToString("0"))));
        }

        [Fact]
        public void NbfcValuationAndStrikePrice()
        {
            Holding("0); delete from nbfcvaluation");
            Put("e6v.txt", "E6C|200|500");
            Call("NBFCDataSave", "XmlFileName", "e6v.txt");
            // Only the second figure in the file, 500, is stored as the stock value.
            Assert.Equal("E6C 500", Sql("select clientcode, stockvalue from nbfcvaluation"));
            Put("e6sp.txt", "E6X|40");
            Call("SaveStrikePrice", "tdTransactiondate", Day, "tXmlFilename", "e6sp.txt", "tnBonusmultiplier", 2, "tnReductionvalue", 5);
            // The expected 75 and the later 35 fit price × 2 − 5 for file prices 40 and 20.
            Assert.Equal(75m, Row("RefreshStrikePrice", "tcClientfilter", "E6C", "tlIncludebf", true)["strikeprice"]);
            Put("e6sp.txt", "E6X|20");
            Call("SaveStrikePrice", "tdTransactiondate", Day, "tXmlFilename", "e6sp.txt", "tnBonusmultiplier", 2, "tnReductionvalue", 5);
            // Saving again for the same date overwrites the earlier strike price.
            Assert.Equal("35", Sql("select strikeprice from strikeprice where scripcode = 'E6X'"));
        }

        [Fact]
        public void SebiMtfSquareOff()
        {
            // An extra FO-segment trade is added on top of the 10-unit holding.
            Holding("400); insert into trades (firmnumber, exchangecode, segment, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'NSE', 'FO', '2026-05-02', 'E6C', 'E6X', 1, 7)");
            var found = Call("getSebiMtfSqrOff", "tnProductcode", 96, "tdTransactiondate", Day, "tdLedgerdate", Day, "tnManualvalfactor", 50, "tcSebimtfsqoff", "e6sq.txt");
            Assert.Equal(3m, found.Unzip<DataTable>("getSebiMtfSqrOffResult").Rows[0]["sqoffqty"]);
            // The file named in tcResult feeds the square-off, which books the 3 units as a -3
            // trade.
            Assert.Equal(-3m, Row("setSebiMtfSqrOff", "tcFileName", found.Value("tcResult"), "tcExchangecode", "NSE", "tdTransactiondate", Day, "tnProductcode", 96)["quantity"]);
            // The square-off trade carries the financial year and the client's branch E6R.
            Assert.Equal("2026-2027 E6R", Sql("select financialyear, branchcode from trades where clientcode = 'E6C' and quantity < 0"));
            Call("saveSEBIMtfOTP", "cTradexmlfile", "e6sq.txt", "_param", new ModPledOTSave { Otp = "6066" });
            // The OTP is stored with the squared-off quantity of 3.
            Assert.Equal("6066 3", Sql("select otp, quantity from sebimtfotp"));
        }

        [Fact]
        public void SebiMtfReports()
        {
            Holding("0); update scripmaster set mtfeligible = false where scripcode = 'E6X'; insert into productmaster values (96, 'MTF6', 'MTF') on conflict do nothing");
            // With E6X marked not MTF-eligible, the output file lists the 10-unit holding.
            Assert.Contains("E6C,E6X,X6,10", File.ReadAllText(Site.DownloadFile(Call("NonEligibleScrips", "tnProductcode", 96, "tdTransactiondate", Day).Value("tcOutputfile"))));
            Assert.Equal(10m, Row("mtfstockmovement", "tdStartdate", Day, "tdEnddate", Day)["opening"]);
            Assert.Equal("Enriched", Row("GetSebiMtfEnrichmentStatus", "dTransactionDate", Day, "dTminus1Date", Day)["status"]);
        }
    }
}
