/*
 * Tests payment-request, position and demat interface operations of the add-on service for clients
 * AD1A and AD1B. The constructor runs before each test. It clears AD1 rows from five tables and
 * seeds ledger debits, open requests, trades and demat inflows. Call keeps the last reply in r, so
 * a test can read extra output values after Row or Pick has taken a table from it.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    public class AddonPaymentsTests
    {
        const string Svc = "Services/AddonService.svc";
        /// <summary>
        /// xUnit builds a new instance for each test, so this field only ever holds replies from
        /// the current test.
        /// </summary>
        XElement r;
        XElement Call(string op, params object[] a) => r = Site.Call(Svc, op, Site.Login(), a);
        /// <summary>
        /// Filters table n down to its one AD1 row. Single() throws if there is no such row or more
        /// than one.
        /// </summary>
        DataRow Pick(string n, XElement x) => x.Unzip<DataTable>(n).Select("clientcode like 'AD1%'").Single();
        DataRow Row(string op, params object[] a) => Pick(op + "Result", Call(op, a));

        public AddonPaymentsTests()
        {
            Site.Sql(string.Concat(new[] { "paymentrequest", "ledger", "trades", "dematinout", "clientmaster" }.Select(t => "delete from " + t + " where clientcode like 'AD1%';")) +
                @"insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'AD1A', 'A'), ('01', 'AD1B', 'B');
insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', current_date - 2, 'AD1A', -380), ('01', current_date - 1, 'AD1B', -70), ('01', current_date, 'AD1A', -1000);
insert into paymentrequest (firmnumber, clientcode, amount, status) values ('01', 'AD1A', 50, 'P'), ('01', 'AD1B', 70, 'I');
insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'NSE', current_date - 3, 'AD1A', 'S', 10, 100),
 ('01', 'NSE', current_date - 2, 'AD1A', 'S', -4, 110), ('01', 'BSE', current_date - 2, 'AD1B', 'S', 5, 110);
insert into dematinout (firmnumber, transdate, clientcode, scripcode, trantype, quantity, depository) values ('01', current_date, 'AD1A', 'S', 'I', 7, 'CDSL'),
 ('01', current_date - 1, 'AD1A', 'S', 'I', 8, 'CDSL')");
        }

        [Fact]
        public void BritevanXml()
        {
            var l = new object[] { "tcClientCode", "AD1A", "p_UserName", "fenra", "p_Password", "Fenra#2026", "p_DataString", Site.DataString, "p_FirmNumber", "01" };
            var d = Call("PaymentRequest_View", l).Descendants("Britevan").Single();
            // 380 is AD1A's older debit only; today's −1000 is not part of this amount.
            Assert.Equal(380m, (decimal)d.Descendants("amount").Single());
            // The same credentials, plus the returned element, are posted back to save it as one
            // request.
            Assert.Equal("1 payment request(s) added", Call("PaymentRequest_Save", l.Concat(new object[] { "_XmlDocument", d }).ToArray()).Value("PaymentRequest_SaveResult"));
            Assert.Single(Site.Sql("select 1 from paymentrequest where clientcode = 'AD1A' and amount = 380 and optioncalled = 'Payout_britevan_live'").Rows);
        }

        [Fact]
        public void BritevanList()
        {
            Assert.Equal("A", Row("PaymentRequest_Britevan_ClientList", "tcMainstring", "AD1A")["clientname"]);
            // With tnIntraday set the amount becomes 1380, that is the 380 plus today's 1000.
            Assert.Equal(1380m, Row("PaymentRequest_Britevan", "tcClientCode", "AD1A", "tnIntraday", 1)["amount"]);
            // The token must report AD1A's seeded request of 50.
            Assert.Equal("50", r.Value("tnLastReqAmtToken"));
        }

        [Fact]
        public void Payrequests()
        {
            Assert.Equal(380m, Row("LD_Payrequest", "tcFirmselection", "01", "tcCodeSelection", "AD1A")["amount"]);
            // p_Date must be yesterday's date in dd/MM/yyyy form.
            Assert.Equal($"{DateTime.Today.AddDays(-1):dd/MM/yyyy}", r.Value("p_Date"));
            // The loaded list must show AD1A's request with status P and amount 50. The SCSI list
            // below must show AD1B, whose request has status I.
            Assert.Equal(50m, Row("LD_Payrequest_Loaded")["amount"]);
            Assert.Equal("AD1B", Row("LD_SCSI_Payrequest_Loaded")["clientcode"]);
        }

        [Fact]
        public void Manualposition()
        {
            Call("Manualposition", "tdPoadate", DateTime.Today, "tcFirstexfile", "AD1.csv", "tnCreditforsalehaircut", 10, "tcExchangecode", "NSE");
            // AD1A bought 10 and sold 4, so its net position of 6 must appear in the written file.
            Assert.Contains("AD1A,A,S,6", File.ReadAllText(Site.DownloadFile(r.Value("ManualpositionResult"))));
            // 594 matches 6 × 110 = 660 less the 10 percent haircut of 66.
            Assert.Equal(594m, Pick("toGridVal", r)["creditvalue"]);
        }

        [Fact]
        public void Lanrorex()
        {
            Call("LanrorexInterface", "tdTransactiondate", DateTime.Today, "tnCDSLFirm", 1, "tnNSDLfirm", 2);
            // Only the CDSL inflow of 7 dated today is written. The inflow of 8 is dated the day
            // before, so the file has a single line.
            Assert.Contains("|AD1A||S|I|7", File.ReadAllLines(Site.DownloadFile(r.Value("LanrorexInterfaceResult"))).Single());
        }
    }
}
