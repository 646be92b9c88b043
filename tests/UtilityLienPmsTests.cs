using System.Collections.Generic;
using System.Data;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class UtilityLienPmsTests
    {
        const string Svc = "Services/UtilityService.svc";
        static System.DateTime t = new System.DateTime(2026, 5, 7), o = t.AddDays(-9);
        static XElement C(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a);
        static object Z(string op, string col, params object[] a) => C(op, a).Unzip<DataTable>(op + "Result")?.Rows[0][col];
        static string F(XElement r, string n) => System.IO.File.ReadAllText(Site.DownloadFile(r.Value(n))).Trim();

        public UtilityLienPmsTests() => Site.Sql(@"delete from ledger where clientcode like 'UW3%'; delete from clientmaster where clientcode like 'UW3%'; delete from lienpayinpayout;
delete from finacleresponse; delete from trades where clientcode like 'UW3%';
insert into clientmaster (clientcode, bankaccount, bankcode, groupcode, clientname, firmnumber) select *, '', '01' from (values ('UW3E','AE','K','G'), ('UW3F','AF','K',''), ('UW3H','AH','','')) v;
insert into ledger (clientcode, amount, voucherdate, firmnumber, exchangecode) select c, a, date '2026-05-04' + d, '01', 'UW3X' from (values ('UW3E',800,0), ('UW3F',-300,0), ('UW3H',50,0), ('UW3E',7,1)) v(c, a, d)");

        [Fact]
        public void Pms()
        {
            Site.Sql("insert into investorgroup values ('01','UW3G',''), ('UW3','UW3H','') on conflict do nothing;insert into trades (clientcode, quantity, firmnumber, exchangecode, tradedate, scripcode, rate) select *, '01', 'NSE', date '2026-05-02', 'S', 5 from (values ('UW3E',10), ('UW3F',4)) v");
            Assert.Equal("UW3G", Assert.Single(C("SelectInvestorSegment").Unzip<DataTable>("SelectInvestorSegmentResult").Select("code like 'UW3%'"))[0]);
            Assert.EndsWith("UW3E,S,10.0000,5.0000,0.0000", F(C("UpExportToPMS", "InvestorGroup", "G", "Exchange", "NSE", "Segment", "CM", "FromDate", "01/05/2026", "ToDate", "31/05/2026"), "ocFilename"));
        }

        [Fact]
        public void Finacle()
        {
            object[] f = { "Exchange", "UW3X", "TranDate", "04/05/2026", "ExpTranDate", "05/05/2026", "tcIgnoreExpiry", "Y" };
            Assert.Equal(800m, Z("UpGetFinacle", "amount", f));
            var x = C("UpExportFinacle", f);
            Assert.Equal("AE|800.0000|UW3E\nAH|50.0000|UW3H AF|300.0000|UW3F", F(x, "ocFilename1") + " " + F(x, "ocFilename2"));
            object[] a = { "tcDebitfile", Site.Upload("UW3d", "UW3E|800|S", "UW3H|50|F"), "tcCreditfile", Site.Upload("UW3c", "UW3F|300|S") };
            x = C("ImportFinacleresponce", a);
            Assert.EndsWith("UW3d,UW3H|50|F", F(x, "tcFailurefilename"));
            C("InsertFinacleresimprecord", "tcFilename", "UW3d", "tlInsert", true);
            Assert.Equal(300m, Z("ImportFinacleresponce", "amount", a));
        }

        [Fact]
        public void Lien()
        {
            C("SaveLienGridValue", "loParam", new List<LienPayinPayoutSC> { new LienPayinPayoutSC { ClientCode = "UW3E", LienDate = t.AddDays(1), LienAmount = 500 } });
            var x = C("Asianlien", "tdFinancestartdate", o, "tdFinanceenddate", t, "tcBankcode", "K", "tcExchangecode", "UW3X",
                "tcLienfile", Site.Upload("UW3l", "UW3E|500"), "tnLientodebit", 1);
            Assert.Equal("500 AE|500|UW3E|0 AF|300.0000|UW3F|0 307.0000", Z("LienPayinPayoutDetails", "lienamount") + " " + F(x, "tcDebitfile") + " " + F(x, "tcCreditfile")
                + " " + Z("Hrrtlien", "debit", "tcExchangecode", "UW3X", "tdFinancedate", t));
        }

        [Fact]
        public void Saves()
        {
            C("UpdateInterestRate", "tcFilename", Site.Upload("UW3r", "UW3E|12.5", "UW3Z|9"));
            C("UpdateDormantAcc", "tcDormantAccfile", Site.Upload("UW3m", "c", "UW3E,E"), "tldormant", true);
            C("UpdateBorrowedFund", "tnBorrowFund", 1234.5, "tdTranDate", t);
            C("SaveRakshakDetails", "lstRakshak", new List<RakshakActSC> { new RakshakActSC { FirmNumber = "01", RegistrationNo = "UW3N" } });
            Site.Sql("insert into marketrate values ('01','k','2026-05-02','N','UW3S',10), ('01','k','2026-07-02','N','UW3S',9) on conflict do nothing");
            Assert.Equal("12.5 1234.5 UW3N 10.0000", Site.Sql("select rate from interestrate natural join clientmaster where dormant").Rows[0][0] + " " + Z("GetBorrowedFund", "amount", "tdTranDate", t)
                + " " + Z("getFirmDetails", "registrationno") + " " + Z("getMarketRate", "rate", "tdStartdate", o, "tdEnddate", t, "tcScripfilter", "UW3S"));
        }
    }
}
