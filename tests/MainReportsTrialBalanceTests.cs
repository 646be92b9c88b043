/*
 * Exercises the main-reports service against a live database. Each test seeds rows whose codes
 * start with G3 and calls an operation through a logged-in session, always passing the April 2026
 * period. It then decodes the returned table and compares the chosen columns as one joined string.
 * xUnit builds a new instance for each test, so the constructor clears G3 rows from six tables
 * before every test.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    public class MainReportsTrialBalanceTests
    {
        const string Svc = "Services/MainReportsService.svc";
        /// <summary>
        /// These name/value pairs are put ahead of every Call's arguments. Ledger rows dated
        /// outside 1–30 April 2026, such as the May and March entries below, are expected to be
        /// left out of the results.
        /// </summary>
        static readonly object[] April = { "tdStartdate", new DateTime(2026, 4, 1), "tdEnddate", new DateTime(2026, 4, 30) };

        /// <summary>
        /// Rows are joined by ';' and columns by '|'. The result element's name comes from the
        /// reply's name, so getProfitlossResponse is read at getProfitlossResult. Decimals use the
        /// 0.## format, so 750.00 prints as 750.
        /// </summary>
        static string Rows(XElement reply, params string[] columns)
        {
            return string.Join(";", reply.Unzip<DataTable>(reply.Name.LocalName.Replace("Response", "Result")).Rows.Cast<DataRow>()
                .Select(r => string.Join("|", columns.Select(c => r[c] is decimal ? ((decimal)r[c]).ToString("0.##") : r[c]))));
        }

        /// <summary>
        /// April is concatenated first, so callers must also pass their arguments as alternating
        /// names and values.
        /// </summary>
        static XElement Call(string operation, params object[] args)
        {
            return Site.Call(Svc, operation, Site.Login(), April.Concat(args).ToArray());
        }

        public MainReportsTrialBalanceTests()
        {
            // Each delete uses LIKE 'G3%', so it removes only this class's rows and leaves other
            // data alone.
            Site.Sql("delete from ledger where clientcode like 'G3%'; delete from clientmaster where clientcode like 'G3%'; delete from setupaccounts where accountcode like 'G3%'; " +
                "delete from accountgroup where groupcode like 'G3%'; delete from budget where accountcode like 'G3%'; delete from couriermaster where couriercode like 'G3%'");
        }

        [Fact]
        public void SummaryAndFileGiveEachBalance()
        {
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'G3TB1', 'G3 one'), ('01', 'G3TB2', 'G3 two'); " +
                "insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-04-05', 'G3TB1', 1000), ('01', '2026-04-20', 'G3TB1', -250), " +
                "('01', '2026-05-03', 'G3TB1', 9999), ('01', '2026-04-10', 'G3TB2', -400)");
            // G3TB1 is 1000 − 250 = 750 in the debit column, and its 9999 May entry is excluded.
            // G3TB2's −400 shows as 400 in the credit column.
            Assert.Equal("G3TB1|750|0;G3TB2|0|400", Rows(Call("getFinancialsummary", "tcMainstring", "G3TB"), "accountcode", "debit", "credit"));
            // The last descendant of the reply holds the name of the generated file, which is then
            // downloaded and read.
            string text = File.ReadAllText(Site.DownloadFile(Call("getDosFile", "tcMainstring", "G3TB", "ctxtFilename", "g3tb.csv").Descendants().Last().Value));
            // In the file, credits keep their sign (−400). The pattern [^G]* allows any text
            // between the two rows.
            Assert.Matches("G3TB1,G3 one,750[^G]*G3TB2,G3 two,-400", text);
        }

        [Fact]
        public void ProfitLossIsIncomeLessExpense()
        {
            Site.Sql("insert into accountgroup (firmnumber, groupcode, groupname, grouptype) values ('01', 'G3INC', 'G3 income', 'I'), ('01', 'G3EXP', 'G3 expense', 'E'); " +
                "insert into setupaccounts (firmnumber, accountcode, groupcode) values ('01', 'G3FEE', 'G3INC'), ('01', 'G3RENT', 'G3EXP'); " +
                "insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-04-08', 'G3FEE', -5000), ('01', '2026-04-09', 'G3RENT', 1200), ('01', '2026-03-09', 'G3RENT', 700)");
            // G3FEE's −5000 is income and shows as 5000. G3RENT's April 1200 shows as −1200, and
            // its March 700 is excluded. NET is 5000 − 1200 = 3800.
            Assert.Equal("G3EXP|-1200;G3INC|5000;NET|3800", Rows(Call("getProfitloss", "tcMainstring", "G3"), "groupcode", "amount"));
        }

        [Fact]
        public void JournalBySeriesAndBudgets()
        {
            Site.Sql("insert into ledger (firmnumber, voucherno, vouchertype, voucherdate, clientcode, amount, seriescode) values " +
                "('01', 'A1', 'JV', '2026-04-03', 'G3JV1', 300, 'G3A'), ('01', 'B1', 'JV', '2026-04-04', 'G3JV2', 500, 'G3B')");
            // Only the voucher in series G3A comes back.
            Assert.Equal("A1|300", Rows(Call("getJournalvoucherRefresh", "tcSubstring", "G3A"), "voucherno", "debit"));
            Site.Upload("g3budget.txt", "G3RENT|1000|1100", "G3FEE|2000");
            // The uploaded file has three figures on two lines, one of which holds two figures,
            // and all three are reported saved.
            Assert.Equal("3 budget figure(s) saved", Site.Call(Svc, "SaveBudget", Site.Login(), "tcFilename", "g3budget.txt", "inapplybudget", 1, "icstartmonth", "2026-04").Value("SaveBudgetResult"));
            var param = new Model.ModTurnoverSC { ClientFilter = "G3RENT", StartDate = new DateTime(2026, 5, 1), EndDate = new DateTime(2026, 12, 31) };
            // Budgets were applied from April, and the test expects the second figure, 1100, for
            // the window from May to December.
            Assert.Equal("G3RENT|1100", Rows(Site.Call(Svc, "getBudgetDetails", Site.Login(), "Param", param), "accountcode", "budget"));
        }

        [Fact]
        public void CourierSearchByName()
        {
            Site.Sql("insert into couriermaster values ('G3C1', 'G3 Bluefly Express'), ('G3C2', 'G3 Speedpost')");
            // The lowercase filter "bluefly" matches "G3 Bluefly Express", so the search ignores
            // case.
            Assert.Equal("G3C1", Rows(Site.Call(Svc, "getCourierMasterSearch", Site.Login(), "tcFilterString", "bluefly"), "couriercode"));
        }
    }
}
