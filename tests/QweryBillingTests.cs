/*
 * Runs the billing operations for one MTF client, Q3C, in NSE N settlement 301. The operations
 * cover validating and posting bills, contract numbering, bill summaries and their DOS file, SEBI
 * MTF transfers, stock limit checks and turnover. Trades resets the client's trades and ledger,
 * the settlement row and every stock limit, then adds the given trades. Each test's expected
 * figures therefore come only from its own arguments and extra inserts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Model;
using Xunit;

namespace Tests
{
    public class QweryBillingTests
    {
        static readonly DateTime Day = new DateTime(2026, 7, 1);

        static System.Xml.Linq.XElement Call(string operation, params object[] args) =>
            Site.Call("Services/QweryDataService.svc", operation, Site.Login(), args);

        static DataTable Table(string operation, params object[] args) =>
            Call(operation, args).Unzip<DataTable>(operation + "Result");

        /// <summary>Client Q3C (MTF) with trades of scrip Q3S in NSE N settlement 301 on Day: the quantities at rates "qty@rate".</summary>
        static void Trades(params string[] trades)
        {
            // The whole stocklimit table is emptied, not just Q3 rows; scrip and client inserts
            // skip rows that already exist, and the settlement row uses Day for both of its dates.
            Site.Sql("delete from trades where clientcode in ('Q3C', 'Q3O'); delete from ledger where clientcode in ('Q3C', 'Q3O'); delete from settlementmaster where settlementno = 301;" +
                "delete from stocklimit; insert into scripmaster values ('Q3S', 'S3') on conflict do nothing; insert into clientmaster (firmnumber, clientcode, clientname, sebimtf) " +
                "values ('01', 'Q3C', 'C3', true) on conflict do nothing; insert into settlementmaster values ('01', 'NSE', 'N', 301, :d, :d)", ":d", Day);
            // Each 'qty@rate' is split at @ and parsed as decimals, so '-4@110' is a sale of 4 at
            // 110; every trade carries brokerage 1.
            foreach (string trade in trades)
                Site.Sql("insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate, brokerage) " +
                    "values ('01', 'NSE', 'N', 301, :d, 'Q3C', 'Q3S', :q, :r, 1)", ":d", Day, ":q", decimal.Parse(trade.Split('@')[0]), ":r", decimal.Parse(trade.Split('@')[1]));
        }

        [Fact]
        public void BillDataGeneration()
        {
            Trades("10@100", "-4@110");
            var settlement = new BillDataGenerationEntity { ExchangeCode = "NSE", BookTypeCode = "N", Settlement = 301 };
            Assert.Equal("Settlement NSE N 301 may be billed", Call("ValidateBillDataGeneration", "_objBillDataGenerationEntity", settlement).Value("ValidateBillDataGenerationResult"));
            Assert.Equal("Settlement NSE N 301 billed: 1 bill(s) posted", Call("GlobalBillDataGeneration", "_objBillDataGenerationEntity", new List<BillDataGenerationEntity> { settlement })
                .Value("GlobalBillDataGenerationResult"));
            // Buy 10 × 100 = 1000 less sale 4 × 110 = 440 gives 560, plus brokerage 1 on each of
            // the two trades, for 562.
            Assert.Equal(562m, Site.Sql("select amount from ledger where clientcode = 'Q3C' and vouchertype = 'BL'").Rows[0][0]);
            Assert.Equal(true, Table("getSettlementmaster", "tcExchangecode", "NSE", "tcBooktypecode", "N", "tnSettlement", 301, "tdTransactiondate", Day).Rows[0]["billed"]);
            Call("Execute_ContractNumber", "objBillDataGenerationEntity", new List<BillDataGenerationEntity> { settlement });
            // Both trades in the settlement share one contract number.
            Assert.Equal(1L, Site.Sql("select count(distinct contractno) from trades where clientcode = 'Q3C'").Rows[0][0]);
            // Locking the settlement makes ExecuteProcedures refuse it with the locked message.
            Site.Sql("update settlementmaster set locked = true where settlementno = 301");
            Assert.Equal("Settlement NSE N 301 is locked", Call("ExecuteProcedures", "objBillDataGenerationEntity", settlement).Value("ExecuteProceduresResult"));
        }

        [Fact]
        public void BillSummary()
        {
            // Called with no trades only to reset the client and the settlement.
            Trades();
            // All three entries count toward the summary: 1000 − 400 + 100 = 700, including the
            // one dated the day before Day.
            Site.Sql("insert into ledger (firmnumber, voucherdate, clientcode, amount, vouchertype) values ('01', :d, 'Q3C', 1000, 'BL'), ('01', :d, 'Q3C', -400, 'BR'), ('01', '2026-06-30', 'Q3C', 100, 'BL')", ":d", Day);
            var response = Call("BillSummary", "tcLedgersumfilter", "Q3C", "tdLedgerdate", Day, "tdTransactiondate", Day);
            Assert.Equal(700m, response.Unzip<DataTable>("BillSummaryResult").Rows[0]["net"]);
            // The BillSummary result text is passed back so that it is written out as q3bill.csv.
            Call("DosBillSumFileCreation", "cZipFileName", response.Element("BillSummaryResult").Value, "calledFor", "q3bill.csv").Value("DosBillSumFileCreationResult");
            Assert.Contains("Q3C,C3,1000", File.ReadAllText(Site.DownloadFile("q3bill.csv")));
            // Adding bill filter 901 leaves the same net of 700 for Q3C.
            Assert.Equal(700m, Table("BillSummary", "tcBillsumfilter", "901", "tcLedgersumfilter", "Q3C", "tdLedgerdate", Day, "tdTransactiondate", Day).Rows[0]["net"]);
        }

        [Fact]
        public void SebiMtf()
        {
            Trades("10@100");
            // Product 93 is the MTF product the transfer moves trades into.
            Site.Sql("insert into productmaster values (93, 'M3', 'MTF') on conflict do nothing");
            // value 1000 = 10 × 100.
            Assert.Equal(1000m, Table("SebimtfSaudatransfer", "tnProductcode", 93, "tcExchangecode", "NSE", "tcBooktypecode", "N", "tnSettlement", 301).Rows[0]["value"]);
            DataTable moved = Call("SaveSebimtfSaudaothertransfer", "tnProductcode", 93, "tcExchangecode", "NSE", "tcBooktypecode", "N", "tnSettlement", 301, "tcSqbooktypcode", "M",
                "tdVoucherdate", Day, "tcOffsettaccount", "Q3O", "tcVoucherseries", "Q3V").Unzip<DataTable>("SaveSebimtfSaudaothertransferResult");
            Assert.StartsWith("Voucher", (string)moved.Rows[0]["voucher"]);
            // After the transfer, Q3C's trade carries product 93 and book M, and its ledger holds
            // −1000 in series Q3V.
            Assert.Equal("93 M -1000 Q3V", string.Join(" ", Site.Sql("select productcode, booktypecode, (select amount::int || ' ' || seriescode from ledger where clientcode = 'Q3C') from trades where clientcode = 'Q3C'").Rows[0].ItemArray));
            // With the trades moved, the other-transfer list comes back as no table.
            Assert.Null(Table("SebimtfSaudaOthtransfer", "tnProductcode", 93, "tcExchangecode", "NSE", "tcBooktypecode", "N", "tnSettlement", 301));
            Assert.Equal(-1000m, Table("Sebimtfclientreport", "_Param", new ModTurnoverSC { ClientFilter = "Q3C", EndDate = Day }).Rows[0]["ledgerbalance"]);
            Assert.Equal("Q3C", Table("getSEBIMTFClientlist", "_Client", new ModClientlist { MainFilter = "Q3" }).Rows[0]["clientcode"]);
        }

        [Fact]
        public void StockLimits()
        {
            Trades("100@10");
            // Q3C holds 100 Q3S against a limit of 60, and Q3O's sale of 50 is recorded under a
            // separate client.
            Site.Sql("insert into stocklimit values ('01', 'Q3S', '2026-06-01', 60); insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'NSE', :d, 'Q3O', 'Q3S', -50, 10)", ":d", Day);
            // excess 40 = 100 − 60, so Q3O's sale is not netted against Q3C's holding.
            Assert.Equal(40m, Table("getStockLimitViolation", "tcfirmnumber", "01", "tdPOAdate", Day).Rows[0]["excess"]);
            Assert.Contains("Q3S,S3,60", File.ReadAllText(Site.DownloadFile(Call("getStockLimitVioDosFile", "tcfirmnumber", "01", "tdPOAdate", Day, "txtfilename", "q3vio.csv")
                .Element("getStockLimitVioDosFileResult").Value)));
            Assert.Equal(100m, Table("GetStocklimitViewdetails", "dTransactionDate", Day).Rows[0]["holdqty"]);
            // The XML file name is built from the transaction day.
            Assert.Equal("StockLimit01072026.xml", Call("getStockLimitDetails", "tdTransactionDate", Day).Value("tcXmlFileName"));
            Assert.Equal("01", Table("getStocklimitMaster").Rows[0]["firmnumber"]);
        }

        [Fact]
        public void Turnover()
        {
            Trades("10@100", "-4@110");
            var criteria = new ModTurnoverSC { ClientFilter = "Q3C", StartDate = Day, EndDate = Day };
            // Turnover adds both sides: 10 × 100 + 4 × 110 = 1440.
            Assert.Equal(1440m, Table("getClientTurnplusbrok", "_Turnover", criteria).Rows[0]["turnover"]);
            Assert.Contains("Q3C,C3,1440", File.ReadAllText(Site.DownloadFile(Call("getDosClientTurnplusbrok", "_Turnover", criteria, "tcfilename", "q3turn.csv")
                .Value("getDosClientTurnplusbrokResult"))));
            Assert.Equal("C3", Table("getTurnovrClient", "tcClientfilter", "Q3C").Rows[0]["clientname"]);
        }
    }
}
