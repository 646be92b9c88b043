using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;
using static Xunit.Assert;

namespace Tests
{
    public class UtilityLedgersTests
    {
        const string Svc = "Services/UtilityService.svc";
        /// <summary>
        /// Today, because the seed dates are current_date minus an offset in days.
        /// </summary>
        static readonly DateTime D = DateTime.Today;
        static XElement C(string o, params object[] a) => Site.Call(Svc, o, Site.Login(), a);
        /// <summary>
        /// A null table gives "". Only rows with UW4 in any value are kept. The column names are
        /// space-separated, and values use "0.##".
        /// </summary>
        static string S(DataTable t, string c) => t == null ? "" : string.Join(",", from DataRow r in t.Rows where string.Concat(r.ItemArray).Contains("UW4") select string.Join(" ", c.Split(' ').Select(k => $"{r[k]:0.##}")));
        static string T(string o, string c, params object[] a) => S(C(o, a).Unzip<DataTable>(o + "Result"), c);
        static string F(XElement r, params string[] n) => string.Join(";", n.SelectMany(x => System.IO.File.ReadAllLines(Site.DownloadFile(r.Value(x)))));

        /// <summary>
        /// Each ";" chunk is "table values": it first deletes that table's UW4 rows and then
        /// inserts. The ageviolation chunk inserts nothing and only clears. Ledger rows are dated a
        /// days back with product a/40+1, so a=0 gives product 1, a=40 gives product 2 and a=400
        /// gives product 11. Only the UW4K rows are reconciled.
        /// </summary>
        public UtilityLedgersTests() => Site.Sql(string.Concat(@"clientmaster values ('01','UW4A',''),('02','UW4Z','');
bankmaster (firmnumber,bankcode) values ('01','UW4K'),('02','UW4J');
narrationmaster values ('01','UW4N','',''),('02','UW4O','','');
ledger (firmnumber,voucherdate,clientcode,amount,vouchertype,voucherno,productcode,reconciled) select '01',current_date-a,c,m,t,v,a/40+1,c='UW4K' from (values (0,'UW4A',100,'BP','UW4P'),(0,'UW4K',-100,'BP','UW4P'),
 (0,'UW4B',50,'BP','UW4Q'),(40,'UW4A',-30,'BR',''),(40,'UW4K',30,'BR',''),(1,'UW4K',5,'BR',''),(400,'UW4A',107,'','')) v(a,c,m,t,v);
spanshortfall values ('UW4H',10);
exchangesetup values ('01','UW4X','','','','','M1');
bankrecoformat values ('UW4F','','','|',1,2,3,4);
paymentrequest (firmnumber,clientcode,amount) values ('01','UW4A',100),('01','UW4B',50);
marginbreakup values ('01',now(),'UW4A','UW4X',1000),('01',now(),'UW4A','UW4Y',500);
bankpledgemaster values ('01','UW4M','',0,'',null,'','',0,1);
scripmaster values ('UW4S','','UW4I','UW4X');
pledgestock values (default,'01','UW4M','UW4A','UW4S',10),(default,'01','UW4L','UW4B','UW4S',3);
ageviolation select * from ageviolation limit 0".Split(';').Select(x => string.Format("delete from {0} where {0}::text~'UW4'; insert into {1};", x.Remove(x.IndexOf(' ')), x))));

        /// <summary>
        /// UW4Y has no membership code, so it adds nothing. Each reversal posts a pair of legs on
        /// the debit account.
        /// </summary>
        [Fact] public void Reversal() => Equal("M1;UW4A -100,UW4D 100,UW4D -100,UW4K 100;1 reversed;UW4A 100;BANK UW4K,NARRATION UW4N", T("getMemberShipCode", "cmembershipcode", "tcExchange", "UW4X")
            + T("getMemberShipCode", "", "tcExchange", "UW4Y") + ";" + T("ExportReversepayment", "clientcode amount", "tcPaymentfile", Site.Upload("uw4p", "UW4P"),
            "tcDebitAc", "UW4D", "tdTransactiondate", D, "tdJvdate", D, "tdRecdate", D) + ";" + C("Updatereversalpayreq", "tcPaymentreversal", "uw4p").Value("UpdatereversalpayreqResult")
            + ";" + T("getReversepaymentdet", "clientcode amount", "tcPaymentfile", "uw4p") + ";" + T("GetMasterdet", "kind code"));
        [Fact] public void Ledger()
        {
            var a = C("getAgeViolation", "tnAgeAbove", 30);
            C("getSaveAgeViolation", "tcFileName", a.Value("tcFileName"));
            // Within 50 days, product 1 holds 100 and product 2 holds -30. The age violation is
            // 107 - 30 = 77, the rows older than 30 days.
            Equal("UW4A;1 100,2 -30;77", T("Getcllist", "clientcode") + ";" + T("Productwiseledbal", "productcode balance", "tdstartdate", D.AddDays(-50), "tdEnddate", D, "tcClientcode", "UW4A") + ";" + S(Site.Sql("select * from ageviolation"), "amount"));
        }

        /// <summary>
        /// UW4A1 is not a client, so its row keeps an empty code. The row dated after ToDate is
        /// dropped.
        /// </summary>
        [Fact] public void BankFile() => Equal("BANK UW4K,FORMAT UW4F;UW4K|01/01/2000|1|500|UW4A;UW4K|01/01/2000|4|600|;UW4K|01/01/2000|2|-20|", T("GetDetailsforBankRecFile", "kind code") + ";" + F(C("GetBankReceiptData", "tcFileName", Site.Upload("uw4b", "01/01/2000|1|500|UW4A", "01/01/2000|4|600|UW4A1", "01/01/2000|2|-20|", "01/01/2099|3|9|"), "obj", new BankRecFileSC { BankCode = "UW4K", FileType = "UW4F", ToDate = D }),
            "tcFiletoimport", "loReversalfile"));
        /// <summary>
        /// Within 9 days only the 5 receipt on UW4K matches. The 30 receipt is 40 days old.
        /// </summary>
        [Fact] public void BankReco() => Equal("UW4K;1 deleted", T("getBankmaster", "bankcode") + ";" + C("DeleteBankReco", "FirmNumber", "01", "Oowncode", "UW4K", "TransactionType", "BR", "StartDate", D.AddDays(-9), "EndDate", D)
            .Value("DeleteBankRecoResult"));
        /// <summary>
        /// The 100 shortfall is posted to UW4A with the opposite leg on the offset account.
        /// </summary>
        [Fact] public void Span() => Equal("UW4A 100,UW4O -100", T("GetManualSpanJVDet", "clientcode amount", "lstExchange", new[] { new getExchangemaster { EXCHANGECODE = "UW4X" } },
            "ldStartDate", D, "ldEndDate", D, "OptionName", "UW4H", "tcOffsetaccount", "UW4O"));
        /// <summary>
        /// Only UW4A's 10 is pledged with UW4M. UW4B's 3 sits with UW4L.
        /// </summary>
        [Fact] public void Pledge() => Equal($"P,{D:dd/MM/yyyy},UW4A,UW4I,10.0000", F(C("ExportExcPledgeScrip", "tdTransactiondate", D, "tcXmlFile",
            C("GetClientPldgeDetails", "tdTransdate", D, "tnExchangepledge", 1).Value("lcXmlFileName"), "tcExchangecode", "UW4X", "tcOperation", "P"), "vFileDetail"));
        /// <summary>
        /// UW4A's -30 receipt moves to UW4B.
        /// </summary>
        [Fact] public void Receipt() => Equal("trueUW4B -30", C("setReceiptEntryMovement", "vReceiptSpanXmlFile", C("getReceiptEntryMovement", "vClientCode", "UW4A").Value("vFileName"), "vClientCode", "UW4B")
            .Value("setReceiptEntryMovementResult") + S(Site.Sql("select * from ledger where amount=-30"), "clientcode amount"));
    }
}
