/*
 * Integration tests that seed client, holder, KRA, brokerage and terminal rows with SQL, call
 * back-office operations of the master service, and compare each returned table after flattening
 * it to text. Every test first runs the shared Client script, so it starts with no K2 holder or
 * KRA rows and a single K2C1 master row. It then appends its own SQL and asserts on the string
 * that Rows builds from the reply.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace Tests
{
    public class ClientBackOfficeTests
    {
        const string Svc = "Services/MasterService.svc";
        /// <summary>
        /// Clears K2 holder and KRA rows so repeated runs don't pile up duplicates, and inserts
        /// K2C1 only if it is absent. Each test appends its own statements after the trailing
        /// separator.
        /// </summary>
        const string Client = "delete from clientholder where clientcode like 'K2%'; delete from clientkra where clientcode like 'K2%'; " +
            "insert into clientmaster (firmnumber, clientcode, clientname, branchcode, pan) values ('01', 'K2C1', 'Kappa Two', 'K2B', 'KTWOP1234K') on conflict do nothing; ";

        /// <summary>
        /// Calls an operation with a fresh login and alternating name/value arguments, then reads
        /// the table under &lt;op&gt;Result and flattens it. Values within a row are joined by
        /// spaces and rows are joined by '|'. A null table gives "", and so does a table with no
        /// rows. Null cells print as empty, so a row ("K2C2", "Kappa Three", null) becomes "K2C2
        /// Kappa Three " with a trailing space, which some assertions depend on.
        /// </summary>
        static string Rows(string op, params object[] args)
        {
            DataTable rows = Site.Call(Svc, op, Site.Login(), args).Unzip<DataTable>(op + "Result");
            return rows == null ? "" : string.Join("|", rows.Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));
        }

        [Fact]
        public void Holders()
        {
            Site.Sql(Client + "insert into clientholder (firmnumber, clientcode, holderno, holdername, pan, relation) values " +
                "('01', 'K2C1', 1, 'Kappa Two', 'KTWOP1234K', null), ('01', 'K2C1', 2, 'Kappa Spouse', 'KSPOU1234K', 'Spouse')");
            Assert.Contains("K2C1 2 Kappa Spouse KSPOU1234K", Rows("getSecondHolder", "tcClientCode", "K2C1"));
            Assert.Contains("Kappa Two", Rows("getFirstHolder", "tcClientCode", "K2C1"));
            // No third holder was seeded, so the flattened result must be empty.
            Assert.Equal("", Rows("getThirdHolder", "tcClientCode", "K2C1"));
            // The first joined row must begin with holder number 2, so the seeded holder 1 may not
            // lead the joint-holder list.
            Assert.StartsWith("2 Kappa Spouse", Rows("getJointHolder", "tcClientCode", "K2C1"));
        }

        [Fact]
        public void KraStatus()
        {
            Site.Sql(Client + "delete from kralookup where code like 'K2%'; insert into kralookup values ('KRA', 'K2CVL', 'K2 CVL KRA'), ('ADDL', 'K2INC', 'K2 income'); " +
                "insert into clientkra values ('01', 'K2C1', 'K2CVL', 'Verified', 'K2KYC1', 'K2CK1', 'Declared')");
            // This is an exact match: the lookup description K2 CVL KRA must be joined in directly
            // after the client's KRA code.
            Assert.Equal("K2C1 Kappa Two KTWOP1234K K2CVL K2 CVL KRA Verified K2KYC1 K2CK1 Declared", Rows("getAdditionalInform", "tcClientCode", "K2C1"));
            Assert.Contains("K2CVL K2 CVL KRA", Rows("getKRALookup"));
            Assert.Contains("K2INC K2 income", Rows("getAddnlGridLookup"));
        }

        [Fact]
        public void StatusAndBrokeragePages()
        {
            // The clientkra row leaves its third value null. Client has already removed the K2 KRA
            // rows, so this is the only KRA row for K2C1.
            Site.Sql(Client + "delete from brokeragevariation where clientcode = 'K2C1'; delete from brokeragerate where code = 'K2BR'; " +
                "insert into brokeragevariation values ('01', 'K2C1', 1, 'B', 'K2BR', '2026-04-01'); " +
                "insert into brokeragerate values ('01', 'N', 'K2BR', 'NSE', 1, 0.05, 0.01); insert into clientkra values ('01', 'K2C1', null, 'Verified')");
            Assert.StartsWith("K2C1 Kappa Two True", Rows("getClientStatus", "tcClientCode", "K2C1"));
            // The status text ends with a space because the cell after Verified prints as empty.
            Assert.EndsWith("Verified ", Rows("getClientStatus", "tcClientCode", "K2C1"));
            // Rates come back with four decimals, so 0.05 and 0.01 must print as 0.0500 and
            // 0.0100.
            Assert.Matches(@"^1 .*B K2BR .* N NSE 0\.0500 0\.0100$", Rows("getBrokerage", "tcClientCode", "K2C1"));
            // With a blank client code, a lower-case partial name must still find K2C1.
            Assert.StartsWith("K2C1 Kappa Two", Rows("getldBackOfficeI", "tcClientCode", "", "tcClientName", "kappa t"));
        }

        [Fact]
        public void ClientCountAndRecord()
        {
            Site.Sql(Client + "insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'K2C2', 'Kappa Three') on conflict do nothing");
            var response = Site.Call(Svc, "getClientCount", Site.Login(), "CurrentRecord", null, "AllRecords", true);
            DataTable rows = response.Unzip<DataTable>("getClientCountResult");
            // FindIndex is zero-based, while CurrentRecord is passed one-based below, so at + 1
            // points at K2C2. If K2C2 were missing, at would be -1 and the call would ask for
            // record 0.
            int at = rows.Rows.Cast<DataRow>().ToList().FindIndex(r => (string)r["clientcode"] == "K2C2");
            // The reported Count must equal the number of rows returned with AllRecords true.
            Assert.Equal(rows.Rows.Count.ToString(), response.Value("Count"));
            Assert.Equal("K2C2 Kappa Three ", Rows("getClientCount", "CurrentRecord", at + 1, "AllRecords", false));
            Assert.Contains("K2C1 Kappa Two K2B", Rows("clientMaster", "tcClientCode", "K2C1"));
        }

        [Fact]
        public void SearchByNameAndTerminal()
        {
            Site.Sql(Client + "delete from terminalmaster where terminalcode = 'K2T9'; insert into terminalmaster (firmnumber, terminalcode, clientcode) values ('01', 'K2T9', 'K2C1')");
            Assert.Equal("K2C1 Kappa Two K2B KTWOP1234K", Rows("getSearchMasterDetail", "lcfilter", "appa tw"));
            // The same filter must also match the lower-case terminal code k2t9, which is linked
            // to K2C1 through terminalmaster.
            Assert.Equal("K2C1 Kappa Two K2B KTWOP1234K", Rows("getSearchMasterDetail", "lcfilter", "k2t9"));
        }
    }
}
