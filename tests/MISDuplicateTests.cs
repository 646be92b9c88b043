/*
 * Checks duplicate, export and charge reports of the reports service, mostly by reading the files
 * they write and picking lines by client code. Clients makes sure two exchanges exist, one in
 * segment M5 and one in M5Z. It recreates each client with no trades, postings or valuations, so
 * every test starts from its own clean codes. Codes and Lines narrow a table or file to this
 * class's rows, so other data in the shared database cannot disturb the checks.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    public class MISDuplicateTests
    {
        static XElement Call(string op, params object[] a)
        {
            return Site.Call("Services/MISReportsService.svc", op, Site.Login(), a);
        }

        static void Clients(params string[] codes)
        {
            // on conflict do nothing keeps reruns from failing once the exchanges exist.
            Site.Sql("insert into exchangemaster (exchangecode, segment) values ('M5X', 'M5'), ('M5Y', 'M5Z') on conflict do nothing");
            foreach (string c in codes)
                Site.Sql("delete from trades where clientcode = :c; delete from ledger where clientcode = :c; delete from scripvaluation where clientcode = :c; " +
                    "delete from clientmaster where clientcode = :c; insert into clientmaster (firmnumber, clientcode, clientname) values ('01', :c, :c)", ":c", c);
        }

        static void Trade(string c, string e, string d, int q = 1, int r = 100)
        {
            Site.Sql("insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate) values ('01', :e, cast(:d as date), :c, 'M5SCR', :q, :r)",
                ":e", e, ":d", d, ":c", c, ":q", q, ":r", r);
        }

        static string[] Codes(DataTable rows)
        {
            // Sorted so the expected array can be written in code order.
            return rows.Rows.Cast<DataRow>().Select(r => (string)r["clientcode"]).Where(c => c.StartsWith("M5")).OrderBy(c => c).ToArray();
        }

        static string[] Lines(string f, string c)
        {
            // Keeps only the lines that mention the given client code.
            return File.ReadAllLines(Site.DownloadFile(f)).Where(l => l.Contains(c)).ToArray();
        }

        [Fact]
        public void DuplicateEmailListsSharers()
        {
            Clients("M5E1", "M5E2", "M5E3");
            // The two sharers get the same address with a capital M and a trailing space, the
            // third a different one; both sharers are still expected, so the match must see past
            // those differences.
            Site.Sql("update clientmaster set email = case clientcode when 'M5E3' then 'm5other@x.in' else 'M5dup@x.in ' end where clientcode like 'M5E%'");
            Assert.Equal(new[] { "M5E1", "M5E2" }, Codes(Call("DuplicateEmailDetails", "tcFirmfilter", "01").Unzip<DataTable>("DuplicateEmailDetailsResult")));
        }

        [Fact]
        public void OutSourceStaticListsPeriodTraders()
        {
            Clients("M5O1", "M5O2", "M5O3");
            Trade("M5O1", "M5X", "2031-07-05");
            Trade("M5O2", "M5X", "2031-07-06");
            // August trade, outside the July period.
            Trade("M5O3", "M5X", "2031-08-01");
            Assert.Equal(new[] { "M5O1", "M5O2" }, Codes(Call("OutSourceStatic", "tcfirmnumber", "01", "tdFromdate", new DateTime(2031, 7, 1),
                "tdTodate", new DateTime(2031, 7, 31)).Unzip<DataTable>("OutSourceStaticResult")));
            // The client's address is uppercase while the log row is lowercase, with status N and
            // a date inside the period.
            Site.Sql("update clientmaster set email = 'M5O2@X' where clientcode = 'M5O2'; delete from emaillog where toaddress = 'm5o2@x'; " +
                "insert into emaillog (firmnumber, toaddress, sendstatus, sentat) values ('01', 'm5o2@x', 'N', '2031-07-09')");
            // With tnBounceContract 1, exactly one M5O line is expected in the new-format file.
            Assert.Single(Lines(Call("OutSourceStaticnewformat", "tdFromdate", new DateTime(2031, 7, 1), "tdTodate", new DateTime(2031, 7, 31), "tnBounceContract", 1)
                .Value("OutSourceStaticnewformatResult"), "M5O"));
        }

        [Fact]
        public void DalvezoFileHoldsPeriodPostings()
        {
            Clients("M5D1");
            // Two postings in May and one in June, which lies outside the period.
            Site.Sql("insert into ledger (firmnumber, voucherno, voucherdate, clientcode, amount) values ('01', 'M5V1', '2031-05-02', 'M5D1', 150), " +
                "('01', 'M5V2', '2031-05-03', 'M5D1', -40), ('01', 'M5V3', '2031-06-01', 'M5D1', 9)");
            string file = Call("ExportDalvezoInterface", "tcFirmNumber", "01", "tdStartDate", new DateTime(2031, 5, 1), "tdEndDate", new DateTime(2031, 5, 31))
                .Value("ExportDalvezoInterfaceResult");
            // The first pipe field of each line is the voucher number, in posting order.
            Assert.Equal(new[] { "M5V1", "M5V2" }, Lines(file, "M5D1").Select(l => l.Split('|')[0]));
        }

        [Fact]
        public void IequateStockFileHasValueAfterHaircut()
        {
            Clients("M5Q1");
            Trade("M5Q1", "M5X", "2031-01-05", 10, 100);
            // Valuation rate 80 for the same scrip, against a trade rate of 100.
            Site.Sql("insert into scripvaluation values ('01', 'M5Q1', 'M5SCR', 80)");
            string file = Call("getIequateScheduler", "tcFirmfilter", "01", "tdPoadate", new DateTime(2031, 1, 10), "tcStockfile", "M5Stock.csv", "tnPersonalhaircut", 1).Element("getIequateSchedulerResult").Value;
            string[] line = Lines(file, "M5Q1").Single().Split(',');
            // Field 5 holds the quantity 10 and field 8 the value 10 × 80 = 800, priced at the
            // valuation rate rather than the trade rate.
            Assert.Equal(10m, decimal.Parse(line[5]));
            Assert.Equal(800m, decimal.Parse(line[8]));
        }

        [Fact]
        public void AflFileHoldsSegmentClients()
        {
            Clients("M5A1", "M5A2");
            Trade("M5A1", "M5X", "2031-04-10", 5, 20);
            // M5Y belongs to segment M5Z, so this client must stay out even though the segment
            // code starts with M5.
            Trade("M5A2", "M5Y", "2031-04-10");
            var r = Call("getAFLFileExport", "tdTransactionDate", new DateTime(2031, 4, 30), "tdFinancialDate", new DateTime(2031, 4, 1),
                "tcSegmenttype", "M5", "tcFileName", "M5AFL.csv", "tnIgnoresuffix", 1);
            string file = r.Value("tcOutputfile");
            // Field 3 holds 5 × 20 = 100 for M5A1.
            Assert.Equal(100m, decimal.Parse(Lines(file, "M5A1").Single().Split(',')[3]));
            Assert.Empty(Lines(file, "M5A2"));
        }

        [Fact]
        public void ArbitrageInterestChargesDebitDays()
        {
            Clients("M5I1");
            // A 1000 debit at dpcrate 36.5.
            Site.Sql("update clientmaster set dpcrate = 36.5 where clientcode = 'M5I1'; insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2031-03-01', 'M5I1', 1000)");
            var r = Call("Arbitrageinterest", "tdIntstartdate", new DateTime(2031, 2, 20), "tdIntenddate", new DateTime(2031, 3, 10),
                "tcFirmFilter", "01", "tcClientfilter", "M5I1");
            var row = r.Unzip<DataTable>("ArbitrageinterestResult").Rows[0];
            // Counting from the posting day to the end date inclusive gives 10 days, and 1000 ×
            // 36.5 / 100 × 10 / 365 = 10.
            Assert.Equal(10L, Convert.ToInt64(row["debitdays"]));
            Assert.Equal(10m, row["interest"]);
            Assert.Single(Lines(r.Value("CsvFileName"), "M5I1"));
        }

        [Fact]
        public void InstTurnBrokerageTakesTheUsersFirm()
        {
            Clients("M5J1", "M5J2");
            Trade("M5J1", "M5X", "2031-03-02");
            Trade("M5J2", "M5X", "2031-03-02");
            // Both clients become institutions, but M5J2 and its trade move to firm 02.
            Site.Sql("update clientmaster set isinstitution = true where clientcode like 'M5J%'; update trades set firmnumber = '02' where clientcode = 'M5J2'; " +
                "update clientmaster set firmnumber = '02' where clientcode = 'M5J2'");
            // The firm filter is empty, and only the firm 01 client is expected back.
            var r = Call("getInstturnbrokerage", "tcFirmfilter", "", "tdStartdate", new DateTime(2031, 3, 1), "tdEnddate", new DateTime(2031, 3, 31));
            Assert.Equal(new[] { "M5J1" }, Codes(r.Unzip<DataTable>("getInstturnbrokerageResult")));
        }
    }
}
