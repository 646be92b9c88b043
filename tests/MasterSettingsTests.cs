/*
 * Integration tests for MasterService settings: request processes, state GST accounts, POA IDs,
 * beneficiary ID maps, scrip book types, position limits, margin settings and front-end
 * preferences and templates. Several operations take input from a pipe-delimited text file that
 * Upload writes and names, and they return result messages or zipped tables. Rows turns a table
 * into a string, with rows joined by "|" and columns by spaces, so assertions compare whole rows
 * as text.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BLL;
using Model;
using Xunit;

namespace Tests
{
    public class MasterSettingsTests
    {
        /// <summary>
        /// Seeds exchange K5X, branch K5B and client K5C in that branch; the statements are
        /// idempotent and end with "; " so more SQL can be appended.
        /// </summary>
        const string Setup = "insert into exchangemaster values ('K5X') on conflict do nothing; insert into branchmaster values ('01', 'K5B') on conflict do nothing; " +
            "insert into clientmaster (firmnumber, clientcode, clientname, branchcode) values ('01', 'K5C', 'Five', 'K5B') on conflict do nothing; ";

        static XElement Call(string op, params object[] args) => Site.Call("Services/MasterService.svc", op, Site.Login(), args);

        /// <summary>
        /// Reads the element named after the operation plus "Result", for example
        /// "SaveStateGstAccResult".
        /// </summary>
        static string Value(string op, params object[] args) => Call(op, args).Value(op + "Result");

        /// <summary>
        /// A null table becomes an empty string instead of throwing.
        /// </summary>
        static string Rows(DataTable t) => t == null ? "" : string.Join("|", t.Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));

        static string Rows(string op, params object[] args) => Rows(Call(op, args).Unzip<DataTable>(op + "Result"));

        static string Upload(string name, string text)
        {
            // Writes the text to the path Site.DownloadFile returns for the name; the service is
            // then given only the name.
            File.WriteAllText(Site.DownloadFile(name), text);
            return name;
        }

        /// <summary>The result sets of a List&lt;clsZipFile&gt; result.</summary>
        static string[] Sets(string op, params object[] args) => Call(op, args).Element(op + "Result").Elements().Select(z => z.Elements().FirstOrDefault(e => e.Name.LocalName == "ZipName"))
            .Select(z => z == null ? "" : Rows(Compressor.DecompExecute<DataTable>(File.ReadAllBytes(Site.DownloadFile(z.Value)), ""))).ToArray();

        [Fact]
        public void RequestProcess()
        {
            // Granting the 'Request Process Master' rights makes RoleCheckforReqprocmast report
            // "ViewAdd"; the grant is removed again at the end of the test.
            Site.Sql("delete from requestprocess where processcode = 'K5P'; insert into firmrights values ('01', 'fenra', 'Request Process Master', true, true) on conflict do nothing");
            Assert.Equal("Request process K5P added", Value("InsertRequestprocMas", "_lstobj", new ProcessMasterSC { ProcessCode = "K5P", ProcessName = "Pay" }, "tcFirmNumber", "01", "useraction", "A"));
            Assert.Contains("K5P Pay", Rows("Getdata"));
            Assert.Equal("ViewAdd", Call("RoleCheckforReqprocmast").Value("RoleButton"));
            Site.Sql("delete from firmrights where menuname = 'Request Process Master'");
        }

        [Fact]
        public void StateGstAccount()
        {
            Site.Sql("delete from stategstaccount where statecode = 'K5'");
            Value("SaveStateGstAcc", "param", new modStateGstAcc { StateCode = "K5", Gstin = "27K5", AccountCode = "GST5", UserAction = "A" });
            // The search text "27k" matches GSTIN 27K5 despite the different case.
            Assert.Equal("K5 27K5 GST5", Rows("GetStateGstAccDet", "tcMainstring", "27k"));
        }

        [Fact]
        public void PoaIdReport()
        {
            Site.Sql("delete from poaidmaster");
            Assert.Equal("POA ID K5A added", Value("GetPOAIDDetails", "vPOAIdParam", new POAIDMasterEntity { PoaId = "K5A", PoaName = "Poa" }, "UserAction", "A", "OptionType", "NSDL"));
            Assert.Equal("1", Call("getPOAIDMaster", "AllRecords", true, "tcOptionType", "NSDL").Value("count"));
            Call("getPOAIDDosFile", "tcOutputFileName", "k5poa.txt", "tnNoOfCopies", 2, "tcCompnayName", "K5 Co", "tcAction", "Print");
            string report = File.ReadAllText(Site.DownloadFile("k5poa.txt"));
            // Two copies were requested, so the POA line must appear twice in the report.
            Assert.Equal(2, report.Split('\n').Count(l => l.Trim() == "K5A|Poa|NSDL"));
            // The company name passed in is expected at the very top of the report.
            Assert.StartsWith("K5 Co", report);
        }

        [Fact]
        public void BeneficiaryIdMap()
        {
            Site.Sql(Setup);
            Value("SetBeneFiciaryIDMap", "ExchangeCode", "K5X", "BranchCode", "K5B", "DPID", "IN305", "DPCODE", "K5D");
            // The double space means one empty column between the branch code and the DP ID.
            Assert.Contains("K5X K5B  IN305 K5D", Rows("getExchangesBranch"));
        }

        [Fact]
        public void ScripBookTypes()
        {
            Site.Sql("delete from scripbooktype where scripcode = 'K5S'; insert into scripmaster values ('K5S', 'Five') on conflict do nothing");
            // Each upload line is an exchange and a book type, so two lines give the "2 book
            // type(s)" message.
            Assert.Equal("2 book type(s) added to scrip K5S", Value("Scripexbooktypeadd", "tcScripcode", "K5S", "tcScripxmlfile", Upload("k5book.txt", "K5X|N\nK5Y|R\n")));
            Assert.Equal("K5X N|K5Y R", Rows("getScripexbooktype", "tcScripcode", "K5S"));
        }

        [Fact]
        public void PositionLimits()
        {
            Site.Sql("delete from positionlimit where exchangecode = 'K5X'");
            // The expiry date in the file is written day/month/year and is matched by the expiry
            // date query below.
            Value("UpdatePosLimit", "tcFileName", Upload("k5pos.txt", "K5X|K5S|31/12/2026|500\n"), "tdTrandate", new System.DateTime(2026, 12, 1));
            Assert.StartsWith("K5S 500", Rows("getPosLimit", "ldExchange", "K5X", "ldExpirydate", new System.DateTime(2026, 12, 31)));
        }

        [Fact]
        public void MarginSettings()
        {
            Assert.Equal("Margin: 1 margin setting(s) saved", Value("InsertMarginDetails", "fileName", Upload("k5margin.txt", "75|DAILY|BRANCH|K5B|K5X|12.5\n"), "tcOptionName", "Margin"));
            string[] sets = Sets("GetMarginDetails", "tcPeriodicity", "DAILY", "tcBranchfilter", "'K5B'", "tnSoftwareprovider", 75);
            // The uploaded row comes back in the third result set, with the margin shown to two
            // decimals.
            Assert.Equal("BRANCH K5B K5X 12.50 DAILY 75", sets[2]);
            // The fourth result set has no ZipName and renders as empty.
            Assert.Equal("", sets[3]);
            Assert.Equal("DAILY", Rows("GetPeriodicity", "ctclSoftwareProvider", 75));
        }

        [Fact]
        public void FrontEndPreferences()
        {
            Site.Sql(Setup + "delete from frontendpref where clientcode = 'K5C'");
            Value("InsertPreferenceDetails", "fileName", Upload("k5pref.txt", "K5C|K5X|FUT|Y\n"));
            // Client K5C is found through the branch filter because Setup placed it in branch K5B.
            Assert.Equal("K5C Five K5X FUT Y", Sets("getPreferenceData", "oFEFilter", new FEFilterParam { BranchCode = "K5B" }, "applyForAllClient", false)[0]);
        }

        [Fact]
        public void FrontEndTemplateExport()
        {
            Site.Sql(Setup + "delete from frontendtemplate where softwareprovider = 75");
            Value("Updatefrontndpref", "tcFilename", Upload("k5tmpl.txt", "75|DAILY|1|BRANCH|K5B|K5X|MAXQTY|100\n"));
            XElement export = Call("ExportFrontendpref", "tcBranchfilter", "K5B", "tnSoftwareprovider", 75, "tcPeriodicityfilter", "DAILY", "tcVersionControl", "K5", "tnTemplateselection", 1);
            // The export's first grandchild element holds the name of the file that contains the
            // template line for the client.
            Assert.Equal("K5C|K5X|MAXQTY|100", File.ReadAllText(Site.DownloadFile(export.Elements().First().Elements().First().Value)).Trim());
        }
    }
}
