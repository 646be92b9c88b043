/*
 * Covers lookups, stock reconciliation and valuation, risk factor, brokerage, exposure, expenses
 * and faults of the Qwery data service, plus one operation of Service1.svc. Client clears one
 * client's trades, ledger and demat rows, posts an opening ledger amount, and adds any number of
 * trades in settlement 101 of exchange Q1X for branch Q1BR. Its clientmaster and scripmaster
 * inserts skip rows that already exist. Rows unzips a reply table, Of picks one row by a column
 * value, and InFile checks a downloaded report for a text fragment.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    public class QweryRiskAndBrokerageTests
    {
        /// <summary>
        /// Service path shared by Call and by the fault test, which calls Site.Call directly with a
        /// changed user.
        /// </summary>
        const string Svc = "Services/QweryDataService.svc";
        static readonly DateTime Day = new DateTime(2026, 6, 1);

        static XElement Call(string operation, params object[] args) => Site.Call(Svc, operation, Site.Login(), args);

        static DataTable Rows(string operation, params object[] args) => Call(operation, args).Unzip<DataTable>(operation + "Result");

        /// <summary>
        /// The filter is built by string concatenation, so code must not contain a quote; indexing
        /// [0] throws when no row matches.
        /// </summary>
        static DataRow Of(DataTable rows, string code, string column = "clientcode") => rows.Select(column + " = '" + code + "'")[0];

        /// <summary>
        /// Reads the whole downloaded file and tests for a substring, not a whole line.
        /// </summary>
        static bool InFile(string name, string text) => File.ReadAllText(Site.DownloadFile(name)).Contains(text);

        /// <summary>
        /// trades is read in groups of four: scrip code, quantity, rate, brokerage; a length that
        /// is not a multiple of four runs the index past the end.
        /// </summary>
        static void Client(string code, decimal debit, params object[] trades)
        {
            // clientmaster is kept across runs, since its insert does nothing on conflict; the
            // opening ledger amount is posted the day before Day.
            Site.Sql("delete from trades where clientcode = :c; delete from ledger where clientcode = :c; delete from dematinout where clientcode = :c;" +
                "insert into clientmaster (firmnumber, clientcode, clientname, branchcode) values ('01', :c, :c, 'Q1BR') on conflict do nothing;" +
                "insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-05-31', :c, :d)", "c", code, "d", debit);
            // Each trade also adds its scrip to scripmaster, with the code as both values, when
            // missing.
            for (int i = 0; i < trades.Length; i += 4)
                Site.Sql("insert into scripmaster values (:s, :s) on conflict do nothing; insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate, brokerage) " +
                    "values ('01', 'Q1X', 'N', 101, '2026-05-31', :c, :s, :q, :r, :b)", "c", code, "s", trades[i], "q", trades[i + 1], "r", trades[i + 2], "b", trades[i + 3]);
        }

        [Fact]
        public void LookUps()
        {
            Site.Sql("insert into exchangemaster values ('Q1X', 'Q1 Exchange', 'Q1') on conflict do nothing");
            Assert.Equal("Q1 Exchange", Of(Rows("FillDelayedExchChg"), "Q1X", "exchangecode")["exchangename"]);
            Assert.Equal("Q1 Exchange", Of(Rows("GetExchanges"), "Q1X", "exchangecode")["exchangename"]);
            // lcOption matches the third exchangemaster column, and Single fails if another
            // exchange shares that value.
            Assert.Equal("Q1X", Rows("getDetailsForExcise", "lcOption", "Q1").Rows.Cast<DataRow>().Single()["exchangecode"]);
        }

        [Fact]
        public void StockRecoShortfall()
        {
            // Q1A sells 10 Q1SA at 20.
            Client("Q1A", 0, "Q1SA", -10, 20, 0);
            // Settlement 101 pays in on Day, when 6 come in for the client.
            Site.Sql("delete from settlementmaster where exchangecode = 'Q1X'; insert into settlementmaster (firmnumber, exchangecode, booktypecode, settlementno, startdate, enddate, payindate) values ('01', 'Q1X', 'N', 101, '2026-05-31', '2026-05-31', '2026-06-01');" +
                "insert into dematinout (firmnumber, transdate, clientcode, scripcode, trantype, quantity) values ('01', '2026-06-01', 'Q1A', 'Q1SA', 'I', 6)");
            // Short quantity 4 is the 10 sold less the 6 received.
            Assert.Equal(4m, Of(Rows("Stockreco", "tdPayindate", Day), "Q1A")["shortqty"]);
            Assert.Equal(6m, Rows("StockrecoBreakup", "tdPayindate", Day, "tcClientcode", "Q1A").Rows[0]["heldqty"]);
        }

        [Fact]
        public void StockValuation()
        {
            Client("Q1B", 0, "Q1SB", 10, 25, 0);
            // 10 bought at 25 gives 250.
            Assert.Equal(250m, Of(Rows("getStockValuation", "tdHoldingupto", Day), "Q1B")["stockvalue"]);
            // File type 1 reports CSV as the output type and writes the named file.
            Assert.Equal("CSV", Call("getDosStockValuation", "tdHoldingupto", Day, "tnFileType", 1, "tcfilename", "q1val.csv").Value("p_OutputType"));
            Assert.True(InFile("q1val.csv", "Q1B,Q1B,Q1SB,10"));
        }

        [Fact]
        public void RiskFactor()
        {
            // Q1R owes 500 and bought 80 at 25, stock worth 2000; Q1Q owes 300 with no stock.
            Client("Q1R", 500, "Q1SR", 80, 25, 0);
            Client("Q1Q", 300);
            // tcMainstring limits rows to Q1R, so Single fails if Q1Q or any other client appears.
            DataRow risk = Rows("RelRiskFact", "tnHaircut", 50, "tdStartdate", Day, "tcFirmFilter", "01", "tcMainstring", "Q1R", "tnClearStocks", 1).Rows.Cast<DataRow>().Single();
            // 2000 less the 50 percent haircut is 1000, and 500 against 1000 gives the expected
            // risk factor 50.
            Assert.Equal(new object[] { "Q1R", 50m }, new[] { risk["clientcode"], risk["riskfactor"] });
            Assert.Equal(1000m, Rows("RelRiskFactBreakup", "tnHaircut", 50, "tdStartdate", Day, "tcFirmFilter", "01", "tcClientcode", "Q1R").Rows[0]["stockafterhaircut"]);
            // Each line is scrip code and limit quantity separated by a pipe.
            Site.Upload("q1limit.txt", "Q1SR|100");
            Call("SaveStockLimitFile", "tcFirmnumber", "01", "tcFilename", "q1limit.txt", "tdStartdate", Day);
            Assert.Equal(100m, Site.Sql("select limitqty from stocklimit where scripcode = 'Q1SR'").Rows[0][0]);
        }

        [Fact]
        public void RiskMonitorAsService1()
        {
            Client("Q1M", 300, "Q1SM", 40, 25, 0);
            // Same computation through Service1.svc: 40 at 25 is 1000, halved by the haircut to
            // 500, and the 300 debit against it gives 60.
            var service1 = Site.Call("Service1.svc", "LD_MarginFundingriskfactor", Site.Login(), "tnHaircut", 50, "tdStartdate", Day, "p_Error", "");
            Assert.Equal(60m, Of(service1.Unzip<DataTable>("LD_MarginFundingriskfactorResult"), "Q1M")["riskfactor"]);
            // The data service version must give the same 60 for the same client.
            Assert.Equal(60m, Of(Rows("MarginFundingriskfactor", "tnHaircut", 50, "tdStartdate", Day, "p_Error", "", "tcClientcode", "Q1M"), "Q1M")["riskfactor"]);
        }

        [Fact]
        public void ClientwiseBrokerage()
        {
            // Two trades in Q1SK: a buy of 10 at 10 with brokerage 12.5 and a sale of 4 at 11 with
            // brokerage 7.5.
            Client("Q1K", 0, "Q1SK", 10, 10, 12.5m, "Q1SK", -4, 11, 7.5m);
            // The same pairs drive both the table call and the file call, passed as the whole
            // params array.
            object[] filter = { "tdStartdate", Day.AddDays(-1), "tdEnddate", Day, "tcMainstring", "Q1K", "ctxtFileName", "q1brok.csv" };
            Assert.Equal(20m, Rows("getBrokerage", filter).Rows[0]["brokerage"]);
            Call("getDosFile", filter);
            // Expected line: firm, client code and name, branch, 2 trades, turnover 100 + 44 =
            // 144.00 and brokerage 12.5 + 7.5 = 20.
            Assert.True(InFile("q1brok.csv", "01,Q1K,Q1K,Q1BR,2,144.00,20"));
            Assert.Equal("Q1K", Rows("getClientlisttable", "lcFilter", "Q1K").Rows[0]["clientcode"]);
        }

        [Fact]
        public void ReportFileCompanyAndCopies()
        {
            Client("Q1P", 0, "Q1SP", 10, 10, 5m);
            Call("getDosFile", "tdStartdate", Day.AddDays(-1), "tdEnddate", Day, "tcMainstring", "Q1P", "ctxtFileName", "q1copies.csv", "tnCopies", 2, "gcCompanyName", "Q1 Broking");
            string[] lines = File.ReadAllLines(Site.DownloadFile("q1copies.csv"));
            // The company name heads the file, and the client's detail line appears once per copy.
            Assert.StartsWith("Q1 Broking,", lines[0]);
            Assert.Equal(2, lines.Count(line => line.StartsWith("01,Q1P,")));
        }

        [Fact]
        public void NbfcExposure()
        {
            // Q1N buys 10 Q1SN at 30, and Q1M sells 8 of it; Client clears Q1M's earlier trades
            // and ledger first.
            Client("Q1N", 0, "Q1SN", 10, 30, 0);
            Client("Q1M", 0, "Q1SN", -8, 30, 0);
            // FO segment trades for Q1N, one in a scrip with no other trades and one in Q1SN.
            Site.Sql("insert into trades (firmnumber, exchangecode, segment, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'Q1X', 'FO', '2026-05-31', 'Q1N', 'Q1FN', 2, 510), ('01', 'Q1X', 'FO', '2026-05-31', 'Q1N', 'Q1SN', 2, 510)");
            var rows = Rows("getNbfcExpo", "tdStartdate", Day.AddDays(-1), "tdEnddate", Day, "tdMarketdate", Day);
            // Expected exposure 300 is Q1N's 10 at 30 alone, and the FO-only scrip gives no row.
            Assert.Equal(300m, Of(rows, "Q1SN", "scripcode")["exposure"]);
            Assert.Empty(rows.Select("scripcode = 'Q1FN'"));
            // Stock valuation for Q1N also stays at 300 despite the FO purchase of Q1SN.
            Assert.Equal(300m, Of(Rows("getStockValuation", "tdHoldingupto", Day), "Q1N")["stockvalue"]);
        }

        [Fact]
        public void BranchExpensesTotal()
        {
            // Rent account Q1E in group Q1G, with 100 and 50 inside the month before Day and 30 a
            // year earlier.
            Site.Sql("insert into setupaccounts (firmnumber, accountcode, accountname, groupcode) values ('01', 'Q1E', 'Rent', 'Q1G') on conflict do nothing; delete from ledger where clientcode = 'Q1E';" +
                "insert into ledger (firmnumber, voucherdate, clientcode, amount, vouchertype, branchcode) values ('01', '2026-05-10', 'Q1E', 100, 'JV', 'Q1BR'), ('01', '2026-05-20', 'Q1E', 50, 'JV', 'Q1BR'), ('01', '2025-05-20', 'Q1E', 30, 'JV', 'Q1BR')");
            DataRow row = Rows("getBranchwiseExpense", "tdStartdate", Day.AddMonths(-1), "tdEnddate", Day, "tcMainstring", "Q1BR").Rows[0];
            // Current amount 150 is 100 + 50; previous amount 30 is the entry a year back.
            Assert.Equal(new object[] { 150m, 30m }, new[] { row["amount"], row["previousamount"] });
            Assert.Equal(150m, Rows("getJournalacctbifur", "tdStartdate", Day.AddMonths(-1), "tdEnddate", Day, "tcGroupcode", "Q1G").Rows[0]["amount"]);
        }

        [Fact]
        public void DetailsFaultWithoutRows()
        {
            var user = Site.Login();
            // A firm number with no seeded rows; both details operations are expected to answer
            // with a SOAP fault.
            user.FirmNumber = "Q1Z";
            Assert.Throws<SoapFault>(() => Site.Call(Svc, "getBrokergeDetails", user));
            Assert.Throws<SoapFault>(() => Site.Call(Svc, "getNbfcDetails", user));
        }
    }
}
