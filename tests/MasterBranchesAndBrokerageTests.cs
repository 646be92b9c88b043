/*
 * Tests master-service maintenance of special brokerage, dealers, branches, setup accounts, cash
 * companies and couriers. Each test clears its G4-coded rows, saves through the service, and
 * checks messages, counts, one column of a returned table, or a downloaded CSV file.
 */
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
    public class MasterBranchesAndBrokerageTests
    {
        static XElement Call(string operation, params object[] args)
        {
            return Site.Call("Services/MasterService.svc", operation, Site.Login(), args);
        }

        /// <summary>
        /// The named column's values are joined with spaces in row order.
        /// </summary>
        static string Column(DataTable table, string column)
        {
            return string.Join(" ", table.Rows.Cast<DataRow>().Select(r => r[column]));
        }

        [Fact]
        public void SpecialBrokerage()
        {
            Site.Sql("delete from specialbrokerage where clientcode = 'G4C'");
            // Two special brokerage rows share every key field except the scrip code.
            var rows = new[] { "G4S1", "G4S2" }.Select(s => new SpecialTermsConditionBrokParam { ExchangeCode = "NSE", BookTypeCode = "N", SettlementNo = 4, ClientCode = "G4C", ScripCode = s, ProductCode = 1, Brokerage = 0.25m }).ToList();
            var saved = Call("GetSpecialTermCondBrokerageUpdate", "vSpecialTermsConditionBrokParam", rows, "UserAction", "A");
            // The update reply returns the saved grid in a table named loGrid.
            Assert.Equal("G4S1 G4S2", Column(saved.Unzip<DataTable>("loGrid"), "scripcode"));
            // The delete takes the full key, so only the G4S1 row should go and G4S2 should stay.
            Call("SpecialBrokDele", "tcExchcode", "NSE", "tcBooktypecode", "N", "tnSettlement", 4, "tcClientcode", "G4C", "tcScripcode", "G4S1", "tnProductcode", 1);
            var left = Call("GetSpecialTermsBrokDetails", "lcClientCode", "G4C", "tcMainString", "", "tcSubString", "", "p_Error", "");
            Assert.Equal("G4S2", Column(left.Unzip<DataTable>("GetSpecialTermsBrokDetailsResult"), "scripcode"));
        }

        [Fact]
        public void DealerSearchedRecordNumber()
        {
            Site.Sql("delete from dealermaster where dealercode like 'G4D%'");
            foreach (string code in new[] { "G4D1", "G4D2" })
                Call("GetDealerMasterUpdate", "vDealerMasterParam", new DealerMasterParam { DealerCode = code, DealerName = "Dealer " + code }, "UserAction", "A");
            var view = Call("GetDealerMasterView", "AllRecords", false, "SearchRecord", true, "lcOownCode", "G4D2");
            // SearchRecNo must equal the number of firm-01 dealers with codes up to G4D2, which is
            // G4D2's position in code order.
            Assert.Equal(Site.Sql("select count(*) from dealermaster where firmnumber = '01' and dealercode <= 'G4D2'").Rows[0][0].ToString(), view.Value("SearchRecNo"));
            Assert.Equal("Dealer G4D2", Column(view.Unzip<DataTable>("GetDealerMasterViewResult"), "dealername"));
        }

        [Fact]
        public void BranchMaster()
        {
            Site.Sql("delete from branchmaster where branchcode = 'G4B'");
            // This counter re-reads vCount at each call, so changes show between the adds and the
            // delete.
            Func<int> count = () => int.Parse(Call("GetBranchMasterView", "AllRecords", true, "tcOptionType", "Masters").Value("vCount"));
            int before = count();
            // Each save sends the same code G4B with a new name and action, and returns the reply
            // message.
            Func<string, string, string> save = (name, action) => Call("GetBranchMasterUpdate", "vBranchMasterParam", new BranchMasterParam { BranchCode = "G4B", BranchName = name, RegionCode = "R4" }, "UserAction", action).Value("GetBranchMasterUpdateResult");
            Assert.Equal("Branch G4B added", save("One", "A"));
            Assert.Equal(before + 1, count());
            Assert.Equal("Branch G4B changed", save("Two", "E"));
            // A second add of G4B is refused, and the name stays "Two" from the edit.
            Assert.Equal("Branch G4B already exists", save("Three", "A"));
            Assert.Equal("Two", Site.Sql("select branchname from branchmaster where branchcode = 'G4B'").Rows[0][0]);
            // Action D deletes the branch, so the count falls back to its starting value.
            save("Two", "D");
            Assert.Equal(before, count());
        }

        [Fact]
        public void SetupAccount()
        {
            Site.Sql("delete from setupaccounts where accountcode = 'G4A'");
            Call("GetSetupAccountMasterUpdate", "vSetupAccountsParam", new SetupAccountsParam { AccountCode = "G4A", AccountName = "G4 Bank Account", BankAccountNo = "4444" }, "UserAction", "A");
            Assert.Equal("4444", Column(Call("SearchSetupAccountMaster", "lcSearchstring", "G4 Bank", "lcSubString", "").Unzip<DataTable>("SearchSetupAccountMasterResult"), "bankaccountno"));
            var view = Call("GetSetupAccountsMaster", "AllRecords", true, "SearchRecord", false);
            // In the CSV, the empty columns between the account name and the bank account number
            // are kept as consecutive commas.
            Assert.Contains(File.ReadAllLines(Site.DownloadFile(view.Value("CsvFileName"))), line => line.StartsWith("G4A,G4 Bank Account,,,4444,"));
        }

        [Fact]
        public void CashCompanyPrintRange()
        {
            Site.Sql("delete from cashcompanymaster where companycode like 'G4%'");
            foreach (string code in new[] { "G4K1", "G4K2" })
                Call("GetCashCompanyMasterUpdate", "vCashCompanyMasterParam", new CashCompanyMasterParam { CompanyCode = code, CompanyName = "Co " + code }, "UserAction", "A");
            // The code range starts at G4K2, so G4K1 falls outside it. tnFileType 1 is expected to
            // produce CSV output.
            var print = Call("GetDosCashCompanyMaster", "lcMainString", "G4", "tcfilename", "g4cash.csv", "tnFileType", 1, "tcOrderBy", "Name",
                "lcStartCode", "G4K2", "lcEndCode", "G4K9", "lcStartName", "", "lcEndName", "");
            Assert.Equal("CSV", print.Value("p_OutputType"));
            // The file is exactly one header line and one data row, and the empty city leaves a
            // trailing comma.
            Assert.Equal(new[] { "Code,Company,City", "G4K2,Co G4K2," }, File.ReadAllLines(Site.DownloadFile("g4cash.csv")));
        }

        [Fact]
        public void CourierCounted()
        {
            Site.Sql("delete from couriermaster where couriercode = 'G4CR'");
            object[] args = { "AllRecords", true, "vCourierCode", "", "tcOptionType", "Masters" };
            int before = int.Parse(Call("GetCourierMaster", args).Value("vCount"));
            // SetCourierMaster returns its message in gMessage instead of an operation Result
            // element.
            Assert.Equal("Courier G4CR added", Call("SetCourierMaster", "vCourierParam", new getCourierMaster { CourierCode = "G4CR", CourierName = "G4 Express" }, "UserAction", "A").Value("gMessage"));
            Assert.Equal(before + 1, int.Parse(Call("GetCourierMaster", args).Value("vCount")));
        }
    }
}
