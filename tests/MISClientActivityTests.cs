/*
 * Checks client-activity reports against rows seeded relative to one fixed Day. Trades and ledger
 * postings are placed a given number of days back, so each expected figure follows from simple day
 * arithmetic. Clients wipes every M7 trade, posting and client before inserting, so it must run
 * before a test's Trade and Post calls. Row picks the one result row for a prefix and fails if
 * there are none or several.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    /// <summary>MISReportsService: dormant clients, NAV, pledges, books of accounts, audit.</summary>
    public class MISClientActivityTests
    {
        const string Svc = "Services/MISReportsService.svc";
        static readonly DateTime Day = new DateTime(2026, 6, 30);

        static void Clients(params string[] codes)
        {
            // Wipes by prefix, not by the given codes, so rows left by other tests in this class
            // are cleared too.
            Site.Sql("delete from trades where clientcode like :p; delete from ledger where clientcode like :p; delete from clientmaster where clientcode like :p", ":p", "M7%");
            foreach (string c in codes)
                Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname) values ('01', :c, :c)", ":c", c);
        }

        static void Trade(string client, int back, int qty, int rate)
        {
            // back is the number of days before Day.
            Site.Sql("insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'NSE', :d, :c, 'M7S', :q, :r)",
                ":d", Day.AddDays(-back), ":c", client, ":q", qty, ":r", rate);
        }

        static void Post(string client, int back, int amount)
        {
            // Every posting gets voucher type M7JV, which the books test selects on.
            Site.Sql("insert into ledger (firmnumber, voucherdate, clientcode, amount, vouchertype) values ('01', :d, :c, :a, 'M7JV')", ":d", Day.AddDays(-back), ":c", client, ":a", amount);
        }

        static DataRow Row(XElement x, string name, string column, string prefix)
        {
            // Single throws unless exactly one row matches.
            return x.Unzip<DataTable>(name).Rows.Cast<DataRow>().Single(r => r[column].ToString().StartsWith(prefix));
        }

        [Fact]
        public void Dormant()
        {
            Clients("M7D1", "M7D2");
            Trade("M7D1", 100, 1, 10);
            Trade("M7D2", 10, 1, 10);
            // With a 90-day limit, the trade 100 days back makes M7D1 dormant, while M7D2 traded
            // 10 days back and is skipped.
            var reply = Site.Call(Svc, "getDormantaccountdetails", Site.Login(), "ldTranDate", Day, "tnTotaldays", 90, "tnIncludepreviousyear", 1, "tldormant", true);
            DataRow row = Row(reply, "getDormantaccountdetailsResult", "clientcode", "M7D");
            Assert.Equal("M7D1 100", row["clientcode"] + " " + row["idledays"]);
            Assert.Contains("M7D1", System.IO.File.ReadAllText(Site.DownloadFile(reply.Value("tcDormantAccfile"))));
        }

        [Fact]
        public void NavRates()
        {
            // The old M7S0 rate is five days back, outside the one-day window read later.
            Site.Sql("delete from navrate where schemecode like 'M7%'; insert into navrate values ('01', :d, 'M7S0', 'old', 1)", ":d", Day.AddDays(-5));
            // Scheme codes are built from the rate, so each rate gets its own scheme.
            var navs = new[] { 10.5, 20.25 }.Select(r => new NAVRateUpdateSC { NAVDATE = Day, SCHEMECODE = "M7S" + r, NAVRATE = r }).ToList();
            Assert.Equal("2 NAV rate(s) saved", Site.Call(Svc, "InsertNavDetails", Site.Login(), "lstNav", navs).Value("InsertNavDetailsResult"));
            var got = Site.Call(Svc, "GetNavDetails", Site.Login(), "tdStartDate", Day.AddDays(-1), "tdEndDate", Day)
                .Unzip<List<NAVRateUpdateSC>>("GetNavDetailsResult").Where(n => n.SCHEMECODE.StartsWith("M7"));
            // Rates come back in the order of the two inserted schemes.
            Assert.Equal(new[] { 10.5, 20.25 }, got.Select(n => n.NAVRATE));
        }

        [Fact]
        public void PledgeProposal()
        {
            Clients("M7P1");
            Trade("M7P1", 3, 10, 150);
            Post("M7P1", 1, 1000);
            DataRow row = Row(Site.Call(Svc, "GetPldgeUnPledgeDetails", Site.Login(), "tdTransdate", Day, "tdMarketdate", Day, "tdSpandate", Day), "GetPldgeUnPledgeDetailsResult", "clientcode", "M7P");
            // Shares bought at 150 against a 1000 debit: 6 × 150 = 900 falls short and 7 × 150 =
            // 1050 covers it, matching the expected 7 and 1050.
            Assert.Equal("7 1050", $"{row["quantity"]:0} {row["value"]:0}");
        }

        [Fact]
        public void BooksOfAccounts()
        {
            Clients("M7B1");
            Post("M7B1", 2, 500);
            Post("M7B1", 1, -200);
            // Sixty days back, outside the 30-day window.
            Post("M7B1", 60, 900);
            var books = Site.Call(Svc, "getInspBookofAccounts", Site.Login(), "tdStartDate", Day.AddDays(-30), "tdEndDate", Day)
                .Unzip<List<InspBookofAcctsSC>>("getInspBookofAccountsResult").Single(b => b.VOUCHERTYPE == "M7JV");
            // Two entries fall in range: 500 as debit and -200 shown as 200 credit.
            Assert.Equal((2L, 500.0, 200.0), (books.ENTRIES, books.DEBIT, books.CREDIT));
        }

        [Fact]
        public void TransactionAudit()
        {
            Site.Sql("delete from auditdatabase where accountcode like 'M7%'");
            // The cross join gives four rows: firms 01 and 02, each with settlements 5 and 6.
            Site.Sql("insert into auditdatabase (auditdate, firmnumber, tablename, accountcode, exchangecode, booktypecode, settlementno) select :d, f, 'clientbrokerage', 'M7T1', 'NSE', 'N', " +
                "generate_series(5, 6) from unnest(array['01', '02']) f", ":d", Day);
            var reply = Site.Call(Svc, "getAuditTransactionChanges", Site.Login(), "vAuditStartDate", Day, "vAuditEndDate", Day, "vAccountFilter", "M7T1",
                "vAcctorOperator", 1, "vSettlementFilter", "NSE|N|5");
            // Row's Single requires exactly one of the four rows to pass the settlement and
            // account filters, and its settlement must be 5.
            Assert.Equal(5, Row(reply, "getAuditTransactionChangesResult", "accountcode", "M7")["settlementno"]);
            // The client brokerage audit takes its filters as one parameter object and must return
            // two rows for M7T1.
            Assert.Equal(2, Site.Call(Svc, "getAuditClBrok", Site.Login(), "param", new AuditClBrokerageparam { StartDate = Day, EndDate = Day, ClientCode = "M7T1" }).Unzip<DataTable>("getAuditClBrokResult").Rows.Count);
        }

        [Fact]
        public void RMClientDetails()
        {
            Clients("M7R1");
            // Two managers in branch M7; the client is assigned M7B, whose name is B.
            Site.Sql("update clientmaster set branchcode = 'M7', rmcode = 'M7B' where clientcode = 'M7R1'; delete from relationshipmaster where rmcode like 'M7%'; " +
                "insert into relationshipmaster values ('01', 'M7A', 'A', 'M7'), ('01', 'M7B', 'B', 'M7')");
            // The client code is uploaded as a file, and the operation receives that file's name.
            Assert.Equal("B", Row(Site.Call(Svc, "GetRMClientDetails", Site.Login(), "fileName", Site.Upload("m7rm", "M7R1")), "GetRMClientDetailsResult", "clientcode", "M7")["rmname"]);
        }
    }
}
