/*
 * Checks client bills, the statement of account and the client lists for confirmations in
 * MainReportsService. Clients recreates clients without trades or ledger entries, and Post adds
 * dated ledger amounts. Rows unzips the result table named after the reply element. Amounts and
 * dates are chosen so that one entry falls outside each requested range.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    /// <summary>MainReportsService: client bills, the statement of account, its confirmations.</summary>
    public class MainReportsStatementTests
    {
        const string Svc = "Services/MainReportsService.svc";

        /// <summary>
        /// Only codes ending in 1 get an email address.
        /// </summary>
        static void Clients(params string[] codes)
        {
            foreach (string c in codes)
                Site.Sql("delete from ledger where clientcode = :c; delete from trades where clientcode = :c; delete from clientmaster where clientcode = :c;" +
                    "insert into clientmaster (firmnumber, clientcode, clientname, email) values ('01', :c, :c, case when :c like '%1' then 'mr1@x.in' end)", ":c", c);
        }

        /// <summary>
        /// dayAmounts holds pairs of a day offset from 1 April 2026 and an amount. Each pair
        /// becomes one ledger entry narrated MR1.
        /// </summary>
        static void Post(string client, params int[] dayAmounts)
        {
            for (int i = 0; i < dayAmounts.Length; i += 2)
                Site.Sql("insert into ledger (firmnumber, voucherdate, clientcode, amount, narration) values ('01', date '2026-04-01' + :d, :c, :a, 'MR1')", ":d", dayAmounts[i], ":c", client, ":a", dayAmounts[i + 1]);
        }

        static DataRow[] Rows(XElement r)
        {
            // A reply element named xResponse holds its table under xResult.
            return r.Unzip<DataTable>(r.Name.LocalName.Replace("Response", "Result")).Rows.Cast<DataRow>().ToArray();
        }

        [Fact]
        public void BillNetMatchesZoomAndTrades()
        {
            Clients("MR1B1");
            Site.Sql("delete from settlementmaster where booktypecode = 'MR'; delete from booktypemaster where booktypecode = 'MR';" +
                "insert into settlementmaster values ('01', 'NSE', 'MR', 9101, date '2026-04-06', date '2026-04-07'); insert into booktypemaster values ('NSE', 'MR', 'MR1 rolling');" +
                "insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate, brokerage, stampduty) values " +
                "('01', 'NSE', 'MR', 9101, date '2026-04-06', 'MR1B1', 'MR1S', 10, 100, 5, 1), ('01', 'NSE', 'MR', 9101, date '2026-04-06', 'MR1B1', 'MR1S', -4, 110, 2, 1)," +
                "('01', 'NSE', 'MR', 9102, date '2026-04-08', 'MR1B1', 'MR1S', 50, 10, 0, 0)");
            // The same arguments drive both the bill and its zoom display.
            object[] args = { "tcExchangecode", "NSE", "tcBooktypecode", "MR", "tnStartsettlement", 9101, "tnEndSettlement", 9101, "tcClientcode", "MR1B1", "tnEntireDates", 1 };
            var bill = Site.Call(Svc, "GetClientBill", Site.Login(), args);
            // Settlement 9101 buys for 1000 and sells for 440, with charges of 5 + 1 + 2 + 1, so
            // the net is 1000 − 440 + 9 = 569. The settlement 9102 trade is excluded.
            Assert.Equal(569m, Convert.ToDecimal(Rows(bill).Single()["net"]));
            Assert.Contains("MR1B1", System.IO.File.ReadAllText(Site.DownloadFile(bill.Value("XmlFilename"))));
            var zoom = Site.Call(Svc, "getoleBilldisplay", Site.Login(), args);
            Assert.Equal("569.00", zoom.Value("BillZoomTotalNet"));
            Assert.Equal("MR1 rolling", zoom.Value("BookTypeName"));
        }

        [Fact]
        public void StatementRunsFromOpeningToClosing()
        {
            Clients("MR1S1", "MR1S2");
            // For MR1S1, the entry dated 1 March forms the opening balance and the entry dated 2
            // May is after the end date.
            Post("MR1S1", -31, 100, 4, 250, 9, -80, 31, 500);
            Post("MR1S2", 4, 40);
            var rows = Rows(Site.Call(Svc, "getFinancialStatementGrid", Site.Login(), "tdStartdate", new DateTime(2026, 4, 1), "tdEnddate", new DateTime(2026, 4, 30),
                "tcMainstring", "MR1S", "tcSubstring", "S1", "tnPrintacctwithouttran", 1));
            Assert.Equal(new[] { "Opening Balance", "MR1", "MR1", "Closing Balance" }, rows.Select(r => (string)r["narration"]));
            // The balances run 100, then +250 to 350, then −80 to 270, and 270 closes the
            // statement. Only MR1S1's rows are expected.
            Assert.Equal(new[] { 100m, 350m, 270m, 270m }, rows.Select(r => Convert.ToDecimal(r["balance"])));
        }

        [Fact]
        public void SubFinClientsOfProduct()
        {
            Clients("MR1P1");
            Post("MR1P1", 4, 1200, 5, 50, 6, -300);
            // Only the 1200 entry is tagged with the product.
            Site.Sql("update ledger set productcode = 918001 where clientcode = 'MR1P1' and amount = 1200");
            var rows = Rows(Site.Call(Svc, "getSubFinClientlisttable", Site.Login(), "tdStartDate", new DateTime(2026, 4, 1), "tdEndDate", new DateTime(2026, 4, 30), "tcClientCode", "MR1P1",
                "tcProductfilter", "918001", "tnIgnoreeconfirm", 1));
            // The other two entries are outside the product filter.
            Assert.Equal(1200m, rows.Single()["net"]);
        }

        [Fact]
        public void EmailConfirmationsOnlyForClientsWithAddress()
        {
            Clients("MR1C1", "MR1C2");
            Post("MR1C1", 4, 10);
            Post("MR1C2", 4, 20);
            var rows = Rows(Site.Call(Svc, "getClientEmailInformation", Site.Login(), "tcClientFilter", "MR1C1,MR1C2", "dtStartDate", new DateTime(2026, 4, 1),
                "dtEndDate", new DateTime(2026, 4, 30)));
            // MR1C2 has no email address and is left out.
            Assert.Equal("MR1C1", rows.Single()["clientcode"]);
        }
    }
}
