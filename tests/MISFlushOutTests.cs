/*
 * Exercises the fund flush-out, settlement lookup, cheque-leaf, ageing and batch-copy operations
 * of MISReportsService against a shared database. Each test first clears and reseeds rows whose
 * codes start with M2, through Clients, Post or direct SQL, so leftovers from earlier runs cannot
 * leak into the result. It then calls an operation and checks the returned table, message or file.
 * Ledger dates are counted backwards from the fixed Day, so the ageing and release figures do not
 * depend on when the suite runs.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace Tests
{
    public class MISFlushOutTests
    {
        /// <summary>
        /// Sends the operation to MISReportsService with a fresh login; the trailing arguments are
        /// alternating parameter names and values.
        /// </summary>
        static System.Xml.Linq.XElement Call(string op, params object[] a) => Site.Call("Services/MISReportsService.svc", op, Site.Login(), a);
        static readonly DateTime Day = new DateTime(2026, 6, 15);

        /// <summary>
        /// Inserts one firm 01 ledger row dated the given number of days before Day. The tests use
        /// negative amounts as balances the firm owes the client, so -5000 is expected back as a
        /// 5000 release.
        /// </summary>
        static void Post(string c, int days, decimal a) => Site.Sql("insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', :d, :c, :a)",
            ":d", Day.AddDays(-days), ":c", c, ":a", a);

        static void Clients(params string[] cs)
        {
            // Clears the ledger, debtcrdtanalysis and clientmaster rows of every M2 code before
            // adding the given ones. Called with no codes, as in ThreeOfFiveLeavesUnused, it only
            // clears.
            Site.Sql("delete from ledger where clientcode like 'M2%'; delete from debtcrdtanalysis where clientcode like 'M2%'; delete from clientmaster where clientcode like 'M2%'");
            foreach (string c in cs)
                Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname) values ('01', :c, :c)", ":c", c);
        }

        /// <summary>
        /// Single throws when the client has no row or more than one, so each lookup also asserts
        /// that the client appears exactly once.
        /// </summary>
        static DataRow Row(DataTable t, string client) => t.Rows.Cast<DataRow>().Single(r => (string)r["clientcode"] == client);

        [Fact]
        public void SettlementCoveringTheDateOnly()
        {
            // Settlement 1 runs June 1 to 5 and settlement 2 runs June 8 to 12, so the date of
            // June 10 used below lies only inside settlement 2.
            Site.Sql("delete from settlementmaster where exchangecode = 'M2X'; insert into settlementmaster (firmnumber, exchangecode, booktypecode, settlementno, startdate, enddate) " +
                "values ('01', 'M2X', 'N', 1, '2026-06-01', '2026-06-05'), ('01', 'M2X', 'N', 2, '2026-06-08', '2026-06-12')");
            DataTable rows = Call("getSettlementmaster", "tcExchangecode", "M2X", "tcBooktypecode", "N", "tnSettlement", 0,
                "tdTransactiondate", new DateTime(2026, 6, 10)).Unzip<DataTable>("getSettlementmasterResult");
            // Single fails if settlement 1 is also returned, so this checks that only the covering
            // settlement comes back.
            Assert.Equal(2, Convert.ToInt32(rows.Rows.Cast<DataRow>().Single()["settlementno"]));
        }

        [Fact]
        public void CreditIsReleasedWhole()
        {
            Clients("M2F1", "M2F2", "M2F3", "M2F4");
            Post("M2F1", 5, -5000);
            Post("M2F2", 5, -700);
            // The client filter names only M2F1, so M2F2's credit of 700 must stay out of the
            // result, while M2F1's whole 5000 must be released.
            DataTable all = Call("fundsecflushout", "tdTodaydate", Day, "tcClientFilter", "M2F1", "tnEntireexchange", 1)
                .Unzip<DataTable>("fundsecflushoutResult");
            Assert.Equal(5000m, Convert.ToDecimal(Row(all, "M2F1")["fundrelease"]));
            Assert.DoesNotContain(all.Rows.Cast<DataRow>(), r => (string)r["clientcode"] == "M2F2");
            // The single-client operation must give the same 5000 as the filtered run above.
            DataTable one = Call("clifundsecflushout", "tdTodaydate", Day, "tnEntireexchange", 1, "tcClientcode", "M2F1")
                .Unzip<DataTable>("clifundsecflushoutResult");
            Assert.Equal(5000m, Convert.ToDecimal(Row(one, "M2F1")["fundrelease"]));
            // Each comparison yields a boolean, so one statement sets each flag true for exactly
            // one client and false for the other three. That leaves M2F4 as the only client with
            // no flag set.
            Site.Sql("update clientmaster set proaccount = clientcode = 'M2F1', isinstitution = clientcode = 'M2F2', sebimtf = clientcode = 'M2F3' where clientcode like 'M2F%'");
            // With pro accounts, institutions and sebimtf clients all ignored, M2F4 is expected as
            // the first row. M2F3 and M2F4 have no ledger rows at all, and they are reached
            // through tnZeroAccount.
            Assert.Equal("M2F4", Call("fundsecflushout", "tdTodaydate", Day, "tcMainstring", "M2F", "tnZeroAccount", 1, "tnIgnoreProaccounts", 1, "tnIgnoreInstitution", 1,
                "tnIgnoresebimtfclient", 1).Unzip<DataTable>("fundsecflushoutResult").Rows[0]["clientcode"]);
        }

        [Fact]
        public void SebiQuarterLeavesIgnoredAccountsOut()
        {
            Clients("M2Q1", "M2Q2");
            Site.Sql("update clientmaster set proaccount = true where clientcode = 'M2Q1'");
            Assert.Equal("M2Q2", Call("ClientSEBIComplianceQTR", "tdTodaydate", Day, "tcMainstring", "M2Q", "tnZeroAccount", 1, "tnIgnoreProaccounts", 1)
                .Unzip<DataTable>("ClientSEBIComplianceQTRResult").Rows[0]["clientcode"]);
        }

        [Fact]
        public void ReleasePostedAsPaymentOfNewBatch()
        {
            Clients("M2P1");
            Post("M2P1", 3, -3000);
            Post("M2BNK", 3, 10000);
            // Reads the current highest batch number for firm 01, taking 0 when the ledger has
            // none, so the new batch can be checked as one more.
            int last = Convert.ToInt32(Site.Sql("select coalesce(max(batchno), 0) from ledger where firmnumber = '01'").Rows[0][0]);
            var reply = Call("findemexport", "tdVoucherdate", Day, "lcFileName", Site.Upload("M2pay.txt", "M2P1"), "tcSeriescode", "M2S",
                "tcNarrationline1", "Flush out", "tcCashbankcode", "M2BNK", "tnCqddno", 1, "tdTodaydate", Day);
            // The reply carries the batch number it used; with a previous maximum of 41 it must be
            // 42.
            Assert.Equal(last + 1, int.Parse(reply.Value("tnBatchnumber")));
            Assert.Equal(3000m, Convert.ToDecimal(Row(reply.Unzip<DataTable>("findemexportResult"), "M2P1")["amount"]));
            var cash = Call("lastchequenoAndShowCash", "tcAccounttype", "B", "tcCashbankcode", "M2BNK", "tcSeriescode", "M2S", "tnVoucherno", 0)
                .Element("lastchequenoAndShowCashResult").Elements().Select(e => e.Value).ToArray();
            // The first result element is expected to be 1, the value passed as tnCqddno. The
            // second must be the bank balance of 10000 less the 3000 released, that is 7000.
            Assert.Equal("1", cash[0]);
            // Invariant culture keeps the decimal separator fixed whatever locale the test machine
            // uses.
            Assert.Equal(7000m, decimal.Parse(cash[1], System.Globalization.CultureInfo.InvariantCulture));
        }

        [Fact]
        public void ProgressOfAnExportCutShort()
        {
            Clients("M2P1", "M2P2");
            Post("M2P1", 3, -3000);
            Post("M2P2", 3, -3000);
            // The uploaded list has two lines, and the call is expected to end in a SOAP fault.
            Assert.Throws<SoapFault>(() => Call("findemexport", "tdVoucherdate", Day, "lcFileName", Site.Upload("M2cut.txt", "M2P1|x\nM2P2"), "tdTodaydate", Day));
            var reply = Call("FinDemExportProgress");
            // After the fault, the progress operation is expected to report 1 as its progress and
            // 2 as TotalRecords, the two lines of the upload.
            Assert.Equal("1 2", reply.Value("FinDemExportProgressResult") + " " + reply.Value("TotalRecords"));
        }

        [Fact]
        public void ThreeOfFiveLeavesUnused()
        {
            Clients();
            // The cheque book for M2CB holds leaves 101 to 105. The two bank payments below use
            // cheques 101 and 103, and their client code M2CB matches the M2 prefix that Clients
            // clears.
            Site.Sql("delete from chequebook where bankcode = 'M2CB'; insert into chequebook values ('01', 'M2CB', 101, 105)");
            Site.Sql("insert into ledger (firmnumber, voucherdate, clientcode, amount, cashbank, bankcode, chequeno) values " +
                "('01', '2026-06-14', 'M2CB', -10, true, 'M2CB', '101'), ('01', '2026-06-14', 'M2CB', -20, true, 'M2CB', '103')");
            var leaves = Call("getusedunusedchequedetails").Unzip<DataTable>("getusedunusedchequedetailsResult")
                .Rows.Cast<DataRow>().Where(r => (string)r["bankcode"] == "M2CB").ToList();
            // The sequence comparison also checks order: the unused leaves must come back as 102,
            // 104, 105.
            Assert.Equal(new[] { 102, 104, 105 }, leaves.Where(r => (string)r["status"] == "Unused").Select(r => Convert.ToInt32(r["chequeno"])));
        }

        [Fact]
        public void AgeingBandsAndSave()
        {
            Clients("M2A1");
            Post("M2A1", 10, 100);
            Post("M2A1", 40, 200);
            // Postings 10 and 40 days old with band limits of 30 and 60 days must land in the 0-30
            // and 31-60 columns respectively.
            var reply = Call("getDebtCredtAnalysis", "tdTransactiondate", Day, "tnTotaldays1", 30, "tnTotaldays2", 60, "tnIncludepreviousyear", 1);
            DataRow row = Row(reply.Unzip<DataTable>("getDebtCredtAnalysisResult"), "M2A1");
            Assert.Equal(100m, Convert.ToDecimal(row["0-30"]));
            Assert.Equal(200m, Convert.ToDecimal(row["31-60"]));
            // p_Str holds one pipe-separated record with the client code, the amount 300 and a
            // third field. The message must count that one record.
            Assert.Equal("1 record(s) saved.", Call("DebtCrdtSave", "p_Str", "M2A1|300|aged", "p_Error", "").Value("DebtCrdtSaveResult"));
            Assert.Equal(300m, Convert.ToDecimal(Site.Sql("select amount from debtcrdtanalysis where clientcode = 'M2A1'").Rows[0][0]));
        }

        [Fact]
        public void BatchFilesAreCopiedToTheFtpServer()
        {
            string name = Site.Upload("m2fin.csv", "M2F1,5000");
            Assert.Equal("1 file(s) copied", Call("CopyFiletoServer", "tdVoucherdate", Day, "tcFinfilename", name, "tnBatchnumber", 7).Value("CopyFiletoServerResult"));
            // The copy is expected under .run/ftp, three folders above the download folder. Its
            // name joins the batch number 7, the voucher date as 20260615 and the uploaded file
            // name.
            string copied = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Site.DownloadFile(name)), "../../../.run/ftp/7_20260615_m2fin.csv");
            Assert.Equal("M2F1,5000", System.IO.File.ReadAllText(copied).Trim());
        }
    }
}
