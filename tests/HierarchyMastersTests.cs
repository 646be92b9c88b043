/*
 * Tests the hierarchy and reference masters of MasterService.svc by adding rows and reading them
 * back as flattened text. Rows joins each returned row's values with single spaces, so empty
 * columns show up as extra spaces in the expected strings. AddListDelete runs the common add,
 * list, delete and list-again cycle for the masters that share it, and Lists seeds K3-coded
 * reference entries used by two tests. Each test clears its K3 rows first, so repeated runs start
 * from the same state.
 */
using System.Data;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class HierarchyMastersTests
    {
        /// <summary>
        /// Each tuple is list type, code and name; the reference list checks expect these three
        /// joined by spaces.
        /// </summary>
        const string Lists = "delete from referencelist where code like 'K3%'; insert into referencelist values ('STATE', 'K3S', 'Kerala'), " +
            "('OCCUPATION', 'K3O', 'Dr'), ('DESIGNATION', 'K3D', 'VP'), ('ADDPROOF', 'K3P', 'PP'), ('FATCA_COUNTRY', 'K3F', 'IN')";

        static System.Xml.Linq.XElement Call(string operation, params object[] args)
        {
            return Site.Call("Services/MasterService.svc", operation, Site.Login(), args);
        }

        static string[] Rows(string operation, params object[] args)
        {
            DataTable rows = Call(operation, args).Unzip<DataTable>(operation + "Result");
            // A missing table becomes an empty array, so Assert.Empty after a delete passes
            // whether the service returns no table or an empty one.
            return rows == null ? new string[0] : rows.Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)).ToArray();
        }

        /// <summary>
        /// codeArg defaults to vCourierCode and is overridden only for products.
        /// </summary>
        static void AddListDelete(string clear, string set, string argName, object row, string noun, string get, string listed, string code, string codeArg = "vCourierCode")
        {
            Site.Sql("delete from " + clear);
            // The add reply is read from gMessage, while the delete reply below comes from the
            // operation's Result element.
            Assert.Equal(noun + " " + code + " added", Call(set, argName, row, "UserAction", "A").Value("gMessage"));
            // The listing must hold exactly one row, equal to the expected flattened string.
            Assert.Equal(new[] { listed }, Rows(get, "AllRecords", true, codeArg, code));
            Assert.Equal(noun + " " + code + " deleted", Call(set, argName, row, "UserAction", "D").Value(set + "Result"));
            Assert.Empty(Rows(get, "AllRecords", true, codeArg, code));
        }

        [Fact]
        public void ZonesAndRegions()
        {
            Site.Sql("delete from zonemaster where zonecode = 'K3Z'; delete from regionmaster where regioncode = 'K3R'");
            Call("GetZoneDetails", "vZonalParam", new ZonalParam { ZoneCode = "K3Z", ZoneName = "North" }, "UserAction", "A");
            // vCount must equal the full zonemaster row count, not just the K3 rows.
            Assert.Equal(Site.Sql("select * from zonemaster").Rows.Count.ToString(), Call("GetZonal", "AllRecords", true).Value("vCount"));
            Assert.Contains("K3Z North", Rows("GetZonal", "AllRecords", true));
            Call("ExProcRegionalMast", "vGetProcRegionalParam", new RegionalMasterParam { RegionCode = "K3R", RegionName = "Delhi", ZoneCode = "K3Z" }, "UserAction", "A");
            // The region row carries its zone's name after the zone code.
            Assert.Contains("K3R Delhi K3Z North", Rows("getRegionalDetails"));
            Assert.Contains("K3Z North", Rows("getZonalCode"));
        }

        [Fact]
        public void Introducer()
        {
            // The six spaces after the name are five empty columns between it and the bank account
            // 31.
            AddListDelete("introducermaster where introducercode = 'K3I'", "SetIntroducerMaster", "vIntroducerParam", new FullIntroducerMaster { IntroducerCode = "K3I", IntroducerName = "Ira", BankAccount = "31" },
                "Introducer", "GetIntroducerMaster", "K3I Ira      31", "K3I");
        }

        [Fact]
        public void TeamLeader()
        {
            // The three spaces are two empty columns between the name and the mobile number.
            AddListDelete("teamleadermaster where teamleadercode = 'K3T'", "SetTeamLeaderMaster", "vTeamLeaderMasterParam", new FullTeamLederMaster { TeamLeaderCode = "K3T", TeamLeaderName = "Tara", Mobile = "98" },
                "Team leader", "GetTeamLeaderMaster", "K3T Tara   98", "K3T");
        }

        [Fact]
        public void Relationship()
        {
            // The double space is one empty column before the e-mail, and the trailing space is
            // one empty last column.
            AddListDelete("relationshipmaster where rmcode = 'K3M'", "SetRelationshipMaster", "vRelationshipMasterParam", new GetRelationshipMaster { RmCode = "K3M", RmName = "Ravi", Email = "r@k3" },
                "Relationship manager", "GetRelationshipMaster", "K3M Ravi  r@k3 ", "K3M");
        }

        [Fact]
        public void Product()
        {
            // The product code is numeric, so it is checked through vProductCode, with the code
            // given as the string 9301.
            AddListDelete("productmaster where productcode = 9301", "SetProductMaster", "vProductParam", new GetProductMaster { ProductCode = 9301, ProductName = "Margin", OptionType = "K3" },
                "Product", "GetFullProductMaster", "9301 Margin K3", "9301", "vProductCode");
        }

        [Fact]
        public void ReferenceMaster()
        {
            Site.Sql("delete from referencemaster where referencecode = 'K3F'; " + Lists);
            Call("SetReferenceMaster", "vReferenceMasterParam", new getReferenceMaster { ReferenceCode = "K3F", ReferenceName = "Raj", City = "Kochi", StateCode = "K3S" }, "UserAction", "A");
            // The state name follows the state code, taken from the STATE entry in Lists, and the
            // trailing space is one empty last column.
            Assert.Contains("K3F Raj Kochi K3S Kerala ", Rows("GetReferenceMaster", "AllRecords", true));
            Assert.Contains("STATE K3S Kerala", Rows("GenerateRefStateList"));
        }

        [Fact]
        public void ReferenceLists()
        {
            Site.Sql(Lists);
            Assert.Contains("K3S Kerala", Rows("getStatelookup"));
            Assert.Contains("OCCUPATION K3O Dr", Rows("GetOccupation"));
            Assert.Contains("DESIGNATION K3D VP", Rows("GetDesignation"));
            Assert.Contains("ADDPROOF K3P PP", Rows("GetAddProof"));
            Assert.Contains("FATCA_COUNTRY K3F IN", Rows("GetFatcaMasters"));
        }

        [Fact]
        public void ScripAnalystCall()
        {
            Site.Sql("delete from analystmaster where analystcode = 'K3A'");
            // This setter takes flat arguments instead of a parameter object.
            Call("SetScripAnalyst", "tcOptionType", "A", "tcAnalystcode", "K3A", "tcScripcode", "K3S", "tcCalltype", "Intraday", "tcBuysell", "B",
                "tnStoploss", 95.5, "tnTargetprice", 120);
            // Stop loss and target come back at four decimal places, so 95.5 reads as 95.5000.
            Assert.Contains("Intraday B 95.5000 120.0000", Rows("GetScripAnalystMaster", "AllRecords", true, "vAnalystCode", "K3A")[0]);
        }

        [Fact]
        public void ExchangeMaster()
        {
            Site.Sql("delete from exchangemaster where exchangecode = 'K3X'; delete from firmrights where menuname = 'Exchange Master'; insert into firmrights values ('01', 'fenra', 'Exchange Master', true, false, false, false)");
            Call("GetExchangeMasterDetail", "vExchParam", new getExchangeMast { ExchangeCode = "K3X", ExchangeName = "Ex", Segment = "FO" }, "UserAction", "A");
            Assert.Contains("K3X Ex FO", Rows("getExchangeMaster", "AllRecords", true));
            // With only the first of the four menu flags true, the role button is View.
            Assert.Equal("View", Call("getExchangeMaster", "AllRecords", true, "tcOptionType", "").Value("RoleButton"));
        }

        [Fact]
        public void EmployeeTarget()
        {
            Site.Sql("delete from employeetarget where employeecode = 'K3E'");
            // No UserAction is passed here, unlike the other set calls.
            Call("SetEmpTargetMaster", "vExchParam", new EmployeeTargetMaster { EmployeeCode = "K3E", EmployeeName = "Esha", TargetAmount = 5000 });
            // The target amount is listed with two decimals.
            Assert.Contains("K3E Esha 5000.00", Rows("getEmployeeTargetMaster", "AllRecords", true));
        }

        [Fact]
        public void ExchangeBookTypeGroup()
        {
            Site.Sql("delete from exchbookgroup where groupcode = 'K3G'");
            Call("getGroupExchangeBookDetail", "vExchParam", new getExchangeBooktype { GroupCode = "K3G", GroupName = "Cash", ExchangeCode = "K3B", BookType = "K3" }, "UserAction", "A");
            Assert.Contains("K3G Cash K3B K3", Rows("getGroupExchangeBook", "AllRecords", true));
        }
    }
}
