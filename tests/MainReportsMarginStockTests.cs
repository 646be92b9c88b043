/*
 * Checks the margin shortfall, holding statement and bank reconciliation reports of
 * MainReportsService. Clear removes every G6 row from the affected client tables and the G6 banks,
 * then runs the check's own seeding SQL in the same call. Call sends an operation with a fresh
 * login, and Rows unzips a named table from the reply.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    public class MainReportsMarginStockTests
    {
        /// <summary>
        /// 10 December 2026 is used as the end, market and receipt date.
        /// </summary>
        static readonly DateTime Day = new DateTime(2026, 12, 10);

        static XElement Call(string operation, params object[] args)
        {
            return Site.Call("Services/MainReportsService.svc", operation, Site.Login(), args);
        }

        static DataTable Rows(XElement reply, string name)
        {
            return reply.Unzip<DataTable>(name);
        }

        static void Clear(string more)
        {
            // Each listed table is cleared of clients whose codes start with G6 before the extra
            // SQL runs.
            foreach (string table in "clientmaster ledger clientmargin cashequivalent openingstock dematinout poatransfer pledgestock trades".Split(' '))
                Site.Sql("delete from " + table + " where clientcode like 'G6%'");
            Site.Sql("delete from bankmaster where bankcode like 'G6%'; " + more);
        }

        [Fact]
        public void MarginShortfall()
        {
            // G6A needs 1000 margin, has a credit of 300 and has a cash equivalent of 250 with a
            // 20% haircut, which counts as 200. G6B needs 100 against a credit of 500. G6C trades
            // only the commodity exchange G6M.
            Clear(@"insert into clientmaster (firmnumber, clientcode, clientname, segments) values ('01', 'G6A', 'Alpha', null), ('01', 'G6B', 'Beta', null), ('01', 'G6C', 'Gamma', 'G6M');
delete from exchangemaster where exchangecode = 'G6M'; insert into exchangemaster values ('G6M', 'G6 Commodity', 'COM');
insert into clientmargin values ('01', 'G6A', '2026-12-09', 1000), ('01', 'G6B', '2026-12-09', 100), ('01', 'G6C', '2026-12-09', 100);
insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-12-01', 'G6A', -300), ('01', '2026-12-01', 'G6B', -500);
insert into cashequivalent (firmnumber, clientcode, exchangecode, value, haircut, approved) values ('01', 'G6A', 'NSE', 250, 20, true)");
            var reply = Call("Marginexcircall", "tdEnddate", Day, "tdT1receiptsdate", Day, "tdMarketdate", Day, "tdBentopooldate", Day, "tnEntireexchange", 1,
                "tcClientfilter", "G6A,G6B,G6C", "FileMiddleName", "g6", "tnExcludecommodityclients", 1);
            DataTable rows = Rows(reply, "MarginexcircallResult");
            // G6A is short by 1000 − 300 − 200 = 500 and G6B by nothing. G6C is left out because
            // commodity clients are excluded.
            Assert.Equal(new[] { 500m, 0m }, rows.Rows.Cast<DataRow>().Select(r => (decimal)r["shortfall"]));
            // Only the client with a shortfall appears in the detail table.
            Assert.Equal("G6A", Rows(reply, "ClientDet").Rows.Cast<DataRow>().Single()["clientcode"]);
            reply = Call("Margincsvexport", "tdEnddate", Day, "tdMarketdate", Day, "tdBentopooldate", Day, "tcFilepath", "g6margin.csv");
            Assert.Equal("g6margin.csv", reply.Value("tcCsvfile"));
            // The CSV line for G6A ends with its 500 shortfall.
            Assert.Contains(File.ReadAllLines(Site.DownloadFile("g6margin.csv")), l => l.StartsWith("G6A,Alpha") && l.EndsWith(",500.00"));
        }

        [Fact]
        public void HoldingClosingQuantity()
        {
            // G6A opens with 10 of G6S and receives 5 more. The 7 of G6T are outside the scrip
            // filter.
            Clear(@"insert into openingstock values ('01', 'P', 'G6A', 'G6S', 10, 0);
insert into dematinout (firmnumber, transdate, clientcode, scripcode, trantype, quantity) values ('01', '2026-12-05', 'G6A', 'G6S', 'I', 5), ('01', '2026-12-05', 'G6A', 'G6T', 'I', 7)");
            DataRow row = Rows(Call("GetHoldingStatementDetails", "tdStartdate", Day.AddDays(-9), "tdEnddate", Day, "tcScripfilter", "G6S", "tcClientfilter", "G6A"),
                "GetHoldingStatementDetailsResult").Rows.Cast<DataRow>().Single();
            // The closing quantity is 10 opening plus 5 received, which is 15.
            Assert.Equal(new[] { 10m, 5m, 15m }, new[] { row["opening"], row["inqty"], row["closing"] }.Cast<decimal>());
        }

        [Fact]
        public void BankRecoOpenEntries()
        {
            // Cheque 61 is reconciled and cleared on 3 December. Cheque 62 is still open.
            Clear(@"insert into bankmaster (firmnumber, bankcode, bankname) values ('01', 'G6BK', 'Bank');
insert into ledger (firmnumber, voucherdate, clientcode, amount, chequeno, reconciled, clearancedate) values
 ('01', '2026-12-02', 'G6BK', 100, '61', true, '2026-12-03'), ('01', '2026-12-04', 'G6BK', 250, '62', false, null)");
            DataRow row = Rows(Call("getBankreco", "tcBankcode", "G6BK", "tdOpendate", Day, "tnRecomade", 0, "PreFinancialYear", ""), "getBankrecoResult").Rows.Cast<DataRow>().Single();
            Assert.Equal("62", row["chequeno"]);
            // The book balance is 100 + 250 = 350, while the bank has cleared only 100.
            Assert.Equal(new[] { 350m, 100m }, new[] { row["bookbalance"], row["bankbalance"] }.Cast<decimal>());
        }
    }
}
