/*
 * Tests master-service maintenance of beneficiaries, direct clients, commodity rates, liquidation
 * letters, client-code changes, scrip charge exceptions and posting accounts. Each test clears its
 * G3-coded rows, saves through an Update-style operation whose message must end in " added", and
 * reads the value back through view, search or browse operations using First.
 */
using System;
using System.Data;
using Model;
using Xunit;

namespace Tests
{
    public class MasterClientCodesAndChargesTests
    {
        static System.Xml.Linq.XElement Call(string operation, params object[] args)
        {
            return Site.Call("Services/MasterService.svc", operation, Site.Login(), args);
        }

        /// <summary>
        /// Only the first row of the result table is read. An empty table makes Rows[0] throw,
        /// which fails the test.
        /// </summary>
        static object First(string operation, string column, params object[] args)
        {
            return Call(operation, args).Unzip<DataTable>(operation + "Result").Rows[0][column];
        }

        static string Save(string operation, params object[] args)
        {
            return Call(operation, args).Value(operation + "Result");
        }

        [Fact]
        public void Beneficiary()
        {
            Site.Sql("delete from beneficiarymaster where dpid = 'G3D'");
            Assert.EndsWith(" added", Save("GetBeneficiaryDetails", "vBeneficiaryMasterParam", new BeneficiaryMasterParam { DpId = "G3D", DpCode = "G3B", BeneficiaryName = "Ben3" }, "UserAction", "A"));
            // The beneficiary is found by both its DP id and DP code.
            Assert.Equal("Ben3", First("GetBeneficiaryMaster", "beneficiaryname", "SearchRecord", true, "lcBendpid", "G3D", "lcBendpcode", "G3B"));
            // The lowercase "ben3" finds "Ben3", so the search ignores case.
            Assert.Equal("G3B", First("SearchBeneficiaryMaster", "dpcode", "lcSearchstring", "ben3"));
            Site.Sql("insert into dpmaster (firmnumber, kind, dpcode, dpname, dpid) values ('01', 'D', 'G3P', 'Dp3', 'G3D') on conflict do nothing");
            // The DP row is inserted after the save, and the returned details are expected to join
            // its name on dpid.
            Assert.Equal("Dp3", Call("BeneficiaryMasterDetails").Unzip<DataTable>("BeneficiaryMasterDetailsResult").Select("dpid = 'G3D'")[0]["dpname"]);
        }

        [Fact]
        public void DirectClient()
        {
            Site.Sql("delete from directclientmaster where clientcode = 'G3X'");
            Assert.EndsWith(" added", Save("ExProcDirectClientMast", "vGetProcsDirectclientParam", new DirectClientMParam { ClientCode = "G3X", ClientName = "Dir3", MainClientCode = "G3M" }, "UserAction", "A"));
            Assert.Equal("G3M", First("getDirectClientMasterDetails", "mainclientcode"));
            // The print runs over the alphabetical range from the given start code to G3Z and
            // returns the file name.
            Func<string, string> print = from => Save("GetDosDirectClientMaster", "tcfilename", "g3dc.csv", "ctxtAlphaSelFrom", from, "ctxtAlphaSelTo", "G3Z", "redAlpha", 1);
            Assert.Contains("G3X,Dir3,G3M", System.IO.File.ReadAllText(Site.DownloadFile(print("G3A"))));
            // Starting at G3Y skips G3X, so nothing is printed and an empty string is returned.
            Assert.Equal("", print("G3Y"));
        }

        [Fact]
        public void CommodityTurnOver()
        {
            Site.Sql("delete from commodityturnover where chargecode = 'G3T'");
            Assert.EndsWith(" added", Save("GetCommodityTurnOverUpdate", "vCommodityTurnOverParam", new CommodityTurnOverParam { OptionType = "G3", ChargeCode = "G3T", ExchangeCode = "MCX", Rate = 0.25m }, "UserAction", "A"));
            Assert.Equal(0.25m, First("GetCommodityTurnOverView", "rate", "SearchRecord", true, "lcOownCode", "G3T", "tcOptionType", "G3"));
            // The lowercase "g3" still finds the G3T rate row.
            Assert.Equal("MCX", First("GetCommodityTurnOverBrowse", "exchangecode", "tcMainstring", "g3", "tcOptionType", "G3"));
        }

        [Fact]
        public void CommoditySpecific()
        {
            Site.Sql("delete from commodityspecific where commoditycode = 'G3C'");
            Assert.EndsWith(" added", Save("GetCommoditySpecificUpdate", "vCommoditySpecificParam", new CommoditySpecificParam { CommodityCode = "G3C", ExchangeCode = "NCDEX", Rate = 1.5m }, "UserAction", "A"));
            Assert.Equal(1.5m, First("GetCommoditySpecificView", "rate", "SearchRecord", true, "lcOownCode", "G3C"));
            Assert.Equal("NCDEX", First("GetCommoditySpecificBrowse", "exchangecode", "tcMainstring", "G3C"));
        }

        [Fact]
        public void LiquidationLetter()
        {
            Site.Sql("delete from liqletterdetail where lettername = 'G3L'; insert into liqletterdetail values ('01', 'G3L', '2026-12-01', 'MH', 2, 'B'), ('01', 'G3L', '2026-12-01', 'MH', 1, 'A'), ('01', 'G3L', '2026-12-02', 'MH', 0, 'C')");
            // Two rows exist for 1 December. The test expects "A", the row with 1 in its fifth
            // column, before "B", which was inserted first with 2. The 2 December row must not
            // come first.
            Assert.Equal("A", First("GetLiqLetterExtraDetails", "detail", "tdStartDate", new DateTime(2026, 12, 1), "tcLetterName", "G3L", "tcUserState", "MH"));
        }

        [Fact]
        public void ClientCodeChange()
        {
            Site.Sql("delete from clientmaster where clientcode in ('G3O', 'G3N'); delete from clientdpaccount where dpid = 'G3'; " +
                "insert into clientmaster values ('01', 'G3O', 'Old3'); insert into clientdpaccount values ('01', 'G3O', 'G3', '7')");
            Assert.StartsWith("Client G3O changed to G3N", Save("GetCodeChangeUpdate", "vCodeChangeParam", new ModClientCodeChange { OldClientCode = "G3O", NewClientCode = "G3N" }, "OptionName", "Masters"));
            // Both clientmaster and clientdpaccount must show the new code G3N, so the change
            // reaches the DP table too.
            Assert.Equal("G3N G3N", Site.Sql("select string_agg(clientcode, ' ') from (select clientcode from clientmaster where clientname = 'Old3' union all select clientcode from clientdpaccount where dpid = 'G3') c").Rows[0][0]);
        }

        [Fact]
        public void ScripChargeException()
        {
            Site.Sql("delete from scripchargesexception where scripcode = 'G3S'");
            var day = new DateTime(2026, 12, 1);
            Assert.EndsWith(" added", Save("GetScripChgsExceptionUpdate", "vScripChgsExceptionParam", new ScripChgsExceptionParam { ExchangeCode = "NSE", ScripCode = "G3S", StartDate = day, Stt = 0.1m }, "UserAction", "A", "tcOption", "G3"));
            // The exception is looked up by exchange, scrip and start date, so the same day must
            // be passed back.
            Assert.Equal(0.1m, First("GetScripChgsException", "stt", "SearchRecord", true, "lcExchCode", "NSE", "lcScripCode", "G3S", "ldStart_date", day, "tcOption", "G3"));
            Assert.Equal("NSE", First("SearchScripChgsException", "exchangecode", "lcSearchstring", "g3s", "tcOption", "G3"));
        }

        [Fact]
        public void PostingAccount()
        {
            Site.Sql("delete from postingaccount where module = 'G3'");
            Assert.EndsWith(" added", Save("GetPostAccountDtlUpdate", "vPostingAccountDetailSC", new PostingAccountDetailSC { Module = "G3", ChargeCode = "G3P", AccountCode = "G3K", CashBank = true }, "UserAction", "A"));
            Assert.Equal("G3K", First("GetPostingAccount", "accountcode", "SearchRecord", true, "lcChargeCode", "G3P", "lcOptionType", "G3"));
            // With CashBank set, the detail for module G3 reports the account code G3K in
            // vCBDetail.
            Assert.Equal("G3K", Call("GetPostingAccountDetail", "tcCallModule", "G3").Value("vCBDetail"));
        }
    }
}
