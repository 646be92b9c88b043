using System;
using System.Linq;
using Model;
using Xunit;
using static Xunit.Assert;

namespace Tests
{
    public class UtilitySebiAndDeletionsTests
    {
        const string Svc = "Services/UtilityService.svc", X = "UW8X";
        static DateTime D = new DateTime(2026, 6, 1);
        static string V(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a).Value(op + "Result");
        static string T(string op, string c, params object[] a) => string.Join(",", Site.Call(Svc, op, Site.Login(), a).Unzip<System.Data.DataTable>(op + "Result").Select().Where(r => string.Concat(r.ItemArray).Contains("UW8")).Select(r => r[c]));

        public UtilitySebiAndDeletionsTests()
        {
            Site.Sql(string.Concat("clientmaster,dematinout,ledger,trades,clientlock,scripissuesize,scripmaster,derivativemaster,exchangemaster,settlementmaster,multicompany,firmrights,voucherseries".Split(',').Select(t => $"delete from {t} t where t::text like '%UW8%';")) + @"insert into clientmaster (firmnumber,clientcode,clientname,segments) values ('01','UW8A','',:x),('01','UW8B','','');
insert into scripmaster values ('UW8S','','',''),('UW8T','','',:x); insert into derivativemaster (internalcode,exchangecode) values ('UW8C',:x);
insert into exchangemaster values (:x,'','FO'),('UW8Y','',''); insert into settlementmaster values ('01',:x,'',7,:d,:d,null,'2026-6-9');
insert into multicompany values ('UW8','UW8'); insert into firmrights values ('01','fenra','UW8',true,false,true); insert into voucherseries values ('01','UW8P','PY','',1);
insert into trades (firmnumber,exchangecode,tradedate,clientcode,scripcode,quantity,rate,servicetax) values ('01',:x,:d,'UW8A','',1,1,1),('01','NSE',:d,'UW8A','',1,1,8)", ":x", X, ":d", D);
        }

        [Fact]
        public void IssueSizesAndMultipliers()
        {
            Equal("9.00", T("CompanyIssueDetails", "issuesize", "lstCompIssueDet", new[] { new ScripIssueSizeSC { ScripCode = "UW8T", IssueSize = 9 } }.ToList(), "tcExchangeCode", X));
            Upload();
            Equal("3.00", T("companyIssueSizeforNSE", "issuesize", "tcfilename", X, "tcExchangeCode", X));
            Equal(X, T("FOGetExchList", "exchangecode"));
            StartsWith("1 ", V("GetFOContractMultiplier", "tcfilename", X, "tcExchangecode", X));
        }

        static void Upload() => Site.Upload(X, "UW8T|3", "UW8S|7", "UW8C|50", "UW8A|100", "UW8A|-40");

        [Fact]
        public void FirmRoleChecksAndAnnexure()
        {
            Equal("Firm UW8 changed", V("UpdateFirmName", "tcoldfirmname", "UW8", "tcnewfirmname", "N"));
            Equal("ViewEdit", V("RoleCheckforChangeFirm", "tcOptionType", "UW8"));
            Equal("CHECKACCOUNTGROUP 1, CHECKACCOUNT 0", V("UpdateCheckSQL", "CheckAccountGroup", 1));
            Equal("UW8A", T("GetClientAnnexure", "clientcode", "tcExchange", X));
        }

        [Fact]
        public void FundsTransferBillsAndGst()
        {
            Upload();
            Equal("UW8P", T("getSeriesMaster", "bankcode"));
            Equal("P/4,/5", T("GetFundsTransferDet", "voucherno", "tcFiletouse", X, "tcPySeriescode", "P", "dtTransactiondate", D, "tcExchange", X));
            Equal("/5", T("getDelBill", "voucherno", "tdStartdate", D, "tdEnddate", D, "Option", "BR"));
            Equal("P/4,01/06/2026,UW8A,UW8X,100.0000", System.IO.File.ReadAllLines(Site.DownloadFile(V("ExpDelDetails", "lstExch", new[] { new ExchSpanMarginSC { Nselect = true, EXCHCODE = X } }.ToList(), "OptionName", "BP", "tdStartdate", D, "tdEnddate", D)))[1]);
            Equal("1.0000", T("GetGstDetails", "gst", "tcExchange", X, "tdTransDate", D));
        }

        [Fact]
        public void SebiPayoutAndDematDeletion()
        {
            foreach (int s in new[] { 7, 8 }) V("InsertSebipayout", "listSeb", new DelSebiPayout { ExchangeCode = X, SettlementNo = s, PayoutDate = D, ClientCode = "UW8A" });
            Equal("UW8A", T("getDelDematDetail", "clientcode", "tcExchangecode", X, "tnSettlement", 7, "tdTransactiondate", D));
            Equal($"{D.AddDays(8)}", T("OpPayDate", "payoutdate", "exchangecode", X, "Spinedit", "7", "finansYear", "2026-2027"));
            StartsWith("1 ", V("ExProcDelDemEntry", "_listselected", new[] { new getSettlementMaster { ExchangeCode = X, SettlementNo = 7 } }.ToList(), "tdTransactionDate", D));
        }

        [Fact]
        public void LockAndUnlock()
        {
            Site.Upload(X, "UW8A|L", "UW8B|U");
            V("updateLockUnlock", "tcLockUnlockfile", X, "dtCBRec", D, "dtCBPay", D, "DtJouEntry", D);
            Equal("UW8A", T("getLockDetail", "clientcode", "tdFrom", D, "tdTo", DateTime.Today, "Optionname", "Lock"));
        }
    }
}
