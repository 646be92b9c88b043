/*
 * Integration tests for client master lookups. Each test seeds rows with SQL, calls a master
 * service operation with a fresh login, and reads either single values from the response or one
 * column of its result table. Expected positions and counts are computed from the database within
 * the same test, so other firm 01 clients don't upset them. K1A and K1C share a PAN and only K1A
 * has a terminal, which the duplicate checks rely on.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class ClientInformationTests
    {
        /// <summary>
        /// Deletes every K1 client before inserting three, so codes, names and PANs are known on
        /// each run. The trailing separator lets tests append more SQL.
        /// </summary>
        const string Clients = "delete from clientmaster where clientcode like 'K1%'; insert into clientmaster (firmnumber, clientcode, clientname, terminalcode, pan) values " +
            "('01', 'K1A', 'Kayone Alpha', 'K1T', 'KAAAA1111A'), ('01', 'K1B', 'Kayone Beta', null, 'KBBBB2222B'), ('01', 'K1C', 'Kayone Gamma', null, 'KAAAA1111A'); ";

        static XElement Call(string operation, params object[] args)
        {
            return Site.Call("Services/MasterService.svc", operation, Site.Login(), args);
        }

        /// <summary>
        /// Returns the named column of the result table as strings in row order, or an empty array
        /// when no table comes back.
        /// </summary>
        static string[] Column(string operation, string column, params object[] args)
        {
            DataTable rows = Call(operation, args).Unzip<DataTable>(operation + "Result");
            return rows == null ? new string[0] : rows.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
        }

        [Fact]
        public void RecordNavigation()
        {
            Site.Sql(Clients);
            int count = int.Parse(Site.Sql("select count(*) from clientmaster where firmnumber = '01'").Rows[0][0].ToString());
            // Position is the one-based rank of K1B in code order within firm 01. For example,
            // with codes A01, K1A and K1B present it is 3.
            int position = int.Parse(Site.Sql("select count(*) from clientmaster where firmnumber = '01' and clientcode <= 'K1B'").Rows[0][0].ToString());
            // Looks up by record number with a blank code. The response must carry K1B's code, the
            // total count and K1B's row.
            XElement found = Call("ClientMasterInfo", "CurrentRecord", position, "tcClientCode", "", "tcCallingfrom", "");
            Assert.Equal("K1B", found.Value("tcClientCode"));
            Assert.Equal(count.ToString(), found.Value("Count"));
            Assert.Equal("Kayone Beta", found.Unzip<DataTable>("ClientMasterInfoResult").Rows[0]["clientname"]);
            // The reverse lookup by code must report the same position in CurrPos.
            Assert.Equal(position.ToString(), Call("ClientMasterInfo", "tcClientCode", "K1B", "tcCallingfrom", "").Value("CurrPos"));
            Assert.Equal(count.ToString(), Call("getClientMaxCount").Value("getClientMaxCountResult"));
        }

        [Fact]
        public void Search()
        {
            Site.Sql(Clients);
            // "yone" occurs in all three names. Assert.Equal on arrays also checks that the rows
            // come back in code order.
            Assert.Equal(new[] { "K1A", "K1B", "K1C" }, Column("getSearchClient", "clientcode", "lcfilter", "yone", "SingleClData", ""));
            Assert.Equal(new[] { "K1A" }, Column("getClientCodeTermcode", "clientcode", "TerminalCode", "K1T"));
            Assert.Equal("K1T", Call("getIndClientDet", "tcClientcode", "K1A").Value("Termcode"));
        }

        [Fact]
        public void SubBrokersOfBranch()
        {
            Site.Sql("delete from remissiermaster where remissiercode like 'K1%'; insert into remissiermaster values ('01', 'K1R', 'Remi', 'K1BR'), ('01', 'K1S', 'Other', 'K1XX');" +
                "insert into branchmaster values ('01', 'K1BR', 'Branch K1') on conflict do nothing");
            // Only K1R belongs to branch K1BR. K1S sits under K1XX and must be filtered out.
            Assert.Equal(new[] { "K1R" }, Column("getSubBrokerDetails", "remissiercode", "cBranchcode", "K1BR"));
            // Distinct must leave exactly one value, 5. That means every row carries the selection
            // that was passed in, and at least one row comes back.
            Assert.Equal(new[] { "5" }, Column("getMasters", "master", "tnClientAngleselection", 5).Distinct().ToArray());
        }

        [Fact]
        public void BankTab()
        {
            Site.Sql(Clients + "delete from clientbankaccount where clientcode = 'K1B'; insert into clientbankaccount values ('01', 'K1B', 'K1K', '9911')");
            // RecordNo 0 together with a code looks the record up by code.
            Assert.Equal(new[] { "9911" }, Column("getBankandDpDetails", "account", "RecordNo", 0, "Clientcode", "K1B"));
            string position = Site.Sql("select count(*) from clientmaster where firmnumber = '01' and clientcode <= 'K1B'").Rows[0][0].ToString();
            // With a blank code, the record number alone must select K1B.
            Assert.Equal("K1B", Call("getBankandDpDetails", "RecordNo", position, "Clientcode", "").Value("Clientcode"));
        }

        [Fact]
        public void HoldersAndKra()
        {
            // The positional holder insert leaves two values null and stores the holder as number
            // 2.
            Site.Sql(Clients + "delete from clientholder where clientcode = 'K1A'; insert into clientholder values ('01', 'K1A', 2, 'Second K1', null, null, 'Spouse'); " +
                "delete from clientkra where clientcode = 'K1A'; insert into clientkra (firmnumber, clientcode, krastatus) values ('01', 'K1A', 'Verified')");
            Assert.Equal(new[] { "Second K1" }, Column("getJointHolderDetails", "holdername", "RecordNo", 0, "Clientcode", "K1A"));
            Assert.Equal("Kayone Alpha", Call("getMinor", "RecordNo", 0, "Clientcode", "K1A").Value("tcClientName"));
            Assert.Equal(new[] { "Verified" }, Column("getKRADetailsI", "krastatus", "RecordNo", 0, "Clientcode", "K1A"));
        }

        [Fact]
        public void SaveFromFile()
        {
            Site.Sql("delete from clientmaster where clientcode = 'K1N'");
            // The test writes the upload to the path DownloadFile returns for that name and passes
            // only the name to the service. The line holds the code, the name, two empty fields
            // and the PAN in the fifth field.
            File.WriteAllLines(Site.DownloadFile("k1-clients.txt"), new[] { "K1N|Kayone New|||KNNNN3333N" });
            // UserAction A adds the client, and the reply names the code that was added.
            Assert.Equal("Client K1N added", Call("ClientMasterUpdate", "FileName", "k1-clients.txt", "UserAction", "A", "IsInstitutionMaster", false).Value("ClientMasterUpdateResult"));
            XElement found = Call("ClientMasterInfo", "tcClientCode", "K1N", "tcCallingfrom", "");
            Assert.Equal("KNNNN3333N", found.Unzip<DataTable>("ClientMasterInfoResult").Rows[0]["pan"]);
        }

        [Fact]
        public void DuplicatePanAndTerminal()
        {
            Site.Sql(Clients);
            // A lower-case PAN must match the upper-case stored value and return both clients that
            // share it.
            Assert.Equal(new[] { "K1A", "K1C" }, Column("getDuplicatePanCard", "clientcode", "PanCardNo", "kaaaa1111a"));
            // K1B is the client being checked. K1A already holds terminal K1T, so it is reported.
            Assert.Equal(new[] { "K1A" }, Column("getDuplicateTerminal", "clientcode", "ClientCode", "K1B", "TerminalCode", "K1T"));
        }
    }
}
