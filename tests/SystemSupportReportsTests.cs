/*
 * Exercises the client fund, active-status, interest and UCC operations of the system-support
 * service against a shared database. Each test first calls Clean, then seeds clients and ledger
 * lines through Client and Ledger, and then calls the service. Results are compared only on rows
 * carrying a Z8 code, so data left by other tests in the same database does not affect the
 * assertions. Files the service writes are fetched back with Site.DownloadFile and checked by
 * their content.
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
    public class SystemSupportReportsTests
    {
        const string Svc = "Services/SystemSupport.svc";
        static readonly DateTime D1 = new DateTime(2026, 4, 1), D10 = new DateTime(2026, 4, 10);

        /// <summary>
        /// Deletes the Z8 rows from the child tables before clientmaster. Every reference insert
        /// uses on conflict do nothing, so a rerun on a database that already holds these rows does
        /// not fail on duplicates.
        /// </summary>
        static void Clean()
        {
            foreach (string t in new[] { "ledger", "clientucc", "clientmaster" })
                Site.Sql($"delete from {t} where clientcode like 'Z8%'");
            // The boolean columns of the firmrights rows are what the later RoleButton assertions
            // match: the firm 01 UccRegistration row yields ViewEdit, and the InterestCalc row
            // yields Add.
            Site.Sql("insert into multicompany (firmnumber, firmname) values ('Z8', 'Z8 firm') on conflict do nothing; insert into branchmaster values ('01', 'Z8BR', 'Z8 br'), " +
                "('Z8', 'Z8BQ', 'Z8 bq') on conflict do nothing; insert into exchangemaster values ('Z8X', 'Z8 ex') on conflict do nothing; insert into productmaster values " +
                "(808, 'Z8 prod') on conflict do nothing; insert into setupaccounts values ('01', 'Z8INT', 'Z8 int'), ('Z8', 'Z8CG', 'Z8 cg') on conflict do nothing; " +
                "insert into firmrights values ('01', 'fenra', 'UccRegistration', true, false, true, false), ('Z8', 'fenra', 'UccRegistration', true, true, true, true), " +
                "('01', 'fenra', 'InterestCalc', false, true, false, false) on conflict do nothing");
        }

        /// <summary>
        /// The client name is set to the code, so list results show the code twice, as in "Z8A
        /// Z8A".
        /// </summary>
        static void Client(string code, string branch = "Z8BR", string seg = "Z8X", string pan = "P1", bool active = true, string firm = "01") =>
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname, branchcode, state, segments, pan, active) values (:f, :c, :c, :b, 'MH', :s, :p, :a)",
                ":f", firm, ":c", code, ":b", branch, ":s", seg, ":p", pan, ":a", active);

        /// <summary>
        /// Every ledger line goes to firm 01 and exchange Z8X, the values that the fund and
        /// interest calls filter on.
        /// </summary>
        static void Ledger(string code, DateTime day, decimal amount) =>
            Site.Sql("insert into ledger (firmnumber, voucherdate, clientcode, exchangecode, amount) values ('01', :d, :c, 'Z8X', :a)", ":d", day, ":c", code, ":a", amount);

        /// <summary>The rows of a list result that name a Z8 code, their columns space-separated.</summary>
        static string L(XElement x) => string.Join(",", x.Unzip<DataTable>(x.Name.LocalName.Replace("Response", "Result")).Rows.Cast<DataRow>()
            .Select(r => string.Join(" ", r.ItemArray)).Where(s => s.Contains("Z8")));

        /// <summary>
        /// The other overload finds the table by turning the response element's name, which ends in
        /// Response, into the matching Result name.
        /// </summary>
        static string L(string op, params object[] a) => L(Site.Call(Svc, op, Site.Login(), a));

        /// <summary>
        /// Returns an array so that Assert.Single can check how many Z8 clients came back.
        /// </summary>
        static DataRow[] Rows(DataTable t) => t.Rows.Cast<DataRow>().Where(r => r["clientcode"].ToString().StartsWith("Z8")).ToArray();

        [Fact]
        public void ClientFundFilesAndZip()
        {
            Clean();
            Client("Z8A"); Client("Z8B");
            // D1 is four days before the period starts, so Z8A's 100 counts only toward its
            // balance and the 7 falls after the period. Movement is therefore 50 and the balance
            // is 100 + 50 = 150.
            Ledger("Z8A", D1, 100); Ledger("Z8A", D10, 50); Ledger("Z8A", D10.AddDays(5), 7);
            // Z8B nets 30 − 30 = 0, and the Single assertion expects it to be absent when
            // tnLedgerBal is 1.
            Ledger("Z8B", D1, 30); Ledger("Z8B", D10, -30);
            var r = Site.Call(Svc, "getClientFund", Site.Login(), "tcExch", "Z8X", "dtStartDate", D1.AddDays(4), "dtEndDate", D10, "tnFileGen", 1, "tcFileName", "Z8fund.dat", "tnLedgerBal", 1);
            var row = Assert.Single(Rows(r.Unzip<DataTable>("getClientFundResult")));
            Assert.Equal("Z8A 50 150", row["clientcode"] + " " + Convert.ToInt32(row["movement"]) + " " + Convert.ToInt32(row["balance"]));
            Assert.StartsWith("Z8A|", File.ReadAllText(Site.DownloadFile("Z8fund.dat")));
            Assert.Equal("Z8one.dat", Site.Call(Svc, "CreateDAT", Site.Login(), "lstFileName", new[] { "Z8one.dat" }, "lstFileData", new[] { "hello" }).Value("CreateDATResult"));
            // The zip is read as text because zip headers store entry names uncompressed, so
            // Z8fund.dat can be found in the archive's bytes.
            string zip = Site.Call(Svc, "CreateZip", Site.Login(), "arr", new[] { "Z8one.dat", "Z8fund.dat" }).Value("CreateZipResult");
            Assert.Contains("Z8fund.dat", File.ReadAllText(Site.DownloadFile(zip)));
            // The exchange was seeded with only a code and a name; the trailing CM is part of the
            // row the service returns.
            Assert.Equal("Z8X Z8 ex CM", L("getExchMaster"));
        }

        [Fact]
        public void ClientsActiveState()
        {
            Clean();
            // Z8B is inactive and Z8C belongs to firm Z8, so only Z8A (A) and Z8B (I) are
            // expected, in that order.
            Client("Z8A"); Client("Z8B", active: false); Client("Z8C", firm: "Z8");
            var rows = Rows(Site.Call(Svc, "getActInactClient", Site.Login()).Unzip<DataTable>("getActInactClientResult"));
            Assert.Equal(new[] { "Z8A A", "Z8B I" }, rows.Select(r => r["clientcode"] + " " + r["status"]));
            Assert.Equal("Z8X Z8 ex CM", L("getExchForActInAct"));
            // The list begins with an empty name, and the zip is expected to take the uploaded
            // Z8act.txt's name.
            Assert.Equal("Z8act.zip", Site.Call(Svc, "CreateZipForActInact", Site.Login(), "lstFileName", new[] { "", Site.Upload("Z8act.txt", "Z8A") }).Value("CreateZipForActInactResult"));
        }

        [Fact]
        public void InterestWithGstIsPosted()
        {
            Clean();
            // Z8C is on branch HO and Z8D is on firm Z8, so the Z8BR and 01 filters of
            // InterestCalc exclude them.
            Client("Z8A"); Client("Z8B"); Client("Z8C", branch: "HO");
            Client("Z8D", firm: "Z8");
            Ledger("Z8A", D1, 1000); Ledger("Z8B", D1, -500); Ledger("Z8C", D1, 1000);
            var x = Site.Call(Svc, "getDetails", Site.Login());
            Assert.Equal("Z8INT Z8 int Add", L(x) + " " + x.Value("RoleButton"));
            Assert.Equal("Z8 Z8 firm", L("getIntCalcFirm"));
            Assert.Equal("Z8BR Z8 br", L("getIntCalcBranch"));
            Assert.Equal("808 Z8 prod", L("getIntCalcProduct"));
            // Z8D is absent because it belongs to firm Z8.
            Assert.Equal("Z8A Z8A,Z8B Z8B,Z8C Z8C", L("getClientList"));
            // The expected 5.00 equals 1000 × 18.25% × 10 / 365, counting D1 through D10 as ten
            // days. Z8B's −500 yields no row. With tnapplygst 1, cgst is 0.45, which is 9% of
            // 5.00.
            var r = Site.Call(Svc, "InterestCalc", Site.Login(), "dtJournal", D10, "dtStartDate", D1, "dtEndDate", D10, "lnInterestAmt", 18.25, "lcSeriesCode", "Z8J",
                "lcAccountCode", "Z8INT", "lcBranchCode", "Z8BR", "lnSetOffExch", 1, "lcFirmNum", "01", "lnEntireProduct", 1, "tccgstaccount", "Z8CG", "tcsgstaccount", "Z8SG",
                "tnapplygst", 1, "tcServicestate", "MH");
            var row = Assert.Single(Rows(r.Unzip<DataTable>("InterestCalcResult")));
            Assert.Equal("Z8A 5.00 0.45", row["clientcode"] + " " + row["interest"] + " " + row["cgst"]);
            // SaveIntCalc reads the journal file named in InterestCalc's JvImport element, so it
            // must run after that call.
            var param = new ModBreakupParamSC { FileName = r.Element("JvImport").Value, TransDate = D10 };
            Assert.Equal("4 entries saved", Site.Call(Svc, "SaveIntCalc", Site.Login(), "_Param", param).Value("SaveIntCalcResult"));
            // 5.90 is the 5.00 interest plus 0.90, twice the 0.45 cgst amount.
            Assert.Equal(5.9m, Convert.ToDecimal(Site.Sql("select sum(amount) from ledger where clientcode = 'Z8A' and vouchertype = 'JV'").Rows[0][0]));
            // An unknown client code returns an empty string rather than a fault.
            Assert.Equal("", Site.Call(Svc, "getClientName", Site.Login(), "lcClientCode", "Z8NONE").Value("getClientNameResult"));
        }

        [Fact]
        public void UccFilesAndResponse()
        {
            Clean();
            Client("Z8A"); Client("Z8B", pan: ""); Client("Z8C", "Z8BQ", "Z8Y");
            // The lower-case search still matches the Z8 codes. Z8C is left out by the Z8BR branch
            // filter.
            Assert.Equal("Z8A Z8A Z8BR,Z8B Z8B Z8BR", L("GetSearchClientforUcc", "tcfirmfilter", "01", "tcBranchFilter", "Z8BR", "tcSubmainstring", "z8"));
            Assert.Equal("Z8 Z8 firm", L("GetfirmDet"));
            Assert.Equal("01 Z8BR Z8 br,Z8 Z8BQ Z8 bq", L("GetBranch"));
            var e = Site.Call(Svc, "GetExchforUCC", Site.Login());
            // ViewEdit matches the firm 01 UccRegistration right, not the all-true firm Z8 row.
            Assert.Equal("Z8X Z8 ex CM ViewEdit", L(e) + " " + e.Value("RoleButton"));
            var l = Site.Call(Svc, "getUccClient", Site.Login(), "tcExchcode", "Z8X", "tnOnlyUnexportedClients", 1, "tnExportOnlyPan", 1, "tnEntireclient", 1,
                "tnentirebranch", 1, "tlEntiredate", true, "tcfirmnumber", "01").Unzip<DataTable>("getUccClientResult");
            // tnExportOnlyPan drops Z8B, which has no PAN, and the Z8X exchange filter drops Z8C.
            Assert.Equal("Z8A", Assert.Single(Rows(l))["clientcode"]);
            Site.Call(Svc, "Excecuteproc", Site.Login(), "tcXmlfile", Site.Upload("Z8ucc.txt", "Z8X"), "tnOnlyUnexported", 1, "tnOnlyPAN", 1, "tnEntireBranch", 1, "tnBatchnumber", 7);
            // The output name is built from the exchange Z8X and batch number 7.
            Assert.StartsWith("Z8A|", File.ReadAllText(Site.DownloadFile("UCC_Z8X_7.txt")));
            Assert.Equal("1 records updated", Site.Call(Svc, "UpdateUccresponce", Site.Login(), "tcFirmnumber", "01", "tcExchOperation", "Z8X",
                "tcResponcefile", Site.Upload("Z8resp.txt", "Z8A|OK"), "tlKraucc", false).Value("UpdateUccresponceResult"));
            Assert.Equal("OK", Site.Sql("select status from clientucc where clientcode = 'Z8A'").Rows[0][0]);
            var kra = Site.Call(Svc, "CreateKraUccfile", Site.Login(), "lstFirm", new[] { new GetFirmMaster { FirmNumber = "01" } }, "tcxmlfilename", "Z8k",
                "tnClientSelection", 1, "tnEntireBranch", 1, "tcStartClient", "Z8A", "tcEndClient", "Z8B", "tlKra", true);
            // With the range Z8A to Z8B and tlKra true, Z8B is expected even though its PAN is
            // empty. The file name comes from the lcOutFile element.
            Assert.Equal(new[] { "Z8A", "Z8B" }, File.ReadAllLines(Site.DownloadFile(kra.Element("lcOutFile").Value)).Select(x => x.Split('|')[0]));
        }
    }
}
