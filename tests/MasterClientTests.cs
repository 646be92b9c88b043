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
    /// <summary>MasterService, part 5: client details, re-KYC, brokerage templates and derivative contracts.</summary>
    public class MasterClientTests
    {
        static XElement Call(string operation, params object[] args) => Site.Call("Services/MasterService.svc", operation, Site.Login(), args);

        static DataTable Rows(XElement response, string name) => response.Unzip<DataTable>(name);

        static void Client(string code, string name)
        {
            Site.Sql("delete from clientmaster where clientcode = :c; insert into clientmaster (firmnumber, clientcode, clientname) values ('01', :c, :n)", ":c", code, ":n", name);
        }

        [Fact]
        public void UserDefinedFieldsAreSavedAndRead()
        {
            Site.Sql("delete from clientuserdefined where clientcode = 'U5'");
            var saved = Call("UpdateCluserdefined", "tcClientcode", "U5", "mUserDefine", new UserdefinedDetailsSC { Field1 = "tall", VolumeCode = "V5" });
            Assert.Equal("User-defined fields of client U5 saved", saved.Value("UpdateCluserdefinedResult"));
            DataRow row = Rows(Call("getUserdefinedModirec", "tcClientcode", "U5"), "getUserdefinedModirecResult").Rows[0];
            Assert.Equal("tall", row["field1"]);
            Assert.Equal("V5", row["volumecode"]);
        }

        [Fact]
        public void HeldBrokerCodeIsReported()
        {
            Site.Sql("delete from clientuserdefined where clientcode = 'B5'; insert into clientuserdefined (firmnumber, clientcode, brokercode) values ('01', 'B5', 'BR5')");
            Assert.Contains("client B5", Call("CheckVolBrokCode", "vDuplicateValue", "BR5", "vCheckFor", "Broker").Value("CheckVolBrokCodeResult"));
            Assert.Equal("", Call("CheckVolBrokCode", "vDuplicateValue", "BR5", "vCheckFor", "Volume").Value("CheckVolBrokCodeResult"));
        }

        [Fact]
        public void BankAndDpRowsOfListedClients()
        {
            Site.Sql("delete from clientbankaccount where clientcode like 'K5%'; delete from clientdpaccount where clientcode like 'K5%'; " +
                "insert into clientbankaccount values ('01', 'K51', 'HDF', '111', 'HDFC0000001'); insert into clientdpaccount values ('01', 'K52', 'IN30', '1234'), ('01', 'K53', 'IN30', '9')");
            var list = new List<CLDetMasterSC> { new CLDetMasterSC { ClientCode = "K51" }, new CLDetMasterSC { ClientCode = "K52" } };
            DataTable rows = Rows(Call("getBulkBankandDpDetails", "_list", list), "getBulkBankandDpDetailsResult");
            Assert.Equal("K51 BANK 111,K52 DP 1234", string.Join(",", rows.Rows.Cast<DataRow>().Select(r => r["clientcode"] + " " + r["kind"] + " " + r["account"])));
        }

        [Fact]
        public void GuardianComesWithClientName()
        {
            Client("G5", "Minor Five");
            Site.Sql("delete from clientguardian where clientcode = 'G5'; insert into clientguardian (firmnumber, clientcode, guardianname) values ('01', 'G5', 'Parent Five')");
            var response = Call("GetClientGuardianDetails", "RecordNo", 0, "Clientcode", "G5");
            Assert.Equal("Minor Five", response.Value("tcClientName"));
            Assert.Equal("G5", response.Value("Clientcode"));
            Assert.Equal("Parent Five", Rows(response, "GetClientGuardianDetailsResult").Rows[0]["guardianname"]);
        }

        [Fact]
        public void ScripExchangesShareItsIsin()
        {
            Site.Sql("delete from scripmaster where isin = 'INF500000005'; insert into scripmaster values ('M5N', 'Fund N', 'INF500000005', 'NSE'), ('M5B', 'Fund B', 'INF500000005', 'BSE')");
            DataTable rows = Rows(Call("getMFscripexchange", "vmutualfsm", new modmutualfundSM { ScripCode = "M5N" }), "getMFscripexchangeResult");
            Assert.Equal("BSE,NSE", string.Join(",", rows.Rows.Cast<DataRow>().Select(r => r["exchangecode"])));
        }

        [Fact]
        public void BranchesAndFamiliesAreListedAndCounted()
        {
            Site.Sql("delete from familymaster where familycode = 'F5'; insert into familymaster values ('01', 'F5', 'Family Five', 'HO'); " +
                "delete from branchmaster where branchcode = 'BR5'; insert into branchmaster (firmnumber, branchcode, branchname) values ('01', 'BR5', 'Branch Five')");
            var combo = Call("getContentBranchFamily", "AllRecords", false, "Combo", true);
            var codes = Rows(combo, "getContentBranchFamilyResult").Rows.Cast<DataRow>().Select(r => r["kind"] + "" + r["code"]).ToList();
            Assert.Contains("FF5", codes);
            Assert.Contains("BBR5", codes);
            Assert.Equal(codes.Count + "", combo.Value("Count"));
            Assert.Single(Rows(Call("getContentBranchFamily", "vRecordnumber", 1, "AllRecords", false, "Combo", false), "getContentBranchFamilyResult").Rows);
        }

        [Fact]
        public void RekycRequestIsListedDetailedAndRejected()
        {
            int no = (int)Site.Sql("delete from rekycrequest where clientcode = 'R5'; insert into rekycrequest (firmnumber, clientcode, requesttype, requestdate, mobile) " +
                "values ('01', 'R5', 'MOBILE', '2026-11-05', '9800000005') returning requestno").Rows[0][0];
            Site.Sql("insert into rekycdocument values (:n, 1, 'PAN', 'pan.pdf', '\\x25')", ":n", no);
            var main = Call("getEkycMainDetails", "tcEntireDate", false, "dtStart", new DateTime(2026, 11, 1), "dtEnd", new DateTime(2026, 11, 30), "FirmNumber", "01",
                "tcReqType", "MOBILE", "tcClientCode", "R5", "crequeststatus", "P", "cesignedstatus", "");
            Assert.Equal(no, Rows(main, "getEkycMainDetailsResult").Rows.Cast<DataRow>().Single()["requestno"]);
            Assert.Equal("pan.pdf", Rows(Call("getEkycpdfDocDetails", "Clientcode", "R5", "EkycDocNo", no, "DocType", "PAN"), "getEkycpdfDocDetailsResult").Rows[0]["filename"]);
            var request = new REkycSC { RequestNo = no };
            Assert.Equal("9800000005", Rows(Call("getMobileEmailDetails", "_EkycSC", request), "getMobileEmailDetailsResult").Rows[0]["mobile"]);
            Assert.Equal("Re-KYC request " + no + " rejected", Call("SaveREkycDetails", "icapproverejectStatus", "R", "_EkycSC", request, "icreqrejectionreason", "blurred").Value("SaveREkycDetailsResult"));
            Assert.Equal("R blurred", Site.Sql("select requeststatus || ' ' || rejectionreason from rekycrequest where requestno = :n", ":n", no).Rows[0][0]);
        }

        [Fact]
        public void EkycHelperFileIsSavedAndRead()
        {
            Call("saveEkychelperfiledetails", "param", new Ekychelperfiledetails { FileType = "H5", FileName = "first.xml" });
            Call("saveEkychelperfiledetails", "param", new Ekychelperfiledetails { FileType = "H5", FileName = "h5.xml" });
            var files = Call("GetEkychelperfile").Unzip<List<Ekychelperfiledetails>>("GetEkychelperfileResult");
            Assert.Equal("h5.xml", files.Single(f => f.FileType == "H5").FileName);
        }

        [Fact]
        public void ClientTemplateRowHoldsValues()
        {
            Site.Sql("delete from clientspectemplate where templatecode = 'T5'");
            var template = new ClientSpecificTemplateMasterSC { TemplateCode = "T5", TemplateName = "Five", ExchangeCode = "NSE", BrokeragePerc = 0.05m, MinBrokerage = 20 };
            Assert.Equal("Template T5 added", Call("GetClientSpecTempMast", "lstClientSpecTempMastFinal", template, "UserAction", "Add").Value("GetClientSpecTempMastResult"));
            Assert.Equal("Five NSE 0.0500 20.00", Site.Sql("select concat_ws(' ', templatename, exchangecode, brokerageperc, minbrokerage) from clientspectemplate where templatecode = 'T5'").Rows[0][0]);
        }

        [Fact]
        public void DerivativeContractIsFoundAndPrinted()
        {
            Site.Sql("delete from derivativemaster where internalcode = 'D5'");
            var args = new List<object> { "icinternalcode", "D5", "icscripname", "NIFTY FUT 5", "icinstrutype", "FUTIDX", "inmultiplier", 1, "idexpirydate", new DateTime(2026, 12, 31), "intradeablelot", 75 };
            foreach (string p in "infoperiod inbaseunit inpricenumerator inpricedenominator inGeneralnumerator inGeneraldenominator inCommodityT2T inRssFee inagricommodity inphysical".Split(' '))
                args.AddRange(new object[] { p, 0 });
            args.AddRange(new object[] { "UserAction", "A" });
            Assert.Equal("Contract D5 added", Call("SetDerivativeMarketOpr", args.ToArray()).Value("SetDerivativeMarketOprResult"));
            Assert.Equal("75", Rows(Call("SearchDerivativeMarket", "lcSearchstring", "fut 5", "lcSubString", "FUTIDX"), "SearchDerivativeMarketResult").Rows[0]["tradeablelot"] + "");
            var print = Call("getDerivativeDosFile", "ctxtFilename", "deriv5.csv", "tnCopies", 1, "lcMainString", "D5", "tnFileType", 0);
            Assert.Contains("D5,NIFTY FUT 5", File.ReadAllText(Site.DownloadFile("deriv5.csv")));
        }
    }
}
