/*
 * Tests the brokerage, family, sub-group and analyst operations of MasterService.svc, and each
 * test first deletes its G7-prefixed rows so the adds succeed on repeat runs. Call logs in and
 * invokes an operation by name; Table unpacks the zipped DataTable from the operation's Result
 * element; Printed reads back the file named by the response's first grandchild. Model parameter
 * objects are sent as argument values alongside plain name/value pairs.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class FamilyBrokerageAnalystTests
    {
        /// <summary>
        /// Arguments alternate between parameter names and values and are passed on unchanged.
        /// </summary>
        static XElement Call(string operation, params object[] args) => Site.Call("Services/MasterService.svc", operation, Site.Login(), args);

        static DataTable Table(string operation, params object[] args) => Call(operation, args).Unzip<DataTable>(operation + "Result");

        /// <summary>
        /// Print operations return the output file name as the first element's first child, so the
        /// file is fetched from the download folder by that name.
        /// </summary>
        static string Printed(XElement response) => File.ReadAllText(Site.DownloadFile(response.Elements().First().Elements().First().Value));

        /// <summary>
        /// Sends twelve numbered parameters in one update call, in the given order, then checks
        /// that each number n landed in slot n with scrip Sn and brokerage n.
        /// </summary>
        static void AllAtOnce(string kind, string name, int[] order)
        {
            Site.Sql("delete from consolidatedbrokerage where owncode = 'G7" + kind + "'");
            // Each number becomes a name/value pair: for 11, the name is vConsScripParam11 and the
            // parameter has scrip S11 and brokerage 11.
            var args = order.SelectMany(n => new object[] { "vConsScripParam" + n, new ConsolidatedScripBrkParam { OwnCode = "G7" + kind, ScripCode = "S" + n, BrokeragePerc = n } });
            Assert.Equal("12 brokerage slot(s) of G7" + kind + " added", Call("Get" + name + "Update", args.Concat(new object[] { "UserAction", "A" }).ToArray()).Value("Get" + name + "UpdateResult"));
            DataTable rows = Table("Get" + name + "View", "AllRecords", true, "SearchRecord", true, "lcOownCode", "G7" + kind);
            // All twelve rows must satisfy scripcode = "S" + slot and brokerageperc = slot; a row
            // placed by argument position rather than by parameter number would fail once the
            // order is shuffled.
            Assert.Equal(12, rows.Rows.Cast<DataRow>().Count(r => "S" + r["slot"] == (string)r["scripcode"] && Convert.ToInt32(r["brokerageperc"]) == (int)r["slot"]));
            // A browse for S11 must return slot 11 as its first row.
            Assert.Equal(11, Table("Get" + name + "Browse", "tcMainstring", "G7" + kind, "tcSubstring", "S11", "p_Error", "").Rows[0]["slot"]);
        }

        [Fact]
        public void InstrumentBrokerageAll() => AllAtOnce("I", "InstrumentBrokAll", new[] { 1, 2, 3, 4, 5, 6, 11, 22, 33, 44, 55, 66 });

        /// <summary>
        /// The same twelve numbers as the instrument test, interleaved, so slotting must follow the
        /// parameter number, not the argument order.
        /// </summary>
        [Fact]
        public void ConsolidatedBrokerageAll() => AllAtOnce("C", "ConsolidatedBrokAll", new[] { 1, 11, 2, 22, 3, 33, 4, 44, 5, 55, 6, 66 });

        [Fact]
        public void ConsolidatedScripBrokerage()
        {
            Site.Sql("delete from consolidatedbrokerage where owncode like 'G7S%'");
            // A rate of 0.25 with a minimum of 3 is expected in the print below as 0.2500 and
            // 3.0000.
            var rate = new ConsolidatedScripBrkParam { OwnCode = "G7S1", ScripCode = "G7SC", ExchangeCode = "NSE", BrokeragePerc = 0.25, MinBrokerage = 3 };
            Assert.Equal("Brokerage of G7S1 on G7SC added", Call("GetConsolidatedScripBrokerageUpdate", "vConsolidatedScripBrkParam", rate, "UserAction", "A").Elements().First().Value);
            var view = Call("GetConsolidatedScripView", "SearchRecord", true, "lcOownCode", "G7S1");
            Assert.Equal(0.25m, view.Unzip<DataTable>("GetConsolidatedScripViewResult").Rows[0]["brokerageperc"]);
            // vMaxBrok must echo the largest maxbrokallowed in softwarebehaviour, or 0 when the
            // table has none, compared as doubles.
            Assert.Equal(Convert.ToDouble(Site.Sql("select coalesce(max(maxbrokallowed), 0) from softwarebehaviour").Rows[0][0]), XmlConvert.ToDouble(view.Value("vMaxBrok")));
            // A browse with no match reports through p_Error, naming the searched code.
            Assert.Equal("No brokerage matches G7S9", Call("GetConsolidatedScripBrkBrowse", "tcMainstring", "G7S9", "p_Error", "").Value("p_Error"));
            // With file type 1 the output type is CSV, and the range G7S0 to G7S2 takes in G7S1.
            var print = Call("GetDosConsolidatedScripBrokerage", "tcMainstring", "G7", "tcfilename", "g7scrip.csv", "tnFileType", 1, "tcStartCode", "G7S0", "tcEndCode", "G7S2");
            Assert.Equal("CSV", print.Value("p_OutputType"));
            Assert.Contains("G7S1,0,G7SC,NSE,0.2500,3.0000", Printed(print));
        }

        [Fact]
        public void FamilyMaster()
        {
            // Two exchanges are added so the segment checks below can count G7 rows; on conflict
            // do nothing keeps the insert repeatable.
            Site.Sql("delete from familymaster where familycode = 'G7F'; insert into exchangemaster values ('G7X1', '', 'CM'), ('G7X2', '', 'FO') on conflict do nothing");
            var family = new FullFamilyMaster { FamilyCode = "G7F", FamilyName = "Family7", BranchCode = "HO", Segments = "G7X1" };
            Assert.Equal("Family G7F added", Call("SetFamilyDetails", "vFamilyParam", family, "UserAction", "A").Value("gMessage"));
            // The four flags for this menu are true, true, false, false, and the role button below
            // is expected to read ViewAdd.
            Site.Sql("delete from firmrights where menuname = 'Family Master'; insert into firmrights values ('01', 'fenra', 'Family Master', true, true, false, false)");
            var details = Call("GetFamilyDetails", "AllRecords", true, "vFamilyCode", "G7F", "tcOptionType", "");
            Assert.Equal("ViewAdd", details.Elements().First(e => e.Name.LocalName == "RoleButton").Value);
            Assert.Equal("Family7", details.Unzip<DataTable>("GetFamilyDetailsResult").Rows[0]["familyname"]);
            // Only G7X1, the family's listed segment, is active; the blank activation below lists
            // both G7 exchanges as inactive.
            Assert.Equal("G7X1", Table("GetFamilySegmentActivation", "vFamilyCode", "G7F").Select("exchangecode like 'G7%' and active = 1").Single()["exchangecode"]);
            Assert.Equal(2, Table("GetBlankFamilySegmentActivation").Select("exchangecode like 'G7%' and active = 0").Length);
            // The search matches on part of the family name.
            Assert.Equal("G7F", Table("getfamilyMasterSearch", "tcMainstring", "mily7").Rows[0]["familycode"]);
            Assert.Contains("G7F,Family7,HO,G7X1", Printed(Call("getfamily", "tcOutputFileName", "g7family.csv")));
        }

        [Fact]
        public void SubGroupMaster()
        {
            Site.Sql("delete from subgroupmaster where subgroupcode = 'G7G'");
            var group = new FullFamilyMaster { SubGroupCode = "G7G", SubGroupName = "Group7", FamilyCode = "G7F" };
            Assert.Equal("Sub-group G7G added", Call("SetSubGroupMaster", "vSubGroupParam", group, "UserAction", "A").Value("gMessage"));
            Assert.Equal("G7F", Table("getSubGroupMasterSearch", "tcMainstring", "roup7").Rows[0]["familycode"]);
            Assert.Equal("Group7", Table("GetSubGroupMaster", "vSubGroupCode", "G7G").Rows[0]["subgroupname"]);
            // With tnAngleselection 2, the name Group7 as main string must find the code G7G.
            Assert.Equal("G7G", Table("GetSubfamily", "tnAngleselection", 2, "tcMainString", "Group7").Rows[0]["subgroupcode"]);
        }

        [Fact]
        public void AnalystMaster()
        {
            Site.Sql("delete from analystmaster where analystcode = 'G7A'; insert into scripmaster values ('G7SC', 'Scrip7') on conflict do nothing");
            var analyst = new getAnalystMaster { AnalystCode = "G7A", AnalystName = "Analyst7", ScripCode = "G7SC" };
            Assert.Equal("Analyst G7A added", Call("SetAnalystMaster", "vAnalystParam", analyst, "UserAction", "A").Value("gMessage"));
            Assert.Equal("Analyst7", Table("GetAnalystMaster", "AllRecords", true, "vAnalystCode", "G7A").Rows[0]["analystname"]);
            // The scrip name comes from the scripmaster row inserted above.
            Assert.Equal("Scrip7", Table("GetScripAnalystMaster", "AllRecords", true, "vAnalystCode", "G7A").Rows[0]["scripname"]);
        }
    }
}
