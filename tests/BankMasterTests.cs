using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    /// <summary>MasterService, part 6: banks, RTGS banks, payment determination, investor groups, exchange setup, distinct valuation, dealers, FT templates, opening letters.</summary>
    public class BankMasterTests
    {
        static XElement Call(string operation, params object[] args)
        {
            return Site.Call("Services/MasterService.svc", operation, Site.Login(), args);
        }

        static DataRow[] Rows(XElement response, string name)
        {
            return response.Unzip<DataTable>(name).Rows.Cast<DataRow>().ToArray();
        }

        static string Printed(XElement response, string name)
        {
            return File.ReadAllText(Site.DownloadFile(response.Element(name).Elements().Single(e => e.Name.LocalName == "ZipName").Value));
        }

        [Fact]
        public void BankIsAddedCountedAndFound()
        {
            Site.Sql("delete from bankmaster where bankcode = 'H6B'");
            Assert.Equal("Bank H6B added", Call("SetBankMaster", "Oowncode", "H6B", "City", "Pune", "Pincode", 411001, "RTGSBankName", "Six Bank", "UserAction", "Add").Value("SetBankMasterResult"));
            Assert.Equal("Bank H6B already exists", Call("SetBankMaster", "Oowncode", "H6B", "UserAction", "Add").Value("SetBankMasterResult"));
            var load = Call("GetBankMasterLoad", "AllRecords", true);
            Assert.Equal(Site.Sql("select count(*) from bankmaster where firmnumber = '01'").Rows[0][0].ToString(), load.Value("count"));
            Assert.Equal("Six Bank", Rows(Call("getBankSearch", "lcSearchFilter", "six b"), "getBankSearchResult").Single()["bankname"]);
        }

        [Fact]
        public void RtgsBankIsFoundAndPrinted()
        {
            Site.Sql("delete from rtgsbankmaster where ifsccode = 'HSIX0000006'");
            Assert.Equal("IFSC HSIX0000006 added", Call("SetRTGSBankMaster", "RTGSBankName", "Six Bank", "IFSCCode", "HSIX0000006", "Branch", "Camp", "UserAction", "A").Value("SetRTGSBankMasterResult"));
            Assert.Equal("Camp", Rows(Call("getRTGSBankSearch", "lcSearchFilter", "HSIX"), "getRTGSBankSearchResult").Single()["branch"]);
            Assert.Contains("HSIX0000006,Six Bank,Camp", Printed(Call("getRTGSBankDosFile", "tcOutputFileName", "rtgs6.csv", "tnNoOfCopies", 1), "getRTGSBankDosFileResult"));
        }

        [Fact]
        public void BranchMappedToBankIsListed()
        {
            Site.Sql("delete from paymentdetermination where branchcode = 'H6BR'; delete from bankmaster where bankcode = 'H6P'; insert into bankmaster (firmnumber, bankcode, bankname) values ('01', 'H6P', 'Pay Bank')");
            Assert.Equal("Payment determination of H6BR added", Call("SetPaymentDetermination", "BranchHOCode", "H6BR", "BankCode", "H6P", "UserAction", "Add").Value("SetPaymentDeterminationResult"));
            Assert.Equal("Pay Bank", Rows(Call("GetPaymentDetermination", "AllRecords", true), "GetPaymentDeterminationResult").Single(r => (string)r["branchcode"] == "H6BR")["bankname"]);
            Assert.Equal("H6P", Rows(Call("getPaymentSearch", "lcSearchFilter", "H6BR"), "getPaymentSearchResult").Single()["bankcode"]);
            Assert.Contains("H6BR,H6P,Pay Bank", Printed(Call("getPaymentDosFile", "tcOutputFileName", "pay6.csv"), "getPaymentDosFileResult"));
        }

        [Fact]
        public void InvestorGroupIsCountedAndPrinted()
        {
            Site.Sql("delete from investorgroup where groupid = 'H6G'");
            Assert.Equal("Investor group H6G added", Call("SetInvestorGroup", "InvestorGroupID", "H6G", "InvestorGroupName", "Six Group", "City", "Pune", "UserAction", "Add").Value("SetInvestorGroupResult"));
            Assert.Equal(Site.Sql("select count(*) from investorgroup").Rows[0][0].ToString(), Call("GetInvestorGroup", "AllRecords", true).Value("count"));
            Assert.Contains("H6G,Six Group,,Pune", Printed(Call("getInvestorDosFile", "tcOutputFileName", "inv6.csv", "tcAction", "P"), "getInvestorDosFileResult"));
        }

        [Fact]
        public void ExchangeSetupComesBackInTheSetsShape()
        {
            Site.Sql("delete from exchangesetup where cexchangecode = 'H6X'");
            object[] setup = { "CExchangeCode", "H6X", "COperation", "CM", "NServiceTax", 18.5, "CDirector3", "Dir Three", "DVerifiedDate", new DateTime(2026, 6, 1), "Nverified", 1 };
            Assert.Equal("Setup of H6X (CM) added", Call("SetExcWiseSetupParam", setup).Value("SetExcWiseSetupParamResult"));
            Assert.Equal("Setup of H6X (CM) changed", Call("SetExcWiseSetupParam", setup).Value("SetExcWiseSetupParamResult"));
            DataTable got = Call("GetExcWiseSetupParam", "ExchangeCode", "H6X", "Operation", "CM").Unzip<DataTable>("GetExcWiseSetupParamResult");
            Assert.Equal(95, got.Columns.Count);
            Assert.Equal("NServiceTax", got.Columns[9].ColumnName);
            Assert.Equal(18.5m, got.Rows[0]["NServiceTax"]);
            Assert.Equal("Dir Three", got.Rows[0]["CDirector3"]);
        }

        [Fact]
        public void DistinctValuationRowsAreChangedAndDeleted()
        {
            Site.Sql("delete from distinctvaluation where scripcode = 'H6S'; insert into distinctvaluation (firmnumber, scripcode, valuationrate) values ('01', 'H6S', 10), ('01', 'H6S', 20)");
            DataRow[] rows = Rows(Call("GetDistinctValuation"), "GetDistinctValuationResult").Where(r => (string)r["scripcode"] == "H6S").ToArray();
            string first = rows[0]["rowid"].ToString(), second = rows[1]["rowid"].ToString();
            Assert.Equal("Row " + first + " changed", Call("UpDelDistinctValuation", "UpdatingString", "12.5|15", "ROWID", first).Value("UpDelDistinctValuationResult"));
            Assert.Equal("Row " + second + " deleted", Call("UpDelDistinctValuation", "UpdatingString", "D", "ROWID", second).Value("UpDelDistinctValuationResult"));
            DataRow left = Site.Sql("select * from distinctvaluation where scripcode = 'H6S'").Rows.Cast<DataRow>().Single();
            Assert.Equal(first, left["rowid"].ToString());
            Assert.Equal(15m, left["haircut"]);
        }

        [Fact]
        public void ExceptionalDealerBranchesAreListed()
        {
            Site.Sql("delete from exceptionaldealerbranch where frombranch = 'H6B1'; delete from branchmaster where branchcode in ('H6B1', 'H6B2'); insert into branchmaster values ('01', 'H6B1', 'One'), ('01', 'H6B2', 'Two')");
            Assert.Equal(2, Rows(Call("getBranchCodes"), "getBranchCodesResult").Count(r => ((string)r["branchcode"]).StartsWith("H6B")));
            Assert.Equal("Branch H6B1 to H6B2 added", Call("SetExceptionalDealerBranch", "FromBranch", "H6B1", "ToBranch", "H6B2", "ValidityDate", new DateTime(2026, 12, 31), "UserAction", "Add").Value("SetExceptionalDealerBranchResult"));
            DataRow row = Rows(Call("GetExceptionalDealerBranch", "AllRecords", true), "GetExceptionalDealerBranchResult").Single(r => (string)r["frombranch"] == "H6B1");
            Assert.Equal(new DateTime(2026, 12, 31), row["validitydate"]);
        }

        [Fact]
        public void CorporateCtclDealerIsListed()
        {
            Site.Sql("delete from corporatectcldealer where groupcode = 'H6C'");
            Assert.Equal("Dealer H6D1 added", Call("SetCorporateCTCLDealer", "CTCLGroupCode", "H6C", "CTCLDealerCode", "H6D1", "UserAction", "Add").Value("SetCorporateCTCLDealerResult"));
            Assert.Equal("Dealer H6D1 changed", Call("SetCorporateCTCLDealer", "CTCLGroupCode", "H6C", "CTCLDealerCode", "H6D2", "CTCLCurrDealerCode", "H6D1", "UserAction", "Modify").Value("SetCorporateCTCLDealerResult"));
            Assert.Equal("H6D2", Rows(Call("GetCorporateCTCLDealer", "AllRecords", true), "GetCorporateCTCLDealerResult").Single(r => (string)r["groupcode"] == "H6C")["dealercode"]);
        }

        [Fact]
        public void SavedTemplateIsFoundByItsString()
        {
            Site.Sql("delete from ftprefrisktemplate where templatecode = 'H6T'");
            var template = new ModFTPrefRiskTemplate { TemplateCode = "H6T", TemplateName = "Six", ConcateString = "H6|VAR|50" };
            Assert.Equal("Template H6T added", Call("SetFTPrefrenceRiskTempMaster", "vFTParam", template, "UserAction", "Add").Value("SetFTPrefrenceRiskTempMasterResult"));
            Assert.Equal("H6T", Call("CheckConcateString", "ConcateString", "H6|VAR|50").Unzip<List<ModFTPrefRiskTemplate>>("CheckConcateStringResult").Single().TemplateCode);
            Assert.Null(Call("CheckConcateString", "ConcateString", "H6|VAR|51").Unzip<List<ModFTPrefRiskTemplate>>("CheckConcateStringResult"));
        }

        [Fact]
        public void ClientsOpenedBetweenTheDatesAreListed()
        {
            Site.Sql("delete from clientmaster where clientcode like 'H6C%'; insert into clientmaster (firmnumber, clientcode, clientname, createddate) values " +
                "('01', 'H6C1', 'In', '2026-04-02'), ('01', 'H6C2', 'Also', '2026-04-30'), ('01', 'H6C3', 'Out', '2026-05-01')");
            var listed = Rows(Call("GetClientListTableAccount", "StartDate", new DateTime(2026, 4, 1), "EndDate", new DateTime(2026, 4, 30)), "GetClientListTableAccountResult");
            Assert.Equal(new[] { "H6C1", "H6C2" }, listed.Select(r => (string)r["clientcode"]).Where(c => c.StartsWith("H6C")));
        }
    }
}
