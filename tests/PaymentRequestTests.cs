/*
 * Drives the payment-request operations of Service1 and checks each result against the
 * paymentrequest table. The operations save typed request lines, add or change requests from an
 * uploaded file, mark requests processed, and delete them. Requests reads a client's rows ordered
 * by request id, so tests can pick the first or the only one.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Service1: payment requests saved, changed, processed and deleted.</summary>
    public class PaymentRequestTests
    {
        const string Svc = "Service1.svc";

        static DataTable Requests(string client)
        {
            return Site.Sql("select requestid, amount, status, remarks, productcode from paymentrequest where clientcode = :c order by requestid", ":c", client);
        }

        [Fact]
        public void PayrequestSaveAddsEachLine()
        {
            Site.Sql("delete from paymentrequest where clientcode in ('PR1', 'PR2')");
            // p_Str holds one request per newline-separated line as
            // 'client|product|amount|remarks', and the remarks may be empty.
            var response = Site.Call(Svc, "LD_PayrequestSave", Site.Login(), "p_ComionStr", "HO|Manual", "p_Str", "PR1|2|1500.50|urgent\nPR2|2|300|",
                "tcFirmnumber", "01", "tcFinancialyear", "2026-2027", "p_Error", "");
            Assert.Equal("2 payment request(s) saved", response.Value("LD_PayrequestSaveResult"));
            Assert.Equal(1500.50m, Requests("PR1").Rows[0]["amount"]);

            // A non-numeric product makes the save return an empty result and report the problem
            // through the p_Error out value.
            var bad = Site.Call(Svc, "LD_PayrequestSave", Site.Login(), "p_ComionStr", "HO", "p_Str", "PR1|x|1", "tcFirmnumber", "01", "p_Error", "");
            Assert.Equal("", bad.Value("LD_PayrequestSaveResult"));
            Assert.NotEqual("", bad.Value("p_Error"));
        }

        [Fact]
        public void UploadedRequestsAreChangedProcessedAndDeleted()
        {
            Site.Sql("delete from paymentrequest where clientcode in ('PR3', 'PR4')");
            // Seeding PR3 first makes the upload change one existing request and add PR4 as new.
            Site.Sql("insert into paymentrequest (firmnumber, financialyear, clientcode, productcode, amount) values ('01', '2026-2027', 'PR3', 5, 100)");

            var saved = Site.Call(Svc, "LD_SavePayrequest", Site.Login(), "lcuploadFileName", Site.Upload("payreq-t.txt", "PR3|250|more", "PR4|80|new"),
                "ProductCode", 5, "tcEntryDoneAt", "HO", "OptionCalled", "Upload");
            Assert.Equal("1 payment request(s) added, 1 changed", saved.Value("LD_SavePayrequestResult"));
            Assert.Equal(250m, Requests("PR3").Rows.Cast<DataRow>().Single()["amount"]);

            object pr3 = Requests("PR3").Rows[0]["requestid"], pr4 = Requests("PR4").Rows[0]["requestid"];
            // The process file's line is 'requestid|client'; processing sets PR3's status to A.
            var processed = Site.Call(Svc, "LD_Save_ProcessReq", Site.Login(), "lcuploadFileName", Site.Upload("payproc-t.txt", pr3 + "|PR3"));
            Assert.Equal("1 payment request(s) processed", processed.Value("LD_Save_ProcessReqResult"));
            Assert.Equal("A", Requests("PR3").Rows[0]["status"]);

            // Both ids are listed for deletion, but only PR4 goes; the processed PR3 stays in
            // place.
            var pending = Site.Call(Svc, "deletepayreq", Site.Login(), "lcXmlFileName", Site.Upload("paydel-t.txt", pr3 + "", pr4 + ""), "tcFirm", "01", "Processreq", false);
            Assert.Equal("1 payment request(s) deleted", pending.Value("deletepayreqResult"));
            Assert.Equal(0, Requests("PR4").Rows.Count);
            Assert.Equal(1, Requests("PR3").Rows.Count);
        }
    }
}
