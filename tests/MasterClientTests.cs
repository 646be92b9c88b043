/*
 * Integration tests for the client-related MasterService operations: client user-defined fields,
 * broker-code checks, bank and DP rows, guardians, fund scrips, branch and family lists, re-KYC
 * requests, e-KYC helper files, brokerage templates and derivative contracts. Each test seeds or
 * clears rows through Site.Sql, calls the operation through Call under a fresh Site.Login, and
 * checks either the returned DataTable via Rows or the database directly. Most seeds use "on
 * conflict do nothing" or delete first, so repeated runs leave the same starting rows.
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
    /// <summary>MasterService: client details, re-KYC, brokerage templates, derivative contracts.</summary>
    public class MasterClientTests
    {
        /// <summary>
        /// Arguments go in as alternating name/value pairs, for example ("tcClientcode", "U5").
        /// </summary>
        static XElement Call(string operation, params object[] args) => Site.Call("Services/MasterService.svc", operation, Site.Login(), args);

        /// <summary>
        /// The table name is derived from the response element, so a
        /// "getUserdefinedModirecResponse" element is unzipped from its
        /// "getUserdefinedModirecResult" child.
        /// </summary>
        static DataRow[] Rows(XElement response) => response.Unzip<DataTable>(response.Name.LocalName.Replace("Response", "Result")).Rows.Cast<DataRow>().ToArray();

        [Fact]
        public void UserFieldsSaved()
        {
            Call("UpdateCluserdefined", "tcClientcode", "U5", "mUserDefine", new UserdefinedDetailsSC { Field1 = "tall" });
            Assert.Equal("tall", Rows(Call("getUserdefinedModirec", "tcClientcode", "U5"))[0]["field1"]);
        }

        [Fact]
        public void HeldBrokerCode()
        {
            Site.Sql("insert into clientuserdefined (firmnumber, clientcode, brokercode) values ('01', 'B5', 'BR5') on conflict do nothing");
            // BR5 is seeded as client B5's broker code, so checking in mode "B" reports the clash
            // with B5, while mode "V" finds nothing and returns an empty string.
            Assert.Contains("client B5", Call("CheckVolBrokCode", "vDuplicateValue", "BR5", "vCheckFor", "B").Value("CheckVolBrokCodeResult"));
            Assert.Equal("", Call("CheckVolBrokCode", "vDuplicateValue", "BR5", "vCheckFor", "V").Value("CheckVolBrokCodeResult"));
        }

        [Fact]
        public void BankAndDpRows()
        {
            Site.Sql("insert into clientbankaccount values ('01', 'K51', 'HDF', '111') on conflict do nothing; " +
                "insert into clientdpaccount values ('01', 'K52', 'IN30', '12'), ('01', 'K53', 'IN30', '9') on conflict do nothing");
            // Only K51 and K52 are requested; K53's DP row is seeded with the same depository
            // prefix so the expected "111,12" also shows it is left out.
            var list = new[] { "K51", "K52" }.Select(c => new CLDetMasterSC { ClientCode = c }).ToList();
            // The order is the bank account of K51 followed by the DP account of K52.
            Assert.Equal("111,12", string.Join(",", Rows(Call("getBulkBankandDpDetails", "_list", list)).Select(r => r["account"])));
        }

        [Fact]
        public void Guardian()
        {
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'G5', 'Minor') on conflict do nothing; " +
                "insert into clientguardian values ('01', 'G5', 'Pa') on conflict do nothing");
            var response = Call("GetClientGuardianDetails", "RecordNo", 0, "Clientcode", "G5");
            // The client name comes back as a separate element next to the zipped guardian table.
            Assert.Equal("Minor", response.Value("tcClientName"));
            Assert.Equal("Pa", Rows(response)[0]["guardianname"]);
        }

        [Fact]
        public void MfScripExchanges()
        {
            // Both scrips share the value 'INF5' on different exchanges, so a lookup through M5N
            // alone is expected to return two rows.
            Site.Sql("insert into scripmaster values ('M5N', 'Fund', 'INF5', 'NSE'), ('M5B', 'Fund', 'INF5', 'BSE') on conflict do nothing");
            Assert.Equal(2, Rows(Call("getMFscripexchange", "vmutualfsm", new modmutualfundSM { ScripCode = "M5N" })).Length);
        }

        [Fact]
        public void BranchesAndFamilies()
        {
            Site.Sql("insert into familymaster values ('01', 'F5') on conflict do nothing; insert into branchmaster values ('01', 'B5') on conflict do nothing");
            var combo = Call("getContentBranchFamily", "AllRecords", false, "Combo", true);
            // Kind and code are joined, so family F5 with kind "F" becomes "FF5" and branch B5
            // with kind "B" becomes "BB5".
            var codes = Rows(combo).Select(r => r["kind"] + "" + r["code"]).ToList();
            Assert.Equal(2, codes.Intersect(new[] { "FF5", "BB5" }).Count());
            // The Count element must agree with the number of rows in the zipped table.
            Assert.Equal(codes.Count + "", combo.Value("Count"));
        }

        [Fact]
        public void RekycRequestRejected()
        {
            // lastval() ties the PAN document to the firm 01 request that was just inserted.
            Site.Sql("delete from rekycrequest where clientcode = 'R5'; insert into rekycrequest (firmnumber, clientcode, requesttype, requestdate, mobile) " +
                "values ('01', 'R5', 'M', '2026-11-05', '98'); insert into rekycdocument values (lastval(), 1, 'PAN', 'p.pdf')");
            // A second request for R5 under firm 02 is added; its generated requestno is read back
            // and used as the non-matching request below.
            var other = new REkycSC { RequestNo = (int)Site.Sql("insert into rekycrequest (firmnumber, clientcode, requesttype, requestdate, mobile) values ('02', 'R5', 'M', '2026-11-05', '99') returning requestno").Rows[0][0] };
            Site.Sql("insert into rekycdocument values (" + other.RequestNo + ", 1, 'PAN', 'q.pdf')");
            // Only the firm 01 document is expected, so q.pdf on the firm 02 request must not show
            // up.
            Assert.Equal("p.pdf", Rows(Call("getEkycDocDetails", "Clientcode", "R5", "DocType", "PAN")).Single()["filename"]);
            // Mobile and email details for the firm 02 request come back as no table at all.
            Assert.Null(Call("getMobileEmailDetails", "_EkycSC", other).Unzip<DataTable>("getMobileEmailDetailsResult"));
            // Approving the firm 02 request is refused with a message that names its request
            // number.
            Assert.Equal("No re-KYC request " + other.RequestNo, Call("SaveREkycDetails", "icapproverejectStatus", "A", "_EkycSC", other).Value("SaveREkycDetailsResult"));
            // The date range brackets the request date, and Single() requires exactly one R5
            // request in the result, namely the firm 01 one.
            var main = Call("getEkycMainDetails", "dtStart", new DateTime(2026, 11, 1), "dtEnd", new DateTime(2026, 11, 9), "tcClientCode", "R5");
            var request = new REkycSC { RequestNo = (int)Rows(main).Single()["requestno"] };
            Assert.Equal("98", Rows(Call("getMobileEmailDetails", "_EkycSC", request))[0]["mobile"]);
            // Rejecting with reason "blur" is expected to store status R and the reason together
            // on the firm 01 row.
            Call("SaveREkycDetails", "icapproverejectStatus", "R", "_EkycSC", request, "icreqrejectionreason", "blur");
            Assert.Equal("R blur", Site.Sql("select requeststatus || ' ' || rejectionreason from rekycrequest where clientcode = 'R5' and firmnumber = '01'").Rows[0][0]);
        }

        [Fact]
        public void EkycHelperFile()
        {
            Call("saveEkychelperfiledetails", "param", new Ekychelperfiledetails { FileType = "H5", FileName = "h5" });
            // Single() with the H5 filter requires exactly one saved H5 entry.
            Assert.Equal("h5", Call("GetEkychelperfile").Unzip<List<Ekychelperfiledetails>>("GetEkychelperfileResult").Single(f => f.FileType == "H5").FileName);
        }

        [Fact]
        public void ClientTemplate()
        {
            // Deleting T5 first lets the first "Add" succeed, so the second "Add" can check the
            // duplicate message.
            Site.Sql("delete from clientspectemplate where templatecode = 'T5'");
            Call("GetClientSpecTempMast", "lstClientSpecTempMastFinal", new ClientSpecificTemplateMasterSC { TemplateCode = "T5", BrokeragePerc = 0.05m }, "UserAction", "Add");
            Assert.Equal(0.05m, Site.Sql("select brokerageperc from clientspectemplate where templatecode = 'T5'").Rows[0][0]);
            Assert.Equal("Template T5 already exists", Call("GetClientSpecTempMast", "lstClientSpecTempMastFinal", new ClientSpecificTemplateMasterSC { TemplateCode = "T5" }, "UserAction", "Add").Value("GetClientSpecTempMastResult"));
        }

        [Fact]
        public void EkycHelperFileSaved()
        {
            Call("saveEkychelperfiledetails", "param", new Ekychelperfiledetails { FileType = "PAN5", FileName = "pan5.pdf" });
            Assert.Contains(Call("GetEkychelperfile").Unzip<List<Ekychelperfiledetails>>("GetEkychelperfileResult"), f => f.FileType == "PAN5" && f.FileName == "pan5.pdf");
        }

        [Fact]
        public void DerivativeContract()
        {
            Site.Sql("delete from derivativemaster where internalcode = 'D5'");
            Call("SetDerivativeMarketOpr", "icinternalcode", "D5", "icscripname", "FUT5", "icinstrutype", "FUTIDX", "intradeablelot", 75, "UserAction", "A");
            Assert.Equal("Contract D5 already exists", Call("SetDerivativeMarketOpr", "icinternalcode", "D5", "UserAction", "A").Value("SetDerivativeMarketOprResult"));
            // The search string is lowercase "fut5" while the scrip is "FUT5", and tradeablelot is
            // expected back as a long.
            Assert.Equal(75L, Rows(Call("SearchDerivativeMarket", "lcSearchstring", "fut5", "lcSubString", "FUTIDX"))[0]["tradeablelot"]);
            Call("getDerivativeDosFile", "ctxtFilename", "deriv5.csv", "lcMainString", "D5");
            // The DOS file is fetched by name through Site.DownloadFile after the export call
            // writes it.
            Assert.Contains("D5,FUT5", File.ReadAllText(Site.DownloadFile("deriv5.csv")));
        }
    }
}
