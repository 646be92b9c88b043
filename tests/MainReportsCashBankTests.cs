/*
 * Checks the cash/bank statement, the cash/bank log register with its processing step, and cheque
 * listing and export in MainReportsService. Vouchers rebuilds the M5 ledger as balanced pairs of
 * rows and can mark one voucher as logged. Each test calls an operation and reads its table
 * through Rows. Processing a logged voucher posts it under a new series number and removes it from
 * the log.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    /// <summary>MainReportsService: cash/bank statement, logged cash/bank vouchers, cheque payments.</summary>
    public class MainReportsCashBankTests
    {
        const string Svc = "Services/MainReportsService.svc";
        /// <summary>
        /// Every report in these tests covers the whole of May.
        /// </summary>
        static readonly DateTime From = new DateTime(2026, 5, 1), To = new DateTime(2026, 5, 31);

        /// <summary>Clears the M5 rows, adds vouchers "no|date|type|bank|amount|payee|cheque" (the payee takes the reverse); the one named is logged.</summary>
        static void Vouchers(string logged, params string[] vouchers)
        {
            // Deletes by voucher number as well as by client, so the bank-side rows, whose client
            // column holds a bank code, are cleared too.
            Site.Sql("delete from ledger where voucherno like 'M5%' or clientcode like 'M5%'");
            foreach (string[] v in vouchers.Select(v => v.Split('|')))
                Site.Sql("insert into ledger (firmnumber, voucherno, voucherdate, vouchertype, clientcode, amount, cashbank, bankcode, chequeno, makerpending) values " +
                    "('01', :n, :d, :t, :b, :a, true, 'M5BK', :q, :m), ('01', :n, :d, :t, :p, -:a, false, null, :q, :m)", ":n", v[0], ":d", DateTime.Parse(v[1]), ":t", v[2],
                    ":b", v[3], ":a", decimal.Parse(v[4]), ":p", v[5], ":q", v[6], ":m", v[0] == logged);
        }

        static List<DataRow> Rows(XElement r, string name)
        {
            DataTable t = r.Unzip<DataTable>(name);
            // A missing table counts as an empty list, so Assert.Empty can check a result that
            // returns no table.
            return t == null ? new List<DataRow>() : t.Rows.Cast<DataRow>().ToList();
        }

        [Fact]
        public void StatementClosingIsOpeningPlusEntries()
        {
            // Only M5S1 and M5S2 are May vouchers of bank M5BK1; M5S3 falls in June and M5S4
            // belongs to M5BK2.
            Vouchers("", "M5S1|2026-05-02|BR|M5BK1|100|M5C1|", "M5S2|2026-05-03|BP|M5BK1|-30|M5C1|", "M5S3|2026-06-10|BR|M5BK1|500|M5C1|", "M5S4|2026-05-02|BR|M5BK2|70|M5C1|");
            var rows = Rows(Site.Call(Svc, "getCashBankStatRefresh", Site.Login(), "tcCashbankcode", "M5BK1", "tdStartdate", From, "tdEnddate", To, "tnOpeningbalance", 1000),
                "getCashBankStatRefreshResult");
            Assert.Equal(new[] { "M5S1", "M5S2" }, rows.Select(r => (string)r["voucherno"]));
            // The last row's running balance is the closing figure: 1000 + 100 − 30 = 1070.
            Assert.Equal(1070m, rows.Last()["balance"]);
        }

        [Fact]
        public void ProcessedLogEntryLeavesTheLog()
        {
            Vouchers("M5L1", "M5L1|2026-05-04|BR|M5BK1|250|M5C1|", "M5L2|2026-05-04|BR|M5BK1|90|M5C1|");
            Func<List<DataRow>> log = () => Rows(Site.Call(Svc, "getCashCankLOGregRefresh", Site.Login(), "tcCashbankcode", "M5BK1", "tdStartdate", From, "tdEnddate", To,
                "tnEntirebranch", 1, "tnEntireZone", 1, "tnEntireregion", 1), "getCashCankLOGregRefreshResult");
            // Only M5L1 is pending, so the log shows just its 250 receipt.
            Assert.Equal(250m, log().Single()["receipt"]);
            // Series M5R starts at 7, so the posted voucher is expected as M5R7. BancrecoYN and
            // the narration flag should mark it reconciled and carry "M5 checked".
            var done = Site.Call(Svc, "UpdateProcessCashbankLog", Site.Login(), "selectItem", new List<GetCashBankDetail> { new GetCashBankDetail { VoucherNo = "M5L1" } },
                "BancrecoYN", 1, "nchkEntNarr", 1, "loNarration1", "M5 checked", "PickupSearies", new List<getSeriesmaster> { new getSeriesmaster { SeriesCode = "M5R", VoucherType = "BR", StartNo = 7 } });
            Assert.Equal("1 voucher(s) posted", done.Value("UpdateProcessCashbankLogResult"));
            Assert.Empty(log());
            Assert.Equal(new object[] { "M5 checked", true }, Site.Sql("select narration, reconciled from ledger where voucherno = 'M5R7' and cashbank").Rows[0].ItemArray);
            // The returned file path must point to a file that mentions the new voucher number.
            Assert.Contains("M5R7", File.ReadAllText(Site.DownloadFile(done.Value("LcFileNamePath"))));
        }

        [Fact]
        public void ChequesInRangeAreListedAndExported()
        {
            Vouchers("", "M5P1|2026-05-05|BP|M5BK1|-400|M5C1|700101", "M5P2|2026-05-06|BP|M5BK1|-250|M5C2|700102", "M5P3|2026-05-06|BP|M5BK1|-90|M5C2|700150");
            // Cheque 700150 lies outside the range 700101 to 700110, so only the first two
            // payments are listed.
            var rows = Rows(Site.Call(Svc, "Chequedetails", Site.Login(), "tcStartchequeno", "700101", "tcEndchequeno", "700110", "tdStartdate", From, "tdEnddate", To,
                "tcCashbankcode", "M5BK1"), "ChequedetailsResult");
            // The ledger stores the payments as negatives, but the listing is expected to show
            // them as positive amounts in this order.
            Assert.Equal(new[] { 400m, 250m }, rows.Select(r => (decimal)r["amount"]));
            // The uploaded list names only M5P1 and M5P2, so the exported file must hold their
            // cheques and not M5P3's.
            var export = Site.Call(Svc, "Chequeexport", Site.Login(), "lstDetailsFile", Site.Upload("m5cheques.txt", "M5P1", "M5P2"), "lcOptionName", "M5EXP");
            string file = File.ReadAllText(Site.DownloadFile(export.Element("FilePath").Elements().Single().Value));
            Assert.True(file.Contains("700101") && file.Contains("700102") && !file.Contains("700150"));
            // The batch message must end with the count of exported payments.
            Assert.EndsWith(": 2 payment(s)", export.Value("vBatchResult"));
        }
    }
}
