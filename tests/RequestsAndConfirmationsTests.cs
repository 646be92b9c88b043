/*
 * Drives the day-to-day service through its receipt request, cash equivalent, institutional
 * confirmation and delivery request operations. Each test first clears its own E5-prefixed rows,
 * then checks what it stored by reading it back through a second operation, the database or the
 * files the service writes. Every service call goes through Call, which adds the service path and
 * a fresh login.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Model;
using Xunit;

namespace Tests
{
    public class RequestsAndConfirmationsTests
    {
        static readonly DateTime Day = new DateTime(2031, 5, 6);

        static System.Xml.Linq.XElement Call(string operation, params object[] args)
        {
            return Site.Call("Service/DayToDayService.svc", operation, Site.Login(), args);
        }

        [Fact]
        public void ReceiptRequestsSavedAndBulkUpdated()
        {
            Site.Sql("delete from receiptrequest where clientcode like 'E5%'; delete from receiptrequestaudit where clientcode like 'E5%'");
            // The image is written under the download location with the name the first upload line
            // ends in, so that request carries an image; the second line has one field fewer and
            // none.
            File.WriteAllBytes(Site.DownloadFile("e5img.png"), new byte[] { 7, 8 });
            Site.Upload("e5rr.txt", "E5R1|06/05/2031|1500.5|B1|111|C1|REF1|first|e5img.png", "E5R2|06/05/2031|200|B1|222|C2|REF2|second");
            // The result is the count of lines stored.
            Assert.Equal("2", Call("SetReceiptRequest", "FileName", "e5rr.txt").Value("SetReceiptRequestResult"));
            // Moves requests in status P on the day to A, which is why both new requests must show
            // up under status A below.
            Call("BulkUpdate", "StatusCond", "P", "StatusUpdate", "A", "FrmDate", Day, "ToDate", Day, "_RecReq", new List<ReceiptRequestEntity>());
            DataTable rows = Call("GetReceiptRequestInitialData", "From", Day, "To", Day, "tcReceiptstatus", "A").Unzip<DataTable>("GetReceiptRequestInitialDataResult");
            Assert.Equal(new[] { "E5R1", "E5R2" }, rows.Select("clientcode like 'E5%'").Select(r => r["clientcode"]));
            // Rows[0] is taken to be E5R1; the amount keeps its fractional part as a decimal.
            Assert.Equal(1500.5m, rows.Rows[0]["amount"]);
            // The request id read from the table is passed as token, and the bytes returned must
            // be exactly the two written above.
            Assert.Equal(new byte[] { 7, 8 }, Call("getImage", "ClientCode", "E5R1", "token", rows.Rows[0]["requestid"]).Unzip<byte[]>("getImageResult"));
            // The audit is queried for today, the day the entries were written, not for the
            // request day; E5R1 is expected to show A then E, in that order.
            DataTable audit = Call("AuditReceiptRequest", "tdStartdate", DateTime.Today, "tdEnddate", DateTime.Today, "tcOperator", "fenra", "tnEntireOperator", 0).Unzip<DataTable>("AuditReceiptRequestResult");
            Assert.Equal(new[] { "A", "E" }, audit.Select("clientcode = 'E5R1'").Select(r => (string)r["action"]));
        }

        [Fact]
        public void CashEquivalentApproved()
        {
            Site.Sql("delete from cashequivalent where clientcode = 'E5C'");
            // returning id gives the new row's key, which the approval file below refers to.
            object id = Site.Sql("insert into cashequivalent (firmnumber, clientcode, exchangecode, value, haircut) values ('01', 'E5C', 'NSE', 1000, 10) returning id").Rows[0][0];
            // 900 is the value 1000 less its 10 percent haircut.
            Assert.Equal(900m, Call("ColCashEquilanGridDetails", "lcClienCode", "E5C", "lcExchCode", "NSE", "lnProductCode", 0).Unzip<DataTable>("ColCashEquilanGridDetailsResult").Rows[0]["valueafterhaircut"]);
            // The approval file holds one id|client line, so exactly one approval is reported.
            Assert.Equal("1 cash equivalent(s) approved", Call("UpdCashEquApprl", "CashEqulFile", Site.Upload("e5ce.txt", id + "|E5C")).Value("UpdCashEquApprlResult"));
        }

        [Fact]
        public void InstitutionalConfirmationWrittenAndMailed()
        {
            Site.Sql("delete from trades where clientcode = 'E5I'; delete from clientmaster where clientcode = 'E5I'");
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname, isinstitution) values ('01', 'E5I', 'Inst Five', true)");
            // :d is bound to Day for both trades, a buy of E5SCRIPA and a sell of E5SCRIPB.
            Site.Sql("insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'NSE', :d, 'E5I', 'E5SCRIPA', 10, 100), ('01', 'NSE', :d, 'E5I', 'E5SCRIPB', -5, 40)", ":d", Day);
            Assert.Equal("Inst Five", Call("InstXLSGetClient", "tcClientFilter", "E5I", "tdTransactiondate", Day, "tnAnglselection", 1).Unzip<DataTable>("InstXLSGetClientResult").Rows[0]["clientname"]);
            // Mail files land in a folder reached from the download location; counting matching
            // files before and after the call shows that exactly one new mail was written.
            string mail = Path.Combine(Site.DownloadFile(""), "../../../.run/mail");
            int before = Directory.GetFiles(mail, "*e5inst*").Length;
            // Assert.Single below requires exactly one ZipName element in the response.
            var files = Call("Instexcelreport", "vFIISelected", new List<getFIIXLSClientDetail> { new getFIIXLSClientDetail { Code = "E5I" } }, "tdTransactiondate", Day, "tnAnglselection", 1,
                "tcFromEmailId", "bo@fenra.test", "tlSendMail", true, "ClubExcel", false, "tcToEmailId", "e5inst@example.test").Descendants().Where(e => e.Name.LocalName == "ZipName");
            byte[] xls = File.ReadAllBytes(Site.DownloadFile(Assert.Single(files).Value));
            Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, xls.Take(4));
            // (?s) lets . span line breaks, so both scrip codes must appear somewhere in the file
            // with A before B.
            Assert.Matches("(?s)E5SCRIPA.*E5SCRIPB", Encoding.ASCII.GetString(xls));
            Assert.Equal(before + 1, Directory.GetFiles(mail, "*e5inst*").Length);
        }

        [Fact]
        public void DeliveryRequestSavedReadBackAndUnknownClientRefused()
        {
            Site.Sql("delete from deliveryrequest where clientcode = 'E5D'; delete from clientmaster where clientcode = 'E5D'");
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname, pan) values ('01', 'E5D', 'Del Five', 'E5PAN')");
            var request = new DeliveryRequestEntity { ClientCode = "E5D", ScripCode = "E5S", Quantity = 25, RequestDate = Day, ReferenceNo = "E5REF" };
            // A new request is reported with a message ending in " added".
            Assert.EndsWith(" added", Call("InsertUpdateDeliveryRequest", "deliveryParameter", new byte[] { 1 }, "deliveryRequest", request).Value("InsertUpdateDeliveryRequestResult"));
            // ClientCode is left empty, so the request is found through the PAN seeded on the
            // client row and the reference number given on the request.
            DataTable rows = Call("getDeliveryRequest", "ClientCode", "", "transactiondate", Day, "PanNumber", "E5PAN", "tnEntirerefno", 0, "tcReferencenumber", "E5REF").Unzip<DataTable>("getDeliveryRequestResult");
            Assert.Equal(new object[] { "E5D", 25m }, new[] { rows.Rows[0]["clientcode"], rows.Rows[0]["quantity"] });
            var response = Call("getClient", "ClientCode", "E5NONE", "BranchCode", "");
            // An unknown client yields a null table and an explanatory message rather than a
            // fault.
            Assert.Null(response.Unzip<DataTable>("getClientResult"));
            Assert.Equal("Client E5NONE does not exist", response.Value("ClientExistMessage"));
        }
    }
}
