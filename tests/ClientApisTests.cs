/*
 * Tests two client API services whose replies are JSON text. Rows resets all TW8-prefixed rows and
 * seeds client TW8A with three NSE trades and two ledger debits, one of them dated today. Call
 * posts the request without a login token, appends the Login pairs only for the Britevan service,
 * and returns the result text with escaped double quotes turned into single quotes so that
 * assertions can be written without escaping.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class ClientApisTests
    {
        const string Albezo = "Services/AlbezoAPIService.svc";
        const string Britevan = "Services/BritevanApiService.svc";
        /// <summary>
        /// Name/value pairs with credentials, the data string and the firm, appended to every
        /// Britevan request.
        /// </summary>
        static object[] Login = { "p_UserName", "fenra", "p_Password", "Fenra#2026", "p_DataString", Site.DataString, "p_FirmNumber", "01" };

        static void Rows()
        {
            // Clears TW8% rows table by table, with paymentrequest last.
            foreach (string t in new[] { "trades", "ledger", "clientmaster", "paymentrequest" })
                Site.Sql("delete from " + t + " where clientcode like 'TW8%'");
            // Each values tuple is settlement, trade date, quantity, rate and brokerage. The first
            // two trades share settlement 1, and the third is in settlement 2 in a later month.
            Site.Sql(@"
 insert into clientmaster (firmnumber, clientcode, clientname, email) values ('01', 'TW8A', 'Tw8', 'tw8a@client.test');
 insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate, brokerage, productcode)
 select '01', 'NSE', 'N', s, d::date, 'TW8A', 'TW8S', q, r, b, 'P1' from (values (1, '2026-03-10', 10, 100, 5), (1, '2026-03-10', -4, 110, 2), (2, '2026-04-20', 7, 120, 0)) v(s, d, q, r, b);
 insert into ledger (firmnumber, voucherno, voucherdate, clientcode, amount) values ('01', 'TW8V1', '2026-03-05', 'TW8A', -500), ('01', 'TW8V2', current_date, 'TW8A', -100)");
        }

        static string Call(string svc, string op, params object[] args)
        {
            // Example: {\"a\":\"b\"} becomes {'a':'b'}.
            return Site.Call(svc, op, null, svc == Britevan ? args.Concat(Login).ToArray() : args).Value(op + "Result").Replace("\\\"", "'");
        }

        [Fact]
        public void TradeFiles()
        {
            Rows();
            // The reply is split on both ';' and ':', and the fifth piece, trimmed, is the name of
            // the trade file.
            string note = File.ReadAllText(Site.DownloadFile(Call(Albezo, "getTradeupload", "p_FirmNumber", "01", "tcStartdate", "01-03-2026", "tcEnddate", "31-03-2026").Split(';', ':')[4].Trim()));
            Assert.Contains(",TW8A,NSE,1,TW8S,-4.0000,110.0000", note);
            // The trade at 120 lies outside the requested month, so the file must not contain it.
            Assert.DoesNotContain("120.0000", note);
        }

        [Fact]
        public void ClientReports()
        {
            Rows();
            Assert.Contains("'clientname':'Tw8'", Call(Albezo, "getClientdet", "tcClientcode", "TW8A", "p_FirmNumber", "01"));
            // Buy value 10 × 100 = 1000 and sell value 4 × 110 = 440, charges are the brokerages 5
            // + 2 = 7, and net is 1000 − 440 + 7, which gives 567.
            Assert.Contains("1000.00,\"sellvalue\":440.00,\"charges\":7.0000,\"net\":567.00", Call(Albezo, "getBillSummary",
                "tcClientcode", "TW8A", "tdStartdate", "01-03-2026", "tdEnddate", "31-03-2026", "p_FirmNumber", "01", "Product", "P1", "Exchange", "NSE"));
            // The net quantity is 10 − 4 = 6, and its market value 6 × 110 = 660 matches the last
            // rate within the range.
            Assert.Contains("'netqty':6.0000,'netvalue':-567.00,'marketvalue':660.00", Call(Albezo, "getNetPosition", "tnReportType", 0, "tcFirmFilter", "01", "tcClientfilter", "TW8A",
                "tcStartdate", "01-03-2026", "tcEnddate", "31-03-2026", "tcMarketdate", "31-03-2026", "tnIncludeCharges", 1));
            Assert.Equal("No data", Call(Albezo, "getClientdet", "tcClientcode", "TW8Z", "p_FirmNumber", "01"));
            // This service is expected to reject the financial statement operation.
            Assert.Contains("not recognized", Call(Albezo, "getFinancialstatement", "tdStartdate", "2026-03-01"));
        }

        [Fact]
        public void PaymentRequest()
        {
            Rows();
            // The first child of the reply is the request document. Its amount of 500 equals the
            // size of the older -500 debit.
            var doc = Site.Call(Britevan, "PaymentRequest_Britevan", null, new object[] { "tcClientCode", "TW8A", "tnIntraday", 0 }.Concat(Login).ToArray()).Elements().First();
            Assert.Equal("500.0000", doc.Descendants("amount").Single().Value);
            // The document's single child is sent back to be saved with product code 7, which the
            // query below reads.
            Assert.Equal("1 payment request(s) added", Call(Britevan, "PaymentRequest_Save_Britevan", "_XmlDocument", doc.Elements().Single(), "tnProductCode", 7));
            Assert.Equal(7, Site.Sql("select productcode from paymentrequest where clientcode = 'TW8A' and amount = 500").Rows[0][0]);
        }

        [Fact]
        public void Statements()
        {
            Rows();
            object[] args = { "tcClientcode", "TW8A", "tdStartdate", new DateTime(2026, 3, 1), "tdEnddate", new DateTime(2026, 3, 31) };
            // The regular expression requires the sale row to come before the buy row.
            Assert.Matches("Success.*'10-03-2026'.*'TW8S','quantity':-4.0000,'rate':110.0000,.*'TW8S','quantity':10.0000,'rate':100.0000",
                Call(Britevan, "getContractDetails", args));
            Assert.Contains("'voucherno':'TW8V1'", Call(Britevan, "getFinancialstatement", args));
            Assert.Contains("'closing':-500.0000", Call(Britevan, "getGlobalCashfostatement", args));
            // Keeps the same dates but switches to a client that does not exist.
            args[1] = "TW8Z";
            Assert.Equal("{\"Status\":\"Error\",\"result\":\"Failed, retry\"}", Call(Britevan, "getFinancialstatement", args));
        }

        [Fact]
        public void ContractMail()
        {
            Rows();
            // A second trade on the same date under book type W, so that two contracts should be
            // produced.
            Site.Sql("insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'NSE', 'W', 1, '2026-03-10', 'TW8A', 'TW8S', 1, 1)");
            // A unique subject lets the mail written by this run be told apart from the others in
            // the mail folder.
            string subject = "TW8 " + Guid.NewGuid();
            Call(Britevan, "getDigContractSendEmail", "tcClientcode", "TW8A", "tdTrandate", new DateTime(2026, 3, 10), "FromEmailId", "bo@fenra.test",
                "Subject", subject, "BodyMessage", "-");
            // The relative path leads from the download folder to the folder where mails are
            // written. Single requires exactly one mail with this subject.
            string mail = Directory.GetFiles(Site.DownloadFile("../../../.run/mail")).Select(File.ReadAllText).Single(m => m.Contains(subject));
            Assert.Contains("tw8a@client.test", mail);
            Assert.Contains("Contract_TW8A_NSE_N_1_20260310.csv", mail);
            // One contract attachment is expected for each book type traded that day.
            Assert.Contains("Contract_TW8A_NSE_W_1_20260310.csv", mail);
        }
    }
}
