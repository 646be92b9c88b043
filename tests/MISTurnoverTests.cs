/*
 * Checks MISReportsService turnover and reconciliation reports: unposted bills,
 * exchange-versus-own trade comparison, profit and loss, delivery brokerage, buy/sell totals,
 * branch income, bulk deals, XML print files and brokerage slabs. The constructor clears every
 * G6-prefixed row before each test. T then seeds clients and trades on the fixed date D, and Rows
 * calls an operation and keeps only the rows whose key column starts with G6.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class MISTurnoverTests
    {
        const string C = "clientcode";
        static readonly DateTime D = new DateTime(2026, 3, 2);

        /// <summary>
        /// xUnit creates a new instance for every test, so this cleanup runs before each one.
        /// </summary>
        public MISTurnoverTests()
        {
            foreach (string t in new[] { "trades", "ledger", "exchangetrade", "clientbrokerage", "clientmaster" })
                Site.Sql("delete from " + t + " where clientcode like 'G6%'");
            Site.Sql("delete from brokeragerate where code like 'G6%'; delete from setupaccounts where accountcode like 'G6%'; delete from scripmaster where scripcode like 'G6%'");
        }

        /// <summary>
        /// Adds the client if missing, then inserts a firm 01 trade on D for exchange G6X, book N
        /// and settlement s. Brokerage defaults to 0 and the scrip to G6S1.
        /// </summary>
        static void T(string c, int s, decimal q, decimal r, decimal b = 0, string sc = "G6S1")
        {
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname) values ('01', :c, :c) on conflict do nothing; insert into trades (firmnumber, exchangecode, booktypecode, settlementno, " +
                "tradedate, clientcode, scripcode, quantity, rate, brokerage) values ('01', 'G6X', 'N', :s, :d, :c, :sc, :q, :r, :b)", ":c", c, ":s", s, ":d", D, ":sc", sc, ":q", q, ":r", r, ":b", b);
        }

        static DataRow[] Rows(string op, string key, params object[] args)
        {
            return Site.Call("Services/MISReportsService.svc", op, Site.Login(), args).Unzip<DataTable>(op + "Result").Rows.Cast<DataRow>().Where(r => r[key].ToString().StartsWith("G6")).ToArray();
        }

        [Fact]
        public void UnpostedBill()
        {
            // Each client's bill is 10 × 100 + 5 brokerage = 1005, but only G6B1 gets a matching
            // ledger posting, so G6B2 is the one reported with a difference of 1005.
            T("G6B1", 1, 10, 100, 5);
            T("G6B2", 1, 10, 100, 5);
            Site.Sql("insert into ledger (firmnumber, voucherdate, clientcode, exchangecode, booktypecode, settlementno, amount) values ('01', :d, 'G6B1', 'G6X', 'N', 1, 1005)", ":d", D);
            DataRow row = Rows("billplusfinance", C, "dtStartDate", D, "dtEndDate", D).Single();
            Assert.Equal("G6B2", row[C]);
            Assert.Equal(1005m, row["difference"]);
        }

        [Fact]
        public void ExchangeMissesTrade()
        {
            T("G6E1", 2, 10, 100);
            T("G6E2", 2, 10, 100);
            // The exchange file lists only G6E1's trade, so G6E2's quantity of 10 has no exchange
            // counterpart. The expected -10 fits the exchange's 0 less our 10.
            Site.Sql("insert into exchangetrade values ('01', 'G6X', 'N', 2, :d, 'G6E1', 'G6S1', 10, 100)", ":d", D);
            DataRow row = Rows("getExchourCompare", C, "ExchOurComparParam", new ExchOurComparisionParam { ExchangeCode = "G6X", SettlementNo = 2 }).Single();
            Assert.Equal("G6E2", row[C]);
            Assert.Equal(-10m, row["diffqty"]);
        }

        [Fact]
        public void SaleGain()
        {
            T("G6P1", 5, 10, 100);
            T("G6P1", 5, -10, 120);
            T("G6P2", 5, 1, 1);
            // Adds rows in segment FO with strike prices for both clients in the same settlement.
            Site.Sql("insert into trades (firmnumber, exchangecode, segment, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate, strikeprice) values " +
                "('01', 'G6X', 'FO', 'N', 5, :d, 'G6P1', 'G6S1', 2, 7, 500), ('01', 'G6X', 'FO', 'N', 5, :d, 'G6P2', 'G6S1', 1, 15, 600)", ":d", D);
            DataRow[] rows = Rows("getActualProfitLoss", C, "tnEntireexchange", 0, "tcExchangecode", "G6X", "tnEntirebooktype", 1,
                "tdStartdate", D, "tdEnddate", D, "tcClientfilter", "G6P1", "tdMarketdate", D);
            // G6P1's cash trades give 10 × (120 − 100) = 200, expected first, followed by a second
            // row of 0. G6P2 is kept out by the client filter.
            Assert.Equal(new object[] { 200m, 0m }, rows.Select(r => r["profitloss"]).ToArray());
        }

        [Fact]
        public void DeliveryBrokerage()
        {
            T("G6D1", 7, 10, 100, 2);
            T("G6D2", 7, -4, 50, 1);
            T("G6D3", 8, 1, 1, 1);
            // The filter reads exchange, book and settlement, so only settlement 7 counts and G6D3
            // is left out. The expected text keeps the four decimal places the brokerage comes
            // back with.
            Assert.Equal(new[] { "G6D1:2.0000", "G6D2:1.0000" }, Rows("getDeliverybrokeragecheck", C, "tcSettlementfilter", "G6X|N|7").Select(r => r[C] + ":" + r["brokerage"]).ToArray());
        }

        [Fact]
        public void BuySellTotals()
        {
            T("G6U1", 3, 5, 10);
            T("G6U1", 3, -2, 20);
            T("G6U2", 3, -1, 1);
            // Single expects G6U1 as the only G6 row; G6U2, which only sold, must not be listed
            // under option B.
            DataRow row = Rows("getBuySell", C, "tdStartdate", D, "tdEnddate", D, "tdLedgerdate", D, "Option", "B").Single();
            // Buy value is 5 × 10 = 50 and sell value is 2 × 20 = 40.
            Assert.Equal(50m, row["buyvalue"]);
            Assert.Equal(40m, row["sellvalue"]);
        }

        [Fact]
        public void IncomePerBranch()
        {
            // G6INC is registered in setupaccounts. Its ledger amounts are split across three
            // branches, with credits stored as negatives.
            Site.Sql("insert into setupaccounts (firmnumber, accountcode) values ('01', 'G6INC'); insert into ledger (firmnumber, voucherdate, clientcode, branchcode, amount) " +
                "select '01', :d, 'G6INC', b, a from (values ('G6BR1', -300), ('G6BR2', -500), ('G6BR2', 50), ('G6BR3', -1)) v(b, a)", ":d", D);
            // G6BR1 gives 300 and G6BR2 gives 500 − 50 = 450. G6BR3 is not in the branch list, and
            // column 0 is expected to hold the branch code.
            Assert.Equal(new[] { "G6BR1:300.0000", "G6BR2:450.0000" }, Rows("getBranchIncome", "branchcode", "tdStartdate", D, "tdEnddate", D, "tcMainstring", "G6BR1,G6BR2").Select(r => r[0] + ":" + r["income"]).ToArray());
        }

        [Fact]
        public void BulkDeal()
        {
            Site.Sql("insert into scripmaster (scripcode, scripname, listedshares) values ('G6S9', 'G6', 1000)");
            T("G6K1", 9, 10, 5, 0, "G6S9");
            T("G6K2", 9, 2, 5, 0, "G6S9");
            // With 1000 listed shares, reading 0.5 as a percentage gives a limit of 5 shares,
            // which G6K1's 10 exceeds and G6K2's 2 does not.
            DataRow row = Rows("getBulkdealdetails", C, "lcCashSettleFilter", "G6X|N|9", "lnBulkPerc", 0.5, "lcMainString", "G6K").Single();
            Assert.Equal("G6K1", row[C]);
        }

        [Fact]
        public void XmlPrintFiles()
        {
            T("G6X1", 6, 1, 10);
            // Only the returned XML file name is checked: each operation must echo the name it was
            // given.
            foreach (string op in new[] { "getTurnOverDosFile", "getCrossMonthDosFile" })
                Assert.Equal(op + ".xml", Site.Call("Services/MISReportsService.svc", op, Site.Login(), "tdStartdate", D, "tdEnddate", D,
                    "p_XmlFileName", op + ".xml", "ctxtFileName", "G6X.txt", "tnReportOutput", "XML").Value(op + "Result"));
        }

        [Fact]
        public void SlabListed()
        {
            T("G6L1", 4, 1, 1);
            T("G6L2", 4, 1, 1);
            // Only G6L1 is linked to brokerage code G6BC, whose rate is 0.3, so G6L2 has no slab
            // to list. The clientbrokerage row is inserted by position.
            Site.Sql("insert into clientbrokerage values ('01', 'G6L1', 'N', 'G6X', 'G6BC'); insert into brokeragerate (firmnumber, kind, code, exchangecode, brokerage) values ('01', 'N', 'G6BC', 'G6X', 0.3)");
            DataRow row = Rows("getclientbrokslabdtl", C, "mClientBrokerageParam", new ClientBrokerageSlabDetailParamSC { ExchangeCode = "G6X" }).Single();
            Assert.Equal("G6L1", row[C]);
            Assert.Equal(0.3m, row["brokerage"]);
        }
    }
}
