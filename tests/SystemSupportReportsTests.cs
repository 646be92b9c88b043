using System;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class SystemSupportReportsTests
    {
        const string Svc = "Services/SystemSupport.svc";
        static readonly DateTime D1 = new DateTime(2026, 4, 1), D10 = new DateTime(2026, 4, 10);

        static void Clean()
        {
            foreach (string t in new[] { "ledger", "clientucc", "clientmaster" })
                Site.Sql($"delete from {t} where clientcode like 'Z8%'");
        }

        static void Client(string code, string branch = "Z8BR", string seg = "Z8X", string pan = "P1", bool active = true, string firm = "01") =>
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname, branchcode, state, segments, pan, active) values (:f, :c, :c, :b, 'MH', :s, :p, :a)",
                ":f", firm, ":c", code, ":b", branch, ":s", seg, ":p", pan, ":a", active);

        static void Ledger(string code, DateTime day, decimal amount) =>
            Site.Sql("insert into ledger (firmnumber, voucherdate, clientcode, exchangecode, amount) values ('01', :d, :c, 'Z8X', :a)", ":d", day, ":c", code, ":a", amount);

        static DataRow[] Rows(DataTable t) => t.Rows.Cast<DataRow>().Where(r => r["clientcode"].ToString().StartsWith("Z8")).ToArray();

        [Fact]
        public void ClientFundFilesAndZip()
        {
            Clean();
            Client("Z8A"); Client("Z8B");
            Ledger("Z8A", D1, 100); Ledger("Z8A", D10, 50); Ledger("Z8A", D10.AddDays(5), 7);
            Ledger("Z8B", D1, 30); Ledger("Z8B", D10, -30);
            var r = Site.Call(Svc, "getClientFund", Site.Login(), "tcExch", "Z8X", "dtStartDate", D1.AddDays(4), "dtEndDate", D10, "tnFileGen", 1, "tcFileName", "Z8fund.dat", "tnLedgerBal", 1);
            var row = Assert.Single(Rows(r.Unzip<DataTable>("getClientFundResult")));
            Assert.Equal("Z8A 50 150", row["clientcode"] + " " + Convert.ToInt32(row["movement"]) + " " + Convert.ToInt32(row["balance"]));
            Assert.StartsWith("Z8A|", File.ReadAllText(Site.DownloadFile("Z8fund.dat")));
            Assert.Equal("Z8one.dat", Site.Call(Svc, "CreateDAT", Site.Login(), "lstFileName", new[] { "Z8one.dat" }, "lstFileData", new[] { "hello" }).Value("CreateDATResult"));
            string zip = Site.Call(Svc, "CreateZip", Site.Login(), "arr", new[] { "Z8one.dat", "Z8fund.dat" }).Value("CreateZipResult");
            Assert.Contains("Z8fund.dat", File.ReadAllText(Site.DownloadFile(zip)));
        }

        [Fact]
        public void ClientsActiveState()
        {
            Clean();
            Site.Sql("insert into multicompany (firmnumber, firmname) values ('Z8', 'Z8 firm') on conflict do nothing");
            Client("Z8A"); Client("Z8B", active: false); Client("Z8C", firm: "Z8");
            var rows = Rows(Site.Call(Svc, "getActInactClient", Site.Login()).Unzip<DataTable>("getActInactClientResult"));
            Assert.Equal(new[] { "Z8A A", "Z8B I" }, rows.Select(r => r["clientcode"] + " " + r["status"]));
        }

        [Fact]
        public void InterestWithGstIsPosted()
        {
            Clean();
            Client("Z8A"); Client("Z8B"); Client("Z8C", branch: "HO");
            Ledger("Z8A", D1, 1000); Ledger("Z8B", D1, -500); Ledger("Z8C", D1, 1000);
            var r = Site.Call(Svc, "InterestCalc", Site.Login(), "dtJournal", D10, "dtStartDate", D1, "dtEndDate", D10, "lnInterestAmt", 18.25, "lcSeriesCode", "Z8J",
                "lcAccountCode", "Z8INT", "lcBranchCode", "Z8BR", "lnSetOffExch", 1, "lcFirmNum", "01", "lnEntireProduct", 1, "tccgstaccount", "Z8CG", "tcsgstaccount", "Z8SG",
                "tnapplygst", 1, "tcServicestate", "MH");
            var row = Assert.Single(Rows(r.Unzip<DataTable>("InterestCalcResult")));
            Assert.Equal("Z8A 5.00 0.45", row["clientcode"] + " " + row["interest"] + " " + row["cgst"]);
            var param = new ModBreakupParamSC { FileName = r.Element("JvImport").Value, TransDate = D10 };
            Assert.Equal("4 entries saved", Site.Call(Svc, "SaveIntCalc", Site.Login(), "_Param", param).Value("SaveIntCalcResult"));
            Assert.Equal(5.9m, Convert.ToDecimal(Site.Sql("select sum(amount) from ledger where clientcode = 'Z8A' and vouchertype = 'JV'").Rows[0][0]));
            Assert.Equal("", Site.Call(Svc, "getClientName", Site.Login(), "lcClientCode", "Z8NONE").Value("getClientNameResult"));
        }

        [Fact]
        public void UccFilesAndResponse()
        {
            Clean();
            Client("Z8A"); Client("Z8B", pan: ""); Client("Z8C", seg: "Z8Y");
            var l = Site.Call(Svc, "getUccClient", Site.Login(), "tcExchcode", "Z8X", "tnOnlyUnexportedClients", 1, "tnExportOnlyPan", 1, "tnEntireclient", 1,
                "tnentirebranch", 1, "tlEntiredate", true, "tcfirmnumber", "01").Unzip<DataTable>("getUccClientResult");
            Assert.Equal("Z8A", Assert.Single(Rows(l))["clientcode"]);
            Site.Call(Svc, "Excecuteproc", Site.Login(), "tcXmlfile", Site.Upload("Z8ucc.txt", "Z8X"), "tnOnlyUnexported", 1, "tnOnlyPAN", 1, "tnEntireBranch", 1, "tnBatchnumber", 7);
            Assert.StartsWith("Z8A|", File.ReadAllText(Site.DownloadFile("UCC_Z8X_7.txt")));
            Assert.Equal("1 records updated", Site.Call(Svc, "UpdateUccresponce", Site.Login(), "tcFirmnumber", "01", "tcExchOperation", "Z8X",
                "tcResponcefile", Site.Upload("Z8resp.txt", "Z8A|OK"), "tlKraucc", false).Value("UpdateUccresponceResult"));
            Assert.Equal("OK", Site.Sql("select status from clientucc where clientcode = 'Z8A'").Rows[0][0]);
            var kra = Site.Call(Svc, "CreateKraUccfile", Site.Login(), "lstFirm", new[] { new GetFirmMaster { FirmNumber = "01" } }, "tcxmlfilename", "Z8k",
                "tnClientSelection", 1, "tnEntireBranch", 1, "tcStartClient", "Z8A", "tcEndClient", "Z8B", "tlKra", true);
            Assert.Equal(new[] { "Z8A", "Z8B" }, File.ReadAllLines(Site.DownloadFile(kra.Element("lcOutFile").Value)).Select(x => x.Split('|')[0]));
        }
    }
}
