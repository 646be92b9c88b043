/*
 * Tests QweryDataService reports on cash-segment quantities, cost, jobbing against delivery,
 * portfolio value, actual profit, bills, global positions and margins. Trades rebuilds a single
 * client from scratch and inserts one trade per "segment,quantity,rate" string. All of these
 * trades fall on Day, exchange Q2X, settlement 7 and scrip Q2S, and a negative quantity is a sale.
 * Tests then add ledger, margin or position rows and check either the first row of a zipped result
 * table, through Row, or a file written to the download folder.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class CashSegmentAndMarginTests
    {
        /// <summary>
        /// Every seeded trade is dated on this day, and most reports cover Day to Day.
        /// </summary>
        static readonly DateTime Day = new DateTime(2026, 6, 1);

        static System.Xml.Linq.XElement Call(string operation, params object[] args)
        {
            return Site.Call("Services/QweryDataService.svc", operation, Site.Login(), args);
        }

        static DataRow Row(string operation, params object[] args)
        {
            // Rows[0] throws if the result table is empty.
            return Call(operation, args).Unzip<DataTable>(operation + "Result").Rows[0];
        }

        /// <summary>Clears the client's rows and makes it, with trades "segment,quantity,rate" on the day.</summary>
        static void Trades(string client, params string[] trades)
        {
            // Removes the client's trades, ledger, margin and master rows, then re-creates the
            // master row named "Name " plus the code, with the address later checked by
            // getAccountaddress. Called with no trade strings, it only resets the client.
            Site.Sql("delete from trades where clientcode = :c; delete from ledger where clientcode = :c; delete from clientmargin where clientcode = :c; delete from clientmaster where clientcode = :c; " +
                "insert into clientmaster (firmnumber, clientcode, clientname, address) values ('01', :c, 'Name ' || :c, 'Q2 Road')", "c", client);
            foreach (string t in trades)
            {
                // Splits into segment, quantity and rate. decimal.Parse reads the numbers using
                // the current culture.
                string[] v = t.Split(',');
                Site.Sql("insert into trades (firmnumber, financialyear, exchangecode, segment, settlementno, tradedate, clientcode, scripcode, quantity, rate) values ('01', '2026-2027', 'Q2X', :s, 7, :d, :c, 'Q2S', :q, :r)",
                    "s", v[0], "d", Day, "c", client, "q", decimal.Parse(v[1]), "r", decimal.Parse(v[2]));
            }
        }

        [Fact]
        public void CashSegmentCumulative()
        {
            Trades("Q2A", "CM,10,10", "CM,-4,12");
            // The client filter is passed here with quotes around the code.
            DataRow row = Row("getCashSegmentDetails", "tdStartdate", Day, "tdEnddate", Day, "tcClientfilter", "'Q2A'");
            // A buy of 10 and a sale of -4 should report 10 bought, 4 sold and 6 net.
            Assert.Equal(new object[] { 10m, 4m, 6m }, new[] { row["buyqty"], row["saleqty"], row["netqty"] });
            Assert.Equal("Name Q2A", Row("getCashSegClientList", "_MainString", "Q2A")["clientname"]);
            var filter = new CashSegmentClientEntitySC { StartDate = Day, EndDate = Day };
            Call("getCashSegmentDosReport", "ClientCode", "Q2A", "objCashSegmentFilterCriteria", filter, "_listParam", new CashSegListParam { FileName = "q2cash.csv" });
            // The CSV line starts with client, name, scrip and the 10 bought.
            Assert.Contains("Q2A,Name Q2A,Q2S,10", File.ReadAllText(Site.DownloadFile("q2cash.csv")));
        }

        [Fact]
        public void GlobalNetPosition()
        {
            Trades("Q2J", "CM,100,50", "FO,2,7");
            Call("getGlobalNetPostionDosReport", "ClientCode", "Q2J", "objCashPlusFilterCriteria", new CashSegmentClientEntitySC { StartDate = Day, EndDate = Day }, "_listParam", new CashSegListParam { FileName = "q2net.csv" });
            // The FO position of 2 is expected in the net-position file under its own segment.
            Assert.Contains("FO,Q2J,Name Q2J,Q2S,2", File.ReadAllText(Site.DownloadFile("q2net.csv")));
        }

        [Fact]
        public void CostBasis()
        {
            Trades("Q2B", "CM,10,10", "CM,10,20");
            // The cost is 10 × 10 + 10 × 20, which gives 300.
            Assert.Equal(300m, Row("getCashSegmentCostBasisDetails", "tdStartdate", Day, "tdEnddate", Day, "tcClientfilter", "Q2B")["cost"]);
        }

        [Fact]
        public void JobbingAndDelivery()
        {
            Trades("Q2C", "CM,10,10", "CM,-4,11");
            DataRow row = Row("getJobbingDelivery", "tdStartdate", Day, "tdEnddate", Day, "tcClientfilter", "Q2C");
            // Of the 10 bought and 4 sold, 4 are expected as jobbing and the remaining 6 as
            // delivery.
            Assert.Equal(new object[] { 4m, 6m }, new[] { row["jobbingqty"], row["deliveryqty"] });
        }

        [Fact]
        public void Portfolio()
        {
            Trades("Q2D", "CM,10,25", "FO,-2,25");
            // Only the CM buy is valued: 10 × 25 = 250. Counting the FO sale of -2 would give a
            // different total.
            Assert.Equal(250m, Row("getPortfolioposition", "tcClientfilter", "Q2D", "tdMarketdate", Day)["value"]);
        }

        [Fact]
        public void ActualProfitLoss()
        {
            Trades("Q2E", "CM,10,10", "CM,-10,12");
            // Another client's sale, which the Q2E filter must exclude.
            Trades("Q2G", "CM,-5,12");
            // This sale falls two days after Day, past EndDate (Day plus one), so it must not
            // count.
            Site.Sql("insert into trades (firmnumber, financialyear, exchangecode, tradedate, clientcode, scripcode, quantity, rate) values ('01', '2026-2027', 'Q2X', '2026-06-03', 'Q2E', 'Q2S', -10, 20)");
            var criteria = new ModTurnoverSC { ExchangeCode = "Q2X", ClientFilter = "Q2E", StartDate = Day, EndDate = Day.AddDays(1) };
            // Single requires exactly one row. The profit is 10 × (12 − 10), which gives 20.
            Assert.Equal(20m, Call("getActualprofitloss", "_ActualprofitlossParam", criteria).Unzip<DataTable>("getActualprofitlossResult").Rows.Cast<DataRow>().Single()["profitloss"]);
        }

        [Fact]
        public void BillInformation()
        {
            Trades("Q2F");
            Site.Sql("insert into ledger (firmnumber, voucherdate, clientcode, exchangecode, booktypecode, settlementno, amount) values ('01', :d, 'Q2F', 'Q2X', 'N', 7, 1234)", "d", Day);
            // The ledger amount of 1234 on Day is expected back as the bill amount.
            Assert.Equal(1234m, Row("getBillsummaryInformation", "MainString", "Q2F", "tdStartDate", Day, "tdEndDate", Day)["billamount"]);
        }

        [Fact]
        public void GlobalPosition()
        {
            Trades("Q2G");
            Site.Sql("delete from globalposition where clientcode = 'Q2G'");
            // Each uploaded line is client|scrip|quantity|rate.
            var reply = Call("getGlobalposadd", "tcXmlfile", Site.Upload("q2pos.txt", "Q2G|Q2S|5|10"));
            Assert.Equal(5m, reply.Unzip<DataTable>("getGlobalposaddResult").Rows[0]["quantity"]);
            DataRow row = Call("getGlobalposadd", "tcXmlfile", Site.Upload("q2pos.txt", "Q2G|Q2S|-2|11", "Q2G|Q2S|-3|12")).Unzip<DataTable>("getGlobalposaddResult").Rows[0];
            // The later sales of -2 and -3 bring 5 down to 0, and the rate stays at the 10 from
            // the first upload rather than 11 or 12.
            Assert.Equal(new object[] { 0m, 10m }, new[] { row["quantity"], row["rate"] });
            Assert.Equal("Q2 Road", Call("getAccountaddress", "tcAccountFilter", "Q2G").Value("getAccountaddressResult"));
        }

        [Fact]
        public void DerivativesPositionSummary()
        {
            Trades("Q2H", "FO,50,20");
            // Gives Q2H a margin of 1000 and a ledger debit of -200 on Day, and the summary is
            // expected to report a violation of 800.
            Site.Sql("insert into clientmargin values ('01', 'Q2H', :d, 1000); insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', :d, 'Q2H', -200)", "d", Day);
            var reply = Call("derpossummary", "tdTransactiondate", Day, "tdFinancedate", Day, "tnOnlyviolation", 1, "tnAllSms", 1);
            DataRow row = reply.Unzip<DataTable>("derpossummaryResult").Select("clientcode = 'Q2H'")[0];
            Assert.Equal(800m, row["violation"]);
            Assert.Contains("800", row["smstext"].ToString());
            // The text of the summary's result element is passed back as cZipFileName to build the
            // NOPL CSV.
            Call("DosFONOPLFileCreation", "cZipFileName", reply.Element("derpossummaryResult").Value, "OutputFileName", "q2nopl.csv");
            Assert.Contains("Q2H,Name Q2H", File.ReadAllText(Site.DownloadFile("q2nopl.csv")));
            Call("OmnenowRisklimitfile", "tcFilepath", "q2risk.txt", "tcDeposxmlfile", Site.Upload("q2dep.txt", "Q2H|1000"), "tcVersionnumber", "V1");
            // The risk file line is version, client and limit, built from the uploaded Q2H|1000
            // deposit.
            Assert.Equal("V1|Q2H|1200", File.ReadAllText(Site.DownloadFile("q2risk.txt")).Trim());
        }

        [Fact]
        public void InitialMarginStatement()
        {
            Trades("Q2I", "FO,1,1");
            Site.Sql("insert into clientmargin values ('01', 'Q2I', :d, 500)", "d", Day);
            DataRow row = Row("getIntialMarginGrid", "tcInitialMarginParam", new InitialMarginParam { TransactionDate = Day, ClientFilter = "Q2I" });
            Assert.Equal(new object[] { 500m, "Q2X" }, new[] { row["marginamount"], row["exchanges"] });
            // Q2 is only a prefix of the client's Q2X exchange, so a null table is expected: the
            // exchange filter must not match by prefix.
            Assert.Null(Call("getIntialMarginGrid", "tcInitialMarginParam", new InitialMarginParam { TransactionDate = Day, ClientFilter = "Q2I", ExchangeCode = "Q2" }).Unzip<DataTable>("getIntialMarginGridResult"));
            // Exactly one product row is expected for Q2X on Day.
            Assert.Single(Call("getExchProductDetails", "tdTransactiondate", Day).Unzip<DataTable>("getExchProductDetailsResult").Select("exchangecode = 'Q2X'"));
            Assert.Equal("CSV", Call("getDosInitialmargin", "tcInitialMarginParam", new InitialMarginParam { TransactionDate = Day, ClientFilter = "Q2I" }, "tcfilename", "q2im.csv").Value("p_OutputType"));
            Assert.Contains("Q2I,Name Q2I,Q2X", File.ReadAllText(Site.DownloadFile("q2im.csv")));
        }
    }
}
