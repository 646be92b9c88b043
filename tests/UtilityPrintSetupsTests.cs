using System;
using System.Data;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class UtilityPrintSetupsTests
    {
        const string Svc = "Services/UtilityService.svc";
        modUser u = Site.Login();

        public UtilityPrintSetupsTests()
        {
            u.FirmNumber = "UW6";
            Site.Sql(@"delete from printsetup where firmnumber='UW6';delete from bankmaster where bankcode like 'UW6%';delete from branchmaster where branchcode like 'UW6%';
delete from exchangemaster where exchangecode like 'UW6%';insert into firmrights values ('UW6','fenra','PrePrintChequeSetup',true,false,true,false) on conflict do nothing;
insert into bankmaster (firmnumber,bankcode) values ('UW6','UW6B'),('01','UW6X');insert into branchmaster values ('UW6','UW6R'),('01','UW6Y');
insert into exchangemaster values ('UW6C','c','CM'),('UW6F','f','FO'),('UW6M','m','COM')");
        }

        string R(string op, int c, params object[] a) => string.Join(",", Site.Call(Svc, op, u, a).Unzip<DataTable>(op + "Result").Rows.Cast<DataRow>().Select(x => x[c] + "").Where(v => v[0] < 'A' || v.StartsWith("UW6")));

        string Save<T>(string op, bool on, string lists) where T : new()
        {
            var l = lists.Split(';').Select(s => s == "" ? null : s.Split(',').Select(i =>
            {
                var t = new T();
                var p = typeof(T).GetProperties();
                var v = i.Split('/');
                for (int k = 0; k < v.Length; k++) p[k].SetValue(t, Convert.ChangeType(v[k], p[k].PropertyType));
                return t;
            }).ToList()).ToArray();
            return Site.Call(Svc, op, u, "lst", op.EndsWith("Win") ? (object)l[0][0] : l[0], op.Contains("Cheq") ? "lstBank" : "lstExch", l[1], "lstBranch", l[2],
                op.EndsWith("Win") ? "ChkGlobalSetting" : op.Contains("Contract") ? "isMergeContractSetting" : "isGlobalSetting", on).Value(op + "Result");
        }

        [Fact]
        public void ChequeSetups()
        {
            Assert.Equal("UW6B|UW6B", R("getCBCodeForPrePrint", 0) + "|" + R("getCBCodeForPrePrintWin", 0));
            Assert.Equal("CHEQUE setup saved: 5 field(s)", Save<PrePrintChequeSetupSC>("SaveChequeSetup", false, "//Date/1,//Pay/2;UW6B//Pay/3,UW6Z//Date/9;UW6B/UW6R/Date/4"));
            Assert.Equal("ViewEdit", Site.Call(Svc, "getChequeSetup", u).Element("RoleButton").Value);
            Assert.Equal("4,3", R("getChequeSetup", 4, "tcBankCode", "UW6B", "tcBranchCode", "UW6R"));
            Save<PrePrintedChqWinSC>("SaveChequeSetupWin", false, "//4;UW6B//14;UW6Z/UW6R/9");
            Assert.Equal(new[] { 14m, 4, 9 }, new[] { "UW6B", "UW6Q", "UW6Z" }.Select(b => Site.Call(Svc, "getChequeSetupWin", u, "tcBankCode", b, "tcBranchCode", "UW6R")
                .Unzip<System.Collections.Generic.List<PrePrintedChqWinSC>>("getChequeSetupWinResult")[0].DateTop));
        }

        [Fact]
        public void ContractSetup()
        {
            Assert.Equal("UW6R,UW6C,UW6F,UW6M|UW6R,UW6M", R("getExchangeBranchCode", 1) + "|" + R("getBranchCodeNSDX", 1));
            Save<PrePrintedCommonContractSC>("SaveCommonContractSetup", false, "//A/1;UW6M//A/2;");
            Save<PrePrintedCommonContractNCDEXSC>("SaveCommonContractNSDEXSetup", false, "//C/3;;");
            Save<PrePrintedCommonContractMCXSC>("SaveCommonContractMCX", false, ";UW6M//B/5;");
            Func<string, string> g = x => R("getCommonContractSetup", 4, "tcExchCode", x, "tcBranchCode", "UW6R");
            Assert.Equal("2,5,3|1,3", g("UW6M") + "|" + g("UW6F"));
            Save<PrePrintedCommonContractSC>("SaveCommonContractSetup", true, "//A/7;UW6M//A/8;");
            Assert.Equal("7,5,3", g("UW6M"));
        }

        [Fact]
        public void BillSetup()
        {
            Assert.Equal("UW6R,UW6F,UW6M|UW6R,UW6C", R("getBranchCode", 1) + "|" + R("getBranchCodeCash", 1));
            Save<PrePrintedBillSetupSC>("SaveBillSetup", false, "//T/1;UW6F//T/2;UW6F/UW6R/T/3");
            Save<PrePrintedBillSetupCashSC>("SaveBillSetupCash", false, "//T/9;;");
            Func<string, string, string> g = (r, o) => R("getBillSetup", 4, "tcExchCode", "UW6F", "tcBranchCode", r, "OptionType", o);
            Assert.Equal("3|9", g("UW6R", "") + "|" + g("UW6R", "Cash"));
        }
    }
}
