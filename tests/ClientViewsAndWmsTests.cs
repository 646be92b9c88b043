/*
 * Integration tests for client views, WMS DP uploads, saved client queries, segment closures,
 * sub-broker variations and multi-firm synchronisation. Inputs arrive either as SQL seed rows or
 * as pipe-separated text files written to the path DownloadFile returns; only the file names are
 * passed to the service. Results are read as tables and compared through Codes, or read as CSV
 * files whose names come back in the response.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class ClientViewsAndWmsTests
    {
        static XElement Call(string operation, params object[] args)
        {
            return Site.Call("Services/MasterService.svc", operation, Site.Login(), args);
        }

        static DataTable Table(string operation, params object[] args)
        {
            return Call(operation, args).Unzip<DataTable>(operation + "Result");
        }

        static string Codes(DataTable rows)
        {
            // Joins the first column of every row with commas. For example, rows K8Q1 and K8Q2
            // give "K8Q1,K8Q2", and an empty table gives an empty string.
            return string.Join(",", rows.Rows.Cast<DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void WmsDetails()
        {
            Site.Sql("delete from clientwmsdp where clientcode like 'K8W%'; insert into clientmaster values ('01', 'K8W', 'W8') on conflict do nothing");
            // The upload holds one record: the client, the DP id and the beneficiary id, separated
            // by pipes.
            File.WriteAllText(Site.DownloadFile("K8Wms.txt"), "K8W|1201|B81\n");
            // Optiion 3 appears in the reply as "3 detail(s)" and is passed again below when the
            // details are read back.
            Assert.Equal("1 DP 3 detail(s) saved", Call("WMSUpdateData", "FileName", "K8Wms.txt", "Optiion", "3").Value("WMSUpdateDataResult"));
            Assert.Equal("B81", Table("get2or3dpdetails", "Clientcode", "K8W", "Optiion", "3").Rows[0]["beneficiaryid"]);
            // A search by main string K8W with a blank substring must list only K8W.
            Assert.Equal("K8W", Codes(Table("getWMSClientlisttable", "tnAngleselection", 1, "tnDatasessionid", 0, "tcMainstring", "K8W", "tcSubstring", "")));
        }

        [Fact]
        public void ClientViews()
        {
            Site.Sql("insert into branchmaster values ('01', 'K8B', 'Branch K8') on conflict do nothing; delete from clientmaster where clientcode = 'K8V'; insert into clientmaster (firmnumber, clientcode, clientname, branchcode) values ('01', 'K8V', 'V8', 'K8B')");
            // The detail view takes a model object that carries only the code, and joins in the
            // branch name.
            DataRow row = Table("getClientDetailView", "client", new ModClient { ClientCode = "K8V" }).Rows[0];
            Assert.Equal("V8 Branch K8", row["clientname"] + " " + row["branchname"]);
            Assert.Contains("K8V", Codes(Table("getClientView")));
        }

        [Fact]
        public void ClientQuery()
        {
            Site.Sql("delete from clientmaster where clientcode like 'K8Q%'; insert into clientmaster (firmnumber, clientcode, clientname, branchcode) values ('01', 'K8Q1', 'Q1', 'K8B1'), ('01', 'K8Q2', 'Q2', 'K8B2')");
            // Defines query K8QRY for K8Land with three column names, one of which does not exist
            // in clientmaster.
            File.WriteAllText(Site.DownloadFile("K8Qry.txt"), "K8QRY|K8Land|clientcode, branchcode, nosuchcolumn\n");
            Call("ClientQuerySave", "lcFileName", "K8Qry.txt");
            Assert.Equal("K8QRY", Codes(Table("getClientQueryDetails", "countryname", "K8Land")));
            Assert.Equal("K8Land", Table("getClientQryIndDet", "OptName", "K8QRY").Rows[0]["country"]);
            Assert.Contains("email", Codes(Table("getQueryDetailsTest")));
            // Narrows the query to branch K8B1 and client range K8Q to K8QZ, with the entire zone,
            // region, date and family flags set. Only K8Q1 has that branch.
            XElement result = Call("getQueryDetails", "nchkbranch", 1, "tcBranchcode", "K8B1", "nchkclientcode", 1, "ctxtFromClient", "K8Q", "ctxtToClient", "K8QZ", "cFirmnumber", "01",
                "tnEntireZone", 1, "tnEntireregion", 1, "tnEntireDate", 1, "lcStartDate", DateTime.Today, "lcEndDate", DateTime.Today, "Option", "K8QRY", "tnEntirefamily", 1);
            DataTable rows = result.Unzip<DataTable>("getQueryDetailsResult");
            // Only two columns come back, so the unknown column in the saved list is left out.
            Assert.Equal("K8Q1 K8B1 2", Codes(rows) + " " + rows.Rows[0]["branchcode"] + " " + rows.Columns.Count);
            // The CSV named in FileList must carry the same row.
            Assert.Contains("K8Q1,K8B1", File.ReadAllText(Site.DownloadFile(result.Value("FileList"))));
        }

        [Fact]
        public void SegmentClosure()
        {
            Site.Sql("delete from segmentclosure where clientcode like 'K8S%'; insert into segmentclosure values ('01', 'K8S1', 'NSE', '2026-05-10', 'R1'), ('01', 'K8S2', 'BSE', '2026-07-01', 'R2')");
            // Only K8S1's closure falls inside the range; K8S2's lies after it.
            Assert.Equal("K8S1", Codes(Table("getClientClosingList", "startDate", new DateTime(2026, 5, 1), "endDate", new DateTime(2026, 5, 31))));
            // The document result holds file names as child elements. The first file must show
            // K8S2 with an empty second field and the date written day/month/year.
            Assert.Contains("K8S2,,BSE,01/07/2026,R2", File.ReadAllText(Site.DownloadFile(Call("getSegmentClosureDocument").Element("getSegmentClosureDocumentResult").Elements().First().Value)));
        }

        [Fact]
        public void SubBrokVariation()
        {
            Site.Sql("delete from subbrokvariation where subbrokercode = 'K8R'; delete from clientmaster where clientcode = 'K8C'; insert into clientmaster (firmnumber, clientcode, clientname, branchcode) values ('01', 'K8C', 'C8', 'K8B')");
            var variation = new SubBrokerageDetailSC { SubBrokerCode = "K8R", ClientCode = "K8C", Exchange = "NSE", SharePercent = 40 };
            Assert.Equal("Sub-broker variation K8R K8C NSE added", Call("GetSubBrokVariation", "vUccParam", variation, "UserAction", "A").Value("GetSubBrokVariationResult"));
            // Single picks the K8R row out of all sub-broker variations, and the share percent
            // comes back as decimal.
            Assert.Equal(40m, Table("getSubBrokMasterDetail").Rows.Cast<DataRow>().Single(r => (string)r["subbrokercode"] == "K8R")["sharepercent"]);
            // The sub-broker is found through client name "c8" in lower case under branch K8B.
            Assert.Equal("K8R", Table("getSubBrokFillMaster", "Cbranchcode", "K8B", "lcFilter", "c8", "Criteria", "Name").Rows[0]["subbrokercode"]);
        }

        [Fact]
        public void MasterDetailSynchronisation()
        {
            // K8M exists in firm 01 and in firm K82 with the same email but different addresses.
            Site.Sql("insert into multicompany (firmnumber, firmname) values ('K82', 'Firm K8') on conflict do nothing; delete from clientmaster where clientcode = 'K8M';" +
                "insert into clientmaster (firmnumber, clientcode, clientname, email, address) values ('01', 'K8M', 'M8', 'm@k8', 'Street 1'), ('K82', 'K8M', 'M8', 'm@k8', 'Street 2')");
            Assert.Contains("K82", Codes(Table("getFirm")));
            // Compares firms 01 and K82 with only the address and email flags set.
            XElement result = Call("GetSynchDetails", "tcCompFilter", "01,K82", "tcncliadddet", 1, "tcncliuccdet", 0, "tcncliemaildet", 1, "tcncliuserdeffield", 0, "tcnclicontropt", 0, "tcncliremissierdet", 0)
                .Element("GetSynchDetailsResult");
            // K8M must be listed under Address, where the two firms differ. Email must be empty
            // because the emails match.
            Assert.Equal("K8M", result.Elements().Single(e => e.Name.LocalName == "Address").Value);
            Assert.Equal("", result.Elements().Single(e => e.Name.LocalName == "Email").Value);
        }
    }
}
