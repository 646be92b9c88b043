/*
 * Checks delivery, obligation, tally, margin, sub-brokerage and interest operations of the Qwery
 * data service. Each test first calls Reset, which deletes Q6-coded rows left by earlier runs,
 * including sub-brokerage ledger rows matched by narration. Reset then inserts two clients in
 * branch Q6B, a book N settlement and a book D settlement numbered one higher, and one book N
 * trade. Operations are then called through Call, or Table when only the result table matters, and
 * each test uses its own settlement number.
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
    public class QweryDeliveryAndTallyTests
    {
        /// <summary>
        /// Fixed trading day; Reset uses it as start, end and pay-in date of both settlements and
        /// as the trade date.
        /// </summary>
        static readonly DateTime Day = new DateTime(2026, 7, 6);

        static System.Xml.Linq.XElement Call(string operation, params object[] args)
        {
            return Site.Call("Services/QweryDataService.svc", operation, Site.Login(), args);
        }

        static DataTable Table(string operation, params object[] args)
        {
            // Relies on the reply holding the table under an element named after the operation
            // with Result appended.
            return Call(operation, args).Unzip<DataTable>(operation + "Result");
        }

        /// <summary>Fresh clients Q6C1 (branch Q6B) and Q6C2, a settlement of exchange Q6X, and trade quantity 10 at 100 in it on Day.</summary>
        static void Reset(int settlement, int quantity = 10, decimal brokerage = 0)
        {
            // Named parameters :s, :d, :q and :b are bound from the trailing name and value pairs;
            // the D settlement is :s + 1, so Reset(601) creates N 601 and D 602.
            Site.Sql("delete from trades where clientcode like 'Q6%'; delete from ledger where clientcode like 'Q6%' or narration like 'Sub-brokerage%'; " +
                "delete from settlementmaster where exchangecode = 'Q6X'; delete from clientmaster where clientcode like 'Q6%'; delete from dematinout where clientcode like 'Q6%'; " +
                "delete from clientmargin where clientcode like 'Q6%'; delete from subbrokvariation where subbrokercode like 'Q6S%'; " +
                "insert into clientmaster (firmnumber, clientcode, clientname, branchcode) values ('01', 'Q6C1', 'Q6 One', 'Q6B'), ('01', 'Q6C2', 'Q6 Two', 'Q6B'); " +
                "insert into settlementmaster (firmnumber, exchangecode, booktypecode, settlementno, startdate, enddate, payindate) values " +
                "('01', 'Q6X', 'N', :s, :d, :d, :d), ('01', 'Q6X', 'D', :s + 1, :d, :d, :d); " +
                "insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate, brokerage) " +
                "values ('01', 'Q6X', 'N', :s, :d, 'Q6C1', 'Q6S', :q, 100, :b)", ":s", settlement, ":d", Day, ":q", quantity, ":b", brokerage);
        }

        [Fact]
        public void AutoBookTypeTransfer()
        {
            Reset(601);
            // Settlement 602 is the book D one and 601 the book N one created by Reset(601).
            var r = Call("getAutobooktypetransfer", "tcMainDematsettlementfilter", "602", "tcCashsettlementfilter", "601", "tdTransactionDate", Day);
            // Expected line: client, scrip, from settlement, to settlement and quantity 10.
            Assert.Contains("Q6C1,Q6S,601,602,10", File.ReadAllText(Site.DownloadFile(r.Value("tcFileName1"))));
            // Both file names returned by the get call are handed to the save, so the get must run
            // first.
            Assert.Equal("1 trades of 1 deliveries moved", Call("SaveAutobooktypetransfer", "tcDelFilename", r.Value("tcFileName1"), "tcToBeDelFilename", r.Value("tcFileName2"),
                "tdExecutionDate", Day, "tdDoExecutionDate", Day, "tdTransactionDate", Day).Value("SaveAutobooktypetransferResult"));
            // After the save the trade sits in book D of settlement 602 instead of book N of 601.
            Assert.Equal("D602", Site.Sql("select booktypecode || settlementno from trades where clientcode = 'Q6C1'").Rows[0][0]);
        }

        [Fact]
        public void ExchangeObligation()
        {
            Reset(603, 10);
            // loExchange is sent as a list; the expected obligation 1000 is the trade's 10 at 100.
            DataRow row = Table("getExchObligationData", "loExchange", new List<string> { "Q6X" }, "tdStartDate", Day, "tdEndDate", Day, "tnIncludeCustodian", 1).Rows[0];
            Assert.Equal(603, Convert.ToInt32(row["settlementno"]));
            Assert.Equal(1000m, Convert.ToDecimal(row["obligation"]));
        }

        [Fact]
        public void BrokerTally()
        {
            Reset(605, 10, 25);
            // Two bill entries for broker account Q6BRK: -25 on exchange Q6X and -4 on Q6Y.
            Site.Sql("insert into ledger (firmnumber, voucherdate, clientcode, amount, vouchertype, branchcode, exchangecode) values ('01', :d, 'Q6BRK', -25, 'BL', 'Q6B', 'Q6X'), ('01', :d, 'Q6BRK', -4, 'BL', 'Q6B', 'Q6Y')", ":d", Day);
            // With the cash filter at Q6X only the -25 entry matches, so billed brokerage 25
            // equals the trade's brokerage 25 and the expected difference is 0.
            DataRow row = Table("getBrokTally", "tdTransactiondate", Day, "tcBillfilter", "BL", "tcLedgerfilter", "Q6BRK", "tcBranchfilter", "Q6B", "tcCashfilter", "Q6X", "tnIncludecustodian", 1).Rows[0];
            Assert.Equal(25m, Convert.ToDecimal(row["billedbrokerage"]));
            Assert.Equal(0m, Convert.ToDecimal(row["difference"]));
        }

        [Fact]
        public void UltimateDelivery()
        {
            Reset(607);
            // Adds a book W settlement with the same number 607, a W sale of 4 in product Q6P, and
            // demat moves of 6 out on N, 4 in on W and 2 out with no book type.
            Site.Sql("insert into settlementmaster values ('01', 'Q6X', 'W', 607, :d, :d, :d); insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate, productcode) " +
                "values ('01', 'Q6X', 'W', 607, :d, 'Q6C1', 'Q6S', -4, 100, 'Q6P'); insert into dematinout (firmnumber, exchangecode, booktypecode, settlementno, transdate, clientcode, scripcode, trantype, quantity) " +
                "values ('01', 'Q6X', 'N', 607, :d, 'Q6C1', 'Q6S', 'O', 6), ('01', 'Q6X', 'W', 607, :d, 'Q6C1', 'Q6S', 'I', 4), ('01', 'Q6X', null, 607, :d, 'Q6C1', 'Q6S', 'O', 2)", ":d", Day);
            // With only mismatches requested, a single row is expected, with due quantity 10 from
            // the N purchase and net quantity 2.
            DataTable rows = Table("getNetFinalDelivery", "tcFirmFilter", "01", "tdStartdate", Day, "tcClientfilter", "Q6C1", "tnOnlymismatch", 1, "IsDashBoad", false);
            Assert.Equal(10m, Convert.ToDecimal(Assert.Single(rows.Rows.Cast<DataRow>())["dueqty"]));
            Assert.Equal(2m, Convert.ToDecimal(rows.Rows[0]["netqty"]));
            // Restricted to product group Q6P, the single row expected has net quantity 0.
            rows = Table("getNetFinalDelivery", "tcFirmFilter", "01", "tdStartdate", Day, "tcClientfilter", "Q6C1", "tnProductgroup", 1, "_ProductFilter", "Q6P", "IsDashBoad", false);
            Assert.Equal(0m, Convert.ToDecimal(Assert.Single(rows.Rows.Cast<DataRow>())["netqty"]));
        }

        [Fact]
        public void ClientSpanMargin()
        {
            Reset(609);
            // Margin 100 three days before Day and 150 on Day.
            Site.Sql("insert into clientmargin values ('01', 'Q6C1', :p, 100), ('01', 'Q6C1', :d, 150)", ":p", Day.AddDays(-3), ":d", Day);
            // The previous date is one day back, where the latest margin on or before it is the
            // 100; the span margin on Day is 150.
            DataRow row = Table("getClientSpanMargin", "Transactiondate", Day, "Angleselection", 3, "Clientfilter", "Q6C1", "Previousdate", Day.AddDays(-1), "tlBrowseData", true).Rows[0];
            Assert.Equal(150m, Convert.ToDecimal(row["spanmargin"]));
            Assert.Equal(100m, Convert.ToDecimal(row["previousmargin"]));
        }

        [Fact]
        public void SubBrokeragePosting()
        {
            Reset(611);
            // Both Q6SB and Q6SU take 10 on Q6C1's Q6X business, but only Q6SB has a remissier
            // master row with a registration value.
            Site.Sql("insert into subbrokvariation values ('01', 'Q6SB', 'Q6C1', 'Q6X', 10), ('01', 'Q6SU', 'Q6C1', 'Q6X', 10); delete from remissiermaster where remissiercode like 'Q6%'; " +
                "insert into remissiermaster values ('01', 'Q6SB', '', '', 'INZ6')");
            // Each uploaded line is client, exchange and amount separated by pipes.
            string file = Site.Upload("q6brok.txt", "Q6C1|Q6X|1000");
            // With registered sub-brokers only, one sub-broker counts, and its share 100.00
            // matches 10 percent of 1000.
            Assert.Equal("1 sub-brokers, share 100.00", Call("getSubBrokerage", "FileName", file, "tnEntirebranch", 1, "tnRegisteredsubroker", 1, "mResult", "").Value("mResult"));
            Call("UpdateSubBrokPosting", "tcSubBrokFile", file, "tcBrokPostingFile", "q6post.csv", "tnEntirebranch", 1, "tnRegisteredsubroker", 1, "tnTdspercentage", 5, "tcTdsperaccount", "Q6TDS", "tdStartdate", Day, "tdEnddate", Day);
            // TDS at 5 percent of the 100 share is 5, so the sub-broker's ledger sums to -95 and
            // the TDS account Q6TDS to -5.
            Assert.Equal(-95m, Convert.ToDecimal(Site.Sql("select sum(amount) from ledger where clientcode = 'Q6SB'").Rows[0][0]));
            Assert.Equal(-5m, Convert.ToDecimal(Site.Sql("select sum(amount) from ledger where clientcode = 'Q6TDS'").Rows[0][0]));
        }

        [Fact]
        public void RunningBalanceInterest()
        {
            Reset(613);
            Site.Sql("insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', :d, 'Q6C2', 3650)", ":d", Day);
            // Ten days counted inclusively from Day to Day plus 9, at an interest rate of 10.
            var criteria = new RunningBalanceCriteria { FromDate = Day, ToDate = Day.AddDays(9), InterestRate = 10 };
            // 3650 × 10% × 10 / 365 = 10, the expected interest for Q6C2.
            Assert.Equal(10m, Convert.ToDecimal(Table("getInterestCalculation", "objRunningBalanceCriteria", criteria, "tcClientFilter", "Q6C2").Rows[0]["interest"]));
        }
    }
}
