/*
 * Checks shortage, beneficiary, client control, pledge, register, pool and cash-bank operations of
 * the Qwery data service against a small shared book of trades. Setup clears each Q4 client's rows
 * from eight tables and inserts clients Q4A and Q4B with three trades in scrip Q4S at 100. It then
 * appends the SQL passed as more, so each test adds its own rows in the same batch. Get turns a
 * reply table into a row array, and reports written by the service are fetched through
 * Site.DownloadFile.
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
    public class QweryShortagesAndHoldingsTests
    {
        static XElement Call(string op, params object[] args) => Site.Call("Services/QweryDataService.svc", op, Site.Login(), args);

        /// <summary>
        /// Yields an empty array when Unzip returns null, so a reply without a table reads as no
        /// rows and Single then throws.
        /// </summary>
        static DataRow[] Get(string op, params object[] args) => Call(op, args).Unzip<DataTable>(op + "Result")?.Rows.Cast<DataRow>().ToArray() ?? new DataRow[0];

        /// <summary>
        /// Settlement 2 trades on this day and settlement 1 the day before.
        /// </summary>
        static readonly DateTime Day = new DateTime(2026, 6, 2);

        // Q4A bought 6 Q4S at 100 (settlement 1) and sold 10 (settlement 2); Q4B holds 10 and owes 500
        static void Setup(string more = "")
        {
            // Deletes from each listed table by client prefix Q4 in one batch; more comes after
            // the inserts, so it can refer to the clients and trades just added.
            Site.Sql(string.Concat(new[] { "trades", "ledger", "poatransfer", "dpinstruction", "dematinout", "bentransfer", "clientmargin", "clientmaster" }.Select(t => "delete from " + t + " where clientcode like 'Q4%';")) +
                "insert into clientmaster (firmnumber, clientcode, clientname, email) values ('01', 'Q4A', 'A', 'a@q4.in'), ('01', 'Q4B', 'B', 'b@q4.in'); " +
                "insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'Q4X', 'N', 1, '2026-06-01', 'Q4A', 'Q4S', 6, 100), " +
                "('01', 'Q4X', 'N', 2, '2026-06-02', 'Q4A', 'Q4S', -10, 100), ('01', 'Q4X', 'N', 1, '2026-06-01', 'Q4B', 'Q4S', 10, 100); " + more);
        }

        [Fact]
        public void SoldTenHoldingSixIsFourShort()
        {
            // Adds a later sale of 6 in settlement 3, and a buy of 4 at 500 in settlement 4 that
            // is moved to segment FO.
            Setup("insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'Q4X', 'N', 3, '2026-06-03', 'Q4A', 'Q4S', -6, 100), " +
                "('01', 'Q4X', 'N', 4, '2026-06-03', 'Q4A', 'Q4S', 4, 500); update trades set segment = 'FO' where clientcode = 'Q4A' and settlementno = 4");
            // Filtered to Q4X book N settlement 2, with the market date a day after Day, exactly
            // one row is expected.
            DataRow row = Get("getShortageDelivery", "tcMainstring", "Q4", "tcSettlementfilter", "Q4X|N|2", "tdMarketdate", Day.AddDays(1)).Single();
            // Expected: Q4A sold 10, holds the 6 bought in settlement 1 and is short 4; neither
            // the later sale nor the FO buy changes these.
            Assert.Equal("Q4A 10 6 4", row["clientcode"] + " " + string.Join(" ", new[] { "soldqty", "holding", "shortqty" }.Select(c => ((decimal)row[c]).ToString("0"))));
            string file = Call("GetShortageReportName", "objShortageDeliveryEntity", new ShortageDeliveryEntity { ExchangeCode = "Q4X", BookType = "N", Settlement = 2, tdMarketdate = Day })
                .Value("GetShortageReportNameResult");
            // The downloaded report is matched as text for a shortqty element whose value starts
            // with 4.
            Assert.Contains("<shortqty>4", File.ReadAllText(Site.DownloadFile(file)));
        }

        [Fact]
        public void PoaStockInTwoBeneficiariesValued()
        {
            // Two POA transfers of Q4B's Q4S: kind B of 3 to Q4BEN1 and kind N of 5 to Q4BEN2.
            Setup("insert into poatransfer (firmnumber, kind, clientcode, scripcode, quantity, poadate, targetdpid, targetbenid) values ('01', 'B', 'Q4B', 'Q4S', 3, '2026-06-02', 'IN4', 'Q4BEN1'), " +
                "('01', 'N', 'Q4B', 'Q4S', 5, '2026-06-02', 'IN4', 'Q4BEN2')");
            DataRow[] rows = Get("getStockAcrossBeneficiary", "tdMarketdate", Day, "tnEntireexchange", 1, "tnEntiredp", 1, "tnEntiredate", 1, "tcStartcode", "Q4", "tcEndcode", "Q4Z", "tnEntirescrips", 1);
            // Valued at the rate 100: 3 × 100 = 300 and 5 × 100 = 500, in that row order.
            Assert.Equal("Q4BEN1 300, Q4BEN2 500", string.Join(", ", rows.Select(r => r["targetbenid"] + " " + ((decimal)r["value"]).ToString("0"))));
        }

        [Fact]
        public void ClientControlShowsBalanceMarginAndStock()
        {
            // Ledger 500 and margin 150 for Q4B, who bought 10 at 100, plus a subgroup and copy
            // addresses.
            Setup("insert into ledger (firmnumber, voucherdate, clientcode, exchangecode, amount) values ('01', '2026-06-01', 'Q4B', 'Q4X', 500); " +
                "insert into clientmargin (firmnumber, clientcode, margindate, marginamount) values ('01', 'Q4B', '2026-06-01', 150); " +
                "update clientmaster set subgroupcode = 'Q4G', ccemail = 'c@q4.in', bccemail = 'd@q4.in' where clientcode = 'Q4B'");
            XElement result = Call("ClientControl", "tdEnddate", Day, "tdSpandate", Day, "tdMarketdate", Day, "tnUptodate", 1, "tnEntireZone", 1, "tnEntireRegion", 1, "tnEntirebranch", 1, "tcMainstring", "Q4B");
            DataRow row = result.Unzip<DataTable>("ClientControlResult").Rows.Cast<DataRow>().Single();
            // Expected ledger balance 500, margin 150 and stock 10 × 100 = 1000.
            Assert.Equal("500 150 1000", string.Join(" ", new[] { "ledgerbalance", "margin", "stockvalue" }.Select(c => ((decimal)row[c]).ToString("0"))));
            // With the complete master and subgroup Q4G, only Q4B of the Q4 clients matches.
            Assert.Equal("Q4B", Get("ClientControl", "tnUptodate", 1, "tnCompletemaster", 1, "tcMainstring", "Q4", "tcSubgroupfilter", "Q4G").Single()["clientcode"]);
            Call("GetDosClientControl", "tdEnddate", Day, "tdMarketdate", Day, "tnUptodate", 1, "tnEntireZone", 1, "tnEntireRegion", 1, "tnEntirebranch", 1, "tcFirstExch", "Q4X",
                "tcFilterBy", "D", "tcfilename", "q4control.csv");
            // The first line of the file is expected to contain the exchange given as tcFirstExch.
            Assert.Contains("Q4X", File.ReadLines(Site.DownloadFile("q4control.csv")).First());
            XElement mail = Call("GetClientEmailDetails", "cClientCode", "Q4B").Element("GetClientEmailDetailsResult");
            // The three addresses are matched by local name and must equal the email, ccemail and
            // bccemail columns of Q4B, in that order.
            Assert.Equal("b@q4.in c@q4.in d@q4.in", string.Join(" ", new[] { "ToAddress", "CcAddress", "BccAddress" }.Select(n => mail.Elements().Single(e => e.Name.LocalName == n).Value)));
        }

        [Fact]
        public void PledgeValuedAtLastRate()
        {
            // A pledge request of 4 Q4S under pledge code Q4PL.
            Setup("insert into dpinstruction (firmnumber, kind, requestdate, clientcode, scripcode, quantity, pledgecode) values ('01', 'P', '2026-06-01', 'Q4B', 'Q4S', 4, 'Q4PL')");
            DataRow row = Get("GetPledgeDetails", "tdHoldingupto", Day, "tdMarketdate", Day, "tcPledgefilter", "Q4PL", "tnEntirebranch", 1, "tnEntireregion", 1, "tnEntirezone", 1).Single();
            // 4 at the last rate 100 gives 400.
            Assert.Equal(400m, row["value"]);
        }

        [Fact]
        public void RegisterOfSecuritiesGivesOpeningSalesAndClosing()
        {
            // An FO purchase of another scrip on Day.
            Setup("insert into trades (firmnumber, exchangecode, segment, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'Q4X', 'FO', '2026-06-02', 'Q4A', 'Q4F', 2, 510)");
            XElement result = Call("getregofsec", "tdStartDate", Day, "tdEndDate", Day, "tcClientfilter", "Q4A", "tnEntireProduct", 1);
            DataRow row = result.Unzip<DataTable>("getregofsecResult").Rows[0];
            // Opening 6 from the settlement 1 buy before Day, 10 sold on Day, closing 6 − 10 = −4.
            Assert.Equal("6 10 -4", string.Join(" ", new[] { "opening", "sold", "closing" }.Select(c => ((decimal)row[c]).ToString("0"))));
            // The reply also names a file in lcuccrecofile, which must download to an existing
            // path.
            Assert.True(File.Exists(Site.DownloadFile(result.Value("lcuccrecofile"))));
        }

        [Fact]
        public void PoolHoldingValued()
        {
            // 7 Q4S come into pool account Q4DP / Q4POOL, which is mapped to Q4A's branch, and 2
            // are transferred on Day.
            Setup("insert into dematinout (firmnumber, transdate, clientcode, scripcode, trantype, quantity, dpid, beneficiaryid) values ('01', '2026-06-01', 'Q4A', 'Q4S', 'I', 7, 'Q4DP', 'Q4POOL'); " +
                "update clientmaster set branchcode = 'Q4BR' where clientcode = 'Q4A'; insert into beneficiaryidmap values ('01', 'Q4X', 'Q4BR', 'Q4DP', 'Q4POOL') on conflict do nothing; " +
                "insert into bentransfer (firmnumber, exchangecode, clientcode, scripcode, quantity, transferdate) values ('01', 'Q4X', 'Q4A', 'Q4S', 2, '2026-06-02')");
            DataRow row = Get("getPoolDetails", "param", new PoolDetailsparam { AsOnDate = Day, DpId = "Q4DP" }).Single();
            // The expected 500 matches 7 in less 2 transferred, valued at 100.
            Assert.Equal("Q4POOL 500", row["beneficiaryid"] + " " + ((decimal)row["value"]).ToString("0"));
        }

        [Fact]
        public void CashBankReceiptAndPaymentTotalled()
        {
            // Receipt voucher Q4R of 1000 from Q4A the day before Day, and payment voucher Q4P of
            // 300 to Q4B on Day; only the payment is moved to product 2.
            Setup("insert into ledger (firmnumber, voucherno, voucherdate, clientcode, amount) values ('01', 'Q4R', '2026-06-01', 'Q4BANK', 1000), ('01', 'Q4R', '2026-06-01', 'Q4A', -1000), " +
                "('01', 'Q4P', '2026-06-02', 'Q4BANK', -300), ('01', 'Q4P', '2026-06-02', 'Q4B', 300); update ledger set productcode = 2 where voucherno = 'Q4P'");
            // Both calls share these arguments; product filter 2 keeps only the payment voucher.
            object[] args = { "tcCashbankcode", "Q4BANK", "tdStartdate", Day.AddDays(-1), "tdEnddate", Day, "tnEntirebranch", 1, "tnEntireZone", 1, "tnEntireregion", 1, "tnProductcode", 2 };
            // One row expected: Q4B with receipt 0 and payment 300.
            Assert.Equal("Q4B 0 300", string.Join(", ", Get("getCashBankRefresh", args).Select(r => r["account"] + " " + ((decimal)r["receipt"]).ToString("0") + " " + ((decimal)r["payment"]).ToString("0"))));
            // tcOption M is appended to the shared arguments for the summary.
            XElement summary = Call("getCashBankSummarySC", args.Concat(new object[] { "tcOption", "M" }).ToArray());
            // Net -300 is the bank's side of the payment.
            Assert.Equal(-300m, summary.Unzip<DataTable>("getCashBankSummarySCResult").Rows.Cast<DataRow>().Single()["net"]);
        }
    }
}
