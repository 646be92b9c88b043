using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    /// <summary>MasterService, part 1: firms, exchange parameters, FT brokerage, branch audit, lists, software behaviour, pledgees, MVM, AML.</summary>
    public class MasterFirmExchangeTests
    {
        static XElement Call(string op, params object[] args) => Site.Call("Services/MasterService.svc", op, Site.Login(), args);

        static DataRow Row(XElement r, string name, string filter) => r.Unzip<DataTable>(name).Select(filter).Single();

        static string[] Lines(XElement r, string name) => File.ReadAllLines(Site.DownloadFile(r.Element(name).Elements().Single().Value));

        static void Exchange() => Site.Sql("delete from exchangeparameter where exchangecode = 'H1X'; delete from exchangemaster where exchangecode = 'H1X'; insert into exchangemaster values ('H1X', 'H1 Exchange', 'H1S')");

        [Fact]
        public void FirmIsCreatedListedAndRenamed()
        {
            Site.Sql("delete from multicompany where firmnumber = 'T1'");
            var firm = new AppendInformationSC { FirmNumber = "T1", FirmName = "H1 Firm", FinancialYear = "2026-2027" };
            Assert.Equal("true", Call("CreateFirm", "mAppendInformationSC", firm).Value("CreateFirmResult"));
            Assert.Equal("H1 Firm", Row(Call("GetFirmList"), "GetFirmListResult", "firmnumber = 'T1'")["firmname"]);
            firm.FirmName = "H1 Renamed";
            Assert.Equal("Firm T1 saved", Call("SaveFirmList", "mData", firm).Value("SaveFirmListResult"));
            Assert.Equal("H1 Renamed", Site.Sql("select firmname from multicompany where firmnumber = 'T1'").Rows[0][0]);
        }

        [Fact]
        public void ExchangeParameterIsSavedAndFound()
        {
            Exchange();
            var saved = Call("SetExchangeParameter", "vExchangeParameterList", new getExchangeParameterList { ExchangeCode = "H1X", ParameterName = "LotSize", ParameterValue = "50" });
            Assert.Equal("Parameter LotSize of H1X saved", saved.Value("gMessage"));
            var found = Call("getExchangeparameterchkmkr", "tnAngleselection", 0, "tnDatasessionid", 0, "tcMainstring", "lot", "tcSubstring", "5", "tcExchangecode", "H1X");
            Assert.Equal("50", Row(found, "getExchangeparameterchkmkrResult", "parametername = 'LotSize'")["parametervalue"]);
            var codes = Call("GetExchangeCode", "tcOptionType", "H1S");
            Assert.Equal("1 exchange(s)", codes.Value("mResult"));
            Assert.Equal("H1 Exchange", Row(codes, "GetExchangeCodeResult", "true")["exchangename"]);
        }

        [Fact]
        public void CheckedChangesAreConvertedAndAwaitCheck()
        {
            Exchange();
            var rows = new[] { "Flag|0|true", "Lot|9|false", "Mode|Y|true" }.Select(s => s.Split('|'))
                .Select(f => new getExchangeParameterCheckerMaker { ExchangeCode = "H1X", ParameterName = f[0], ParameterValue = f[1], Checked = f[2] == "true" }).ToList();
            var saved = Call("SetExchangeParameterCkrMkr", "vExchangeParameterCkrMkrList", rows, "vCnvrtFlds_02YN", "flag", "vCnvrtFlds_YN20", "Mode", "naspuniqueid", 7);
            Assert.Equal("2 change(s) saved for checking", saved.Value("gMessage"));
            var pending = Call("GetExchangeParameterCkrMkr", "vExchangecode", "H1X");
            Assert.Equal("Y2", string.Join("", pending.Unzip<DataTable>("GetExchangeParameterCkrMkrResult").Rows.Cast<DataRow>().Select(r => r["pendingvalue"])));
            Assert.Equal("H1X", Row(Call("GetExchangeParameterCode", "vCriteria", "h1 exch"), "GetExchangeParameterCodeResult", "true")["exchangecode"]);
        }

        [Fact]
        public void FtBrokerageExportHoldsTradesInRange()
        {
            Site.Sql("delete from trades where clientcode = 'H1FT'");
            foreach (int day in new[] { 4, 6, 40 })
                Site.Sql("insert into trades (firmnumber, exchangecode, tradedate, clientcode, productcode, scripcode, quantity, rate, brokerage) values ('01', 'NSE', :d, 'H1FT', '7', 'S', 1, 9, :b)",
                    ":d", new DateTime(2026, 5, 1).AddDays(day), ":b", day);
            var export = Call("GetFTBrokerageExport", "tdStartdate", new DateTime(2026, 5, 1), "tdEnddate", new DateTime(2026, 5, 31), "tnProducttype", 7, "tcOptionName", "h1ft");
            Assert.Equal(10m, export.Unzip<DataTable>("GetFTBrokerageExportResult").Select("clientcode = 'H1FT'").Sum(r => (decimal)r["brokerage"]));
            Assert.Equal(2, Lines(export, "vFileDetail").Count(l => l.Contains("H1FT")));
            Assert.Equal("h1ft_20260501_20260531.csv", export.Value("lcBrokerageOutputFilename"));
        }

        [Fact]
        public void BranchAuditGivesRowsInRangeForOperator()
        {
            Site.Sql("delete from auditbranchmaster where operator like 'H1%'; insert into auditbranchmaster (auditdate, operator, branchcode) values " +
                "('2026-03-02 10:00', 'H1A', 'B1'), ('2026-03-05', 'H1A', 'B2'), ('2026-03-02', 'H1B', 'B3')");
            Func<string, int, string> branches = (op, sel) => string.Join(",", Call("AuditBranchMaster", "tdStartdate", new DateTime(2026, 3, 1), "tdEnddate", new DateTime(2026, 3, 2),
                "tcOperator", op, "tnSelectioncriteria", sel).Unzip<DataTable>("AuditBranchMasterResult").Select("operator like 'H1%'").Select(r => r["branchcode"]));
            Assert.Equal("B1", branches("H1A", 1));
            Assert.Equal("B1,B3", branches("", 0));
        }

        [Fact]
        public void ProductsAndExchangesAreListed()
        {
            Exchange();
            Site.Sql("delete from productmaster where productcode in (9101, 9102); insert into productmaster values (9101, 'H1 Product', null), (9102, 'H1 Other', 'H1Q')");
            var products = Call("getProductMaster", "tcOptionType", "H1P").Unzip<DataTable>("getProductMasterResult");
            Assert.Equal("H1 Product", products.Select("productcode >= 9101").Single()["productname"]);
            Assert.Equal("H1S", Row(Call("getExchangeDetails"), "getExchangeDetailsResult", "exchangecode = 'H1X'")["segment"]);
        }

        [Fact]
        public void SoftwareBehaviourKeepsTheFirmsValues()
        {
            Site.Sql("delete from softwarebehaviour where firmnumber = '01'");
            var args = System.Reflection.Assembly.LoadFrom(Site.DownloadFile("../../bin/BLL.dll")).GetType("BLL.bllSoftwareBehaviour").GetMethod("SetSoftwareBehaviour").GetParameters().SelectMany((p, i) => new[] { p.Name,
                p.ParameterType == typeof(string) ? "v" + i : p.ParameterType == typeof(int) ? i : p.ParameterType == typeof(double) ? i + 0.5 : (object)new DateTime(2026, 7, 9) }).ToArray();
            Assert.Equal("Software behaviour of firm 01 saved", Call("SetSoftwareBehaviour", args).Value("SetSoftwareBehaviourResult"));
            var load = Call("GetSotwareBehaviour", "RecordNum", 1, "AllRecords", false);
            DataRow row = Row(load, "GetSotwareBehaviourResult", "true");
            Assert.Equal("1", load.Value("count"));
            Assert.Equal(new object[] { 1, 5.5m, "v52", 95, new DateTime(2026, 7, 9) },
                new[] { "thirdpartycheque", "incdecmarketrate", "smtpserver", "nonesidetimewise", "dclientvalidcutoffdate" }.Select(c => row[c]));
        }

        [Fact]
        public void PledgeeIsAddedCountedAndPrinted()
        {
            Site.Sql("delete from pledgeemaster where pledgeecode = 'H1P1'");
            var pledgee = new SCGetPledgeeMaster { PledgeeCode = "H1P1", PledgeeName = "H1 Pledgee", DpId = "IN300001", BoId = "10000001" };
            Assert.Equal("Pledgee H1P1 added", Call("GetPledgeeDetails", "vPledgeeParam", pledgee, "UserAction", "Add").Value("GetPledgeeDetailsResult"));
            Assert.Equal("Pledgee H1P1 already exists", Call("GetPledgeeDetails", "vPledgeeParam", pledgee, "UserAction", "A").Value("GetPledgeeDetailsResult"));
            var load = Call("getPledgeeMaster", "RecordNum", 1, "AllRecords", true, "tcCalledFor", "");
            Assert.Equal(Site.Sql("select count(*) from pledgeemaster").Rows[0][0].ToString(), load.Value("count"));
            Assert.Contains(Lines(Call("getPledgeeDosFile", "tcOutputFileName", "h1pledgee.csv", "tnNoOfCopies", 1, "tcCompnayName", "F", "tcAction", "P"), "getPledgeeDosFileResult"),
                l => l == "H1P1,H1 Pledgee,IN300001,10000001");
        }

        [Fact]
        public void MvmMarginsSetAreLoaded()
        {
            Site.Sql("delete from derivativemvm where securitycode = 'H1SEC'; delete from scripmaster where scripcode = 'H1SEC'; insert into scripmaster (scripcode, scripname) values ('H1SEC', 'H1 Security')");
            var set = Call("SetDerivativeMVMMarginOpr", "exchange", "NSE", "securitycode", "H1SEC", "appdate", new DateTime(2026, 5, 1), "margin", 12.5, "AdditionalLong", 1, "AdditionalShort", 2,
                "SpecialLong", 3, "SpecialShort", 4, "ExpiryDate", new DateTime(2026, 5, 28), "ctxtASMmar", 5, "OptionName", "", "UserAction", "Add");
            Assert.Equal("Margins of H1SEC added", set.Value("SetDerivativeMVMMarginOprResult"));
            DataRow row = Row(Call("GetDerivativeMVMMarginLoad", "AllRecords", true, "OptionName", "", "tcOptionType", ""), "GetDerivativeMVMMarginLoadResult", "securitycode = 'H1SEC'");
            Assert.Equal(new object[] { "H1 Security", 12.5m, 1m, 4m, 5m }, new[] { "scripname", "margin", "additionallong", "specialshort", "asmmargin" }.Select(c => row[c]));
            Assert.Equal("H1SEC", Row(Call("getCompanyName", "SearchFilter", "h1 sec"), "getCompanyNameResult", "true")["scripcode"]);
        }

        [Fact]
        public void AmlProfileIsAddedLoadedAndPrinted()
        {
            Site.Sql("delete from amlprofile where profilecode = 'H1AML'");
            var added = Call("GetAMLProfileCodeeOpr", "vAMLParam", new GetAMLProfileCode { ProfileCode = "H1AML", Description = "H1 High", RiskLevel = 3 }, "UserAction", "Add");
            Assert.Equal(3, Row(added, "GetAMLProfileCodeeOprResult", "true")["risklevel"]);
            Assert.Equal("H1 High", Row(Call("GetAMLLoad", "AllRecords", true, "tcCalledFor", ""), "GetAMLLoadResult", "profilecode = 'H1AML'")["description"]);
            Assert.Contains("H1AML,H1 High,3", Lines(Call("getAMLDosFile", "tcOutputFileName", "h1aml.csv", "tnNoOfCopies", 1, "tcCompnayName", "F", "tcAction", "P"), "getAMLDosFileResult"));
        }
    }
}
