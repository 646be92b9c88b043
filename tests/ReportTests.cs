/*
 * Exercises the reporting and look-up operations of Service1.svc against fixed seed data. Each
 * test calls an operation through Site.Call with a fresh login and alternating parameter names and
 * values. It then reads the result back as a table, a text value or a written file, and checks
 * figures traced from the seeded trades, ledger and settlement rows. The constructor reseeds
 * before every test, so no test depends on another having run first.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Service1: the reports and the settlement/date look-ups.</summary>
    public class ReportTests
    {
        const string Svc = "Service1.svc";
        static readonly DateTime May4 = new DateTime(2026, 5, 4), May31 = new DateTime(2026, 5, 31);

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test. Only rows
        /// whose client code starts with R are removed from the shared trade, ledger and client
        /// tables. The settlement, holiday, setup and ageing tables are emptied entirely, so only
        /// the rows seeded here can affect those results.
        /// </summary>
        public ReportTests()
        {
            Site.Sql("delete from trades where clientcode like 'R%'; delete from ledger where clientcode like 'R%'; delete from clientmaster where clientcode like 'R%'");
            Site.Sql("delete from settlementmaster; delete from holidaymaster; delete from setupparameters; delete from debtcrdtanalysis");
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname, branchcode) values ('01', 'R1', 'Ravi Online', 'B1'), ('01', 'R2', 'Rita Desk', 'B2'), ('01', 'R3', 'Ram Idle', 'B1')");
            // R1 gets one online and one offline trade in branch B1 on the first day and R2 one
            // offline trade in B2; R3 gets none, which makes it the only inactive R client.
            Site.Sql("insert into trades (firmnumber, exchangecode, segment, tradedate, clientcode, branchcode, productcode, scripcode, quantity, rate, brokerage, servicetax, stampduty, online) values " +
                "('01', 'NSE', 'CM', '2026-05-04', 'R1', 'B1', 'P1', 'INFY', 10, 1500, 100, 18, 5, true), ('01', 'NSE', 'CM', '2026-05-04', 'R1', 'B1', 'P1', 'INFY', -10, 1550, 40, 7.2, 2, false), " +
                "('01', 'NSE', 'CM', '2026-05-05', 'R2', 'B2', 'P1', 'TCS', 5, 4000, 25, 4.5, 1, false)");
            // R1's entries are +5000 and -1000 and R2's is +300; these drive the ageing, accrued,
            // outstanding and block figures below.
            Site.Sql("insert into ledger (firmnumber, financialyear, voucherdate, clientcode, exchangecode, booktypecode, amount) values " +
                "('01', '2026-2027', '2026-04-01', 'R1', 'NSE', 'N', 5000), ('01', '2026-2027', '2026-05-10', 'R1', 'NSE', 'N', -1000), ('01', '2026-2027', '2026-05-20', 'R2', 'NSE', 'N', 300)");
            Site.Sql("insert into settlementmaster values ('01', 'NSE', 'N', 101, '2026-05-04', '2026-05-04', '2026-05-05', '2026-05-06'), ('01', 'NFO', 'F', 501, '2026-05-04', '2026-05-08', '2026-05-11', '2026-05-12')");
            Site.Sql("insert into holidaymaster values ('NSE', '2026-05-01', 'Maharashtra Day')");
        }

        /// <summary>
        /// Single throws when the code is missing or appears twice, so a duplicated client row
        /// fails the test instead of one copy being picked.
        /// </summary>
        static DataRow Client(DataTable table, string code)
        {
            return table.Rows.Cast<DataRow>().Single(r => (string)r["clientcode"] == code);
        }

        [Fact]
        public void BrokerageOnlineOfflineAndServiceTax()
        {
            // The branch filter B1 leaves R2 out; R1's online trade carries brokerage 100 and its
            // offline trade 40, the two values expected.
            var brokerage = Site.Call(Svc, "LD_GetbrokerageOnlineOffline", Site.Login(), "tcFirmfilter", "01", "tdStartdate", May4, "tdEnddate", May31, "tcBranchFilter", "B1", "p_Error", "", "p_Date", "");
            DataRow r1 = Client(brokerage.Unzip<DataTable>("LD_GetbrokerageOnlineOfflineResult"), "R1");
            Assert.Equal(new[] { 100m, 40m }, new[] { (decimal)r1["onlinebrokerage"], (decimal)r1["offlinebrokerage"] });

            var tax = Site.Call(Svc, "LD_GetServicetaxPayable", Site.Login(), "tdFromdate", May4, "tdTodate", May31, "tcScripcharges", "Y", "tcTrxCharges", "N", "tcSebifees", "N", "tcMultifirm", "01", "p_Error", "", "p_Date", "");
            DataTable rows = tax.Unzip<DataTable>("LD_GetServicetaxPayableResult");
            // 37.7 matches the three service-tax amounts 18 + 7.2 + 4.5 = 29.7 plus their stamp
            // duties 5 + 2 + 1 = 8, over both branches since this call has no branch filter; with
            // tcSebifees set to N no sebifees column is expected.
            Assert.Equal(37.7m, (decimal)rows.Select("exchangecode = 'NSE' and segment = 'CM'")[0]["total"]);
            Assert.False(rows.Columns.Contains("sebifees"));
        }

        [Fact]
        public void InactiveClientsAndTradingStatistics()
        {
            var inactive = Site.Call(Svc, "LD_Clientinactive", Site.Login(), "tnEntiredate", 0, "tdStartdate", May4, "tdEnddate", May31, "tnEntirebranch", 1, "tdTodaydate", May31,
                "tcFirmnumber", "01", "tcOperationType", "VIEW", "p_Error", "", "tnAcrosssegment", 1);
            // Other clients may exist in the table, so only R codes are compared, and R3 is
            // expected alone.
            Assert.Equal(new[] { "R3" }, inactive.Unzip<DataTable>("LD_ClientinactiveResult").Rows.Cast<DataRow>().Select(r => (string)r["clientcode"]).Where(c => c.StartsWith("R")).ToArray());

            var stats = Site.Call(Svc, "LD_TradingStatistics", Site.Login(), "tdStartdate", May4, "tdEnddate", May31, "tcSegment", "CM", "tcFirmnumber", "01",
                "tcOperationType", "EXPORT", "tcFilePath", @"C:\Reports\stats-t.csv", "tnAcrosssegment", 0, "p_Error", "");
            // With EXPORT the result is just the file name, not the given path; 30500 is R1's
            // turnover, 10 × 1500 + 10 × 1550, with the sold quantity counted as positive.
            Assert.Equal("stats-t.csv", stats.Element("LD_TradingStatisticsResult").Value);
            Assert.Contains(File.ReadAllLines(Site.DownloadFile("stats-t.csv")), l => l.Contains("R1") && l.Contains(",30500"));
        }

        [Fact]
        public void DebitCreditAgeingWithPayinDatesAndSave()
        {
            // The two ageing bands are 0-30 and 31-60 days back from the transaction date.
            object[] args = { "tdTransactiondate", May31, "tnTotaldays1", 30, "tnTotaldays2", 60, "tcFirmnumber", "01", "tcFinancialyear", "2026-2027", "lcXmlFileName", "ageing-t.csv", "p_Error", "" };
            var analysis = Site.Call(Svc, "getDebtCredtAnalysis", Site.Login(), args);
            DataRow r1 = Client(analysis.Unzip<DataTable>("GridData"), "R1");
            // Balance is 5000 - 1000 = 4000; the -1000 entry lies 21 days before the transaction
            // date and lands in 0-30, while the 5000 entry lies exactly 60 days before and is
            // expected in 31-60, so a band's upper bound counts as inside it.
            Assert.Equal(new[] { 4000m, -1000m, 5000m }, new[] { (decimal)r1["balance"], (decimal)r1["0-30"], (decimal)r1["31-60"] });
            Assert.Contains(File.ReadAllLines(Site.DownloadFile(analysis.Element("ExportFile").Value)), l => l.Contains("R2"));
            // No seeded settlement matches this transaction date, so the cash pay-in date comes
            // back empty.
            Assert.Equal("", analysis.Value("tcCashpayindate"));

            // On the settlement's trade day the pay-in dates come from the seeded NSE and NFO
            // settlement rows, in day/month/year form.
            var onPayin = Site.Call(Svc, "Malphodo", Site.Login(), "tdTransactiondate", May4, "tnTotaldays1", 30, "tcFirmnumber", "01", "p_Error", "");
            Assert.Equal("05/05/2026", onPayin.Value("tcCashpayindate"));
            Assert.Equal("11/05/2026", onPayin.Value("tcFopayindateMalphodo"));

            // p_Str holds one record per line with pipe-separated client code, amount and optional
            // remarks; R2's record has no remarks and still counts among the two saved.
            var saved = Site.Call(Svc, "LD_DebtCrdtSave", Site.Login(), "p_Str", "R1|4000|follow up\nR2|300", "tcFirmnumber", "01", "tcFinancialyear", "2026-2027", "dtTrans", May31, "p_Error", "");
            Assert.Equal("2 record(s) saved.", saved.Value("LD_DebtCrdtSaveResult"));
            Assert.Equal("follow up", Site.Sql("select remarks from debtcrdtanalysis where clientcode = 'R1'").Rows[0]["remarks"]);
        }

        [Fact]
        public void SettlementSetupAndDates()
        {
            var settlement = Site.Call(Svc, "getSettlementmaster", Site.Login(), "tcFirmnumber", "01", "tcExchangecode", "NSE", "tcBooktypecode", "N", "tnSettlement", 101, "p_Error", "");
            Assert.Equal(101, settlement.Unzip<DataTable>("getSettlementmasterResult").Rows[0]["settlementno"]);

            // The constructor empties setupparameters, so the parameter is inserted here just
            // before it is read.
            Site.Sql("insert into setupparameters values ('01', '2026-2027', 'MarginPercent', '20')");
            var setup = Site.Call(Svc, "getsetupparameters", Site.Login(), "tcFirmnumber", "01", "tcFinancialyear", "2026-2027", "p_Error", "");
            Assert.Equal("20", setup.Unzip<DataTable>("getsetupparametersResult").Rows[0]["parametervalue"]);

            // The date passed is the seeded NSE holiday, which falls just before a weekend, so the
            // expected corrected date is the following Monday.
            Assert.Equal("2026-05-04T00:00:00", Site.Call(Svc, "GetCorrectDate", Site.Login(), "p_tdTransactiondate", new DateTime(2026, 5, 1)).Value("GetCorrectDateResult"));
            var dates = Site.Call(Svc, "GetDate", Site.Login(), "tdTransactiondate", May4);
            // GetDate is expected to give the same two pay-in dates as Malphodo for the same trade
            // day.
            Assert.Equal(new[] { "05/05/2026", "11/05/2026" }, new[] { dates.Value("GetDateResult"), dates.Value("FOPayindate") });
        }

        [Fact]
        public void AccruedRealizedAndSebiBlock()
        {
            // The period covers both R1 entries: +5000 is expected as accrued, -1000 as realized
            // 1000, and their net 4000 as outstanding.
            var accrued = Site.Call(Svc, "Accruedrealized", Site.Login(), "tnEntireexchange", 1, "tnEntirebooktype", 1, "tdStartdate", new DateTime(2026, 4, 1), "tdEnddate", May31);
            DataRow r1 = Client(accrued.Unzip<DataTable>("AccruedrealizedResult"), "R1");
            Assert.Equal(new[] { 5000m, 1000m, 4000m }, new[] { (decimal)r1["accrued"], (decimal)r1["realized"], (decimal)r1["outstanding"] });

            var block = Site.Call(Svc, "Sebiblocknewpurchase", Site.Login(), "tcFirmfilter", "01", "lcXmlFileName", "", "tdFinancedate", new DateTime(2026, 5, 1));
            DataTable blocked = block.Unzip<DataTable>("SebiblocknewpurchaseResult");
            // R1's block amount equals its ledger net of 4000, and R2 is expected to have no row
            // at all.
            Assert.Equal(4000m, (decimal)Client(blocked, "R1")["blockamount"]);
            Assert.DoesNotContain(blocked.Rows.Cast<DataRow>(), r => (string)r["clientcode"] == "R2");
        }
    }
}
