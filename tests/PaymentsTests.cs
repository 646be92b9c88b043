/*
 * Exercises the DayToDayService payment flows: requests moving from pending to in-process,
 * debarred-client checks, intraday payouts grouped in a batch, releasing payable credit balances
 * by cheque, and posting subscription charges. Client recreates a client with no requests or
 * ledger rows, Xml builds the request document and Balance sums a client's ledger. Several checks
 * read the ledger after a call, so the rows each test seeds are what make the expected balances
 * exact.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>DayToDayService: payment requests, payouts, payment release, subscription charges.</summary>
    public class PaymentsTests
    {
        const string Svc = "Service/DayToDayService.svc";

        /// <summary>
        /// Deletes the client's requests and ledger rows before the client row, then re-inserts the
        /// client with the given PAN, or null.
        /// </summary>
        static void Client(string code, string pan = null)
        {
            Site.Sql("delete from paymentrequest where clientcode = :c; delete from ledger where clientcode = :c; delete from clientmaster where clientcode = :c", ":c", code);
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname, pan) values ('01', :c, :c, :p)", ":c", code, ":p", pan);
        }

        /// <summary>
        /// Each argument is 'client:amount'; 'D4PR1:750' becomes one q element with clientcode
        /// D4PR1 and amount 750 inside the root r.
        /// </summary>
        static string Xml(params string[] clientAmounts)
        {
            return "<r>" + string.Concat(clientAmounts.Select(c => "<q><clientcode>" + c.Split(':')[0] + "</clientcode><amount>" + c.Split(':')[1] + "</amount></q>")) + "</r>";
        }

        static decimal Balance(string client)
        {
            // coalesce turns a client with no ledger rows into 0 rather than null.
            return Convert.ToDecimal(Site.Sql("select coalesce(sum(amount), 0) from ledger where clientcode = :c", ":c", client).Rows[0][0]);
        }

        [Fact]
        public void RequestIsPendingThenInProcess()
        {
            Client("D4PR1", "D4PAN0001A");
            Assert.Equal("1 payment request(s) added", Site.Call(Svc, "SetPaymentRequest_Save", Site.Login(), "_XmlDocument", Xml("D4PR1:750"), "tcEntryDoneAt", "HO",
                "tcRequestedBy", "fenra", "UserAction", "Add", "OptionCalled", "Manual").Value("SetPaymentRequest_SaveResult"));
            Func<string, DataTable> list = status => Site.Call(Svc, "getPaymentRequest", Site.Login(), "tcPannumber", "D4PAN0001A", "tcFormStatus", status).Unzip<DataTable>("getPaymentRequestResult");
            Assert.Equal(750m, list("P").Rows.Cast<DataRow>().Single()["amount"]);
            Site.Call(Svc, "LDSave_PaymentPenToInProc", Site.Login());
            Assert.Equal("D4PR1", list("I").Rows[0]["clientcode"]);
        }

        [Fact]
        public void DebarredClientSetsReplyMessage()
        {
            Client("D4DB1", "D4PAN0002B");
            Client("D4DB2", "D4PAN0003C");
            // Only D4DB1's PAN is listed as debarred, so its reply is 'true' and D4DB2's is
            // 'false'.
            Site.Sql("delete from debarredentity where pan = 'D4PAN0002B'; insert into debarredentity (firmnumber, pan, entityname) values ('01', 'D4PAN0002B', 'D4 debarred')");
            Assert.Equal("true", Site.Call(Svc, "LDClientDebarred", Site.Login(), "tcClientcode", "D4DB1").Value("ReplyMessage"));
            Assert.Equal("false", Site.Call(Svc, "LDClientDebarred", Site.Login(), "tcClientcode", "D4DB2").Value("ReplyMessage"));
        }

        [Fact]
        public void PayoutsShareABatchToVerify()
        {
            Client("D4IP1");
            Client("D4IP2");
            var saved = Site.Call(Svc, "getIntraDaySave", Site.Login(), "_XmlDocument", Xml("D4IP1:100", "D4IP2:200.5"));
            // The save hands back the batch number as an out value, and every row of the
            // verification list must carry it.
            int batch = int.Parse(saved.Value("tnBatchNo"));
            // Rows from other clients can be waiting too, so the list is narrowed to the D4IP
            // prefix.
            var rows = Site.Call(Svc, "getIntraDayVerification", Site.Login()).Unzip<DataTable>("getIntraDayVerificationResult").Rows.Cast<DataRow>()
                .Where(r => r["clientcode"].ToString().StartsWith("D4IP")).ToList();
            Assert.Equal(new[] { 100m, 200.5m }, rows.Select(r => (decimal)r["amount"]));
            Assert.All(rows, r => Assert.Equal(batch, r["batchno"]));
        }

        [Fact]
        public void CreditIsPayableAndPaymentClearsIt()
        {
            Client("D4PC1");
            Client("D4PC2");
            // Cheque book D4BK starts at 5001; D4PC1 is in credit by 500, stored as a negative
            // amount, and D4PC2 owes 200.
            Site.Sql("delete from chequebook where bankcode = 'D4BK'; insert into chequebook values ('01', 'D4BK', 5001, 5100); delete from ledger where bankcode = 'D4BK'; insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-04-10', 'D4PC1', -500), ('01', '2026-04-10', 'D4PC2', 200)");
            var normal = Site.Call(Svc, "Paytoreleasenormal", Site.Login(), "tdStartdate", new DateTime(2026, 4, 30), "tcFirmFilter", "01", "tnIncludemargin", 1, "CsvFileName", "d4pay.csv");
            DataRow payable = normal.Unzip<DataTable>("PaytoreleasenormalResult").Rows.Cast<DataRow>().Single(r => r["clientcode"].ToString().StartsWith("D4PC"));
            // Only the credit balance is payable: D4PC1 appears with 500, and D4PC2's debit yields
            // no row.
            Assert.Equal(new object[] { "D4PC1", 500m }, new[] { payable["clientcode"], payable["payable"] });

            // The pay file line is 'client|amount|bank|'.
            File.WriteAllLines(Site.DownloadFile("d4pay.txt"), new[] { "D4PC1|500|D4BK|" });
            Site.Call(Svc, "Paytoreleasesave", Site.Login(), "tcPayxmlfile", "d4pay.txt", "tdVoucherdate", new DateTime(2026, 5, 2));
            // The payment posts +500 against the −500 credit, bringing the balance to 0, and takes
            // the first cheque, 5001.
            Assert.Equal(0m, Balance("D4PC1"));
            DataRow paid = Site.Sql("select chequeno, voucherno from ledger where clientcode = 'D4PC1' and chequeno is not null").Rows[0];
            Assert.Equal("5001", paid["chequeno"]);
            // Reopening the voucher for edit shows the bank and amount in ContraDetail, with the
            // amount to four decimals.
            Assert.Equal("D4BK|500.0000", Site.Call(Svc, "getCashBankEdit", Site.Login(), "vVoucherNO", paid["voucherno"], "Mode", "EDIT", "tcFinyear", "").Value("ContraDetail"));
            // A bank payment on cheque 5002 should make that the last cheque number reported for
            // D4BK.
            Site.Call(Svc, "CashBankProcedure", Site.Login(), "vCashBankParam", new Model.CashBankParam { VoucherType = "BP", VoucherDate = new DateTime(2026, 5, 3), CashBankCode = "D4BK", ChequeNo = 5002, Details = "D4PC2|10|x" });
            var banks = Site.Call(Svc, "getLastChqNo", Site.Login(), "lotrfBank", new System.Collections.Generic.List<Model.DefaultBankDetails> { new Model.DefaultBankDetails { BankCode = "D4BK" } });
            Assert.Equal("5002", banks.Descendants().First(e => e.Name.LocalName == "LastChqNo").Value);
        }

        [Fact]
        public void SubscriptionChargeIsDebited()
        {
            Client("D4SC1");
            Client("D4OFF");
            // A SUB charge of 118 is due for D4SC1.
            Site.Sql("delete from subscriptioncharge where clientcode = 'D4SC1'; insert into subscriptioncharge values ('01', 'D4SC1', 'SUB', 118, '2026-04-01', null)");
            var result = Site.Call(Svc, "GetSubScrpCharge", Site.Login(), "tdTransactiondate", new DateTime(2026, 5, 1), "tcFilepath", "d4sub.csv", "tcSeriescode", "D4J",
                "tcOffsetaccount", "D4OFF", "tdJournaldate", new DateTime(2026, 5, 1), "tcChargesfilter", "");
            // The journal debits the client 118 and credits the offset account D4OFF the same
            // amount, so the two balances cancel.
            Assert.Equal(118m, Balance("D4SC1"));
            Assert.Equal(-118m, Balance("D4OFF"));
            Assert.Equal("d4sub.csv", result.Value("tcOutputfile"));
        }
    }
}
