/*
 * Integration tests for client sub-masters such as DP ids, addresses, UCC codes, nominees,
 * brokerage, commodity limits, STP settings, payment gateway and scanned documents. Most tests
 * clear their table for K6 clients through Client, save a record with an update operation, then
 * read it back through list, search or lookup operations. Several also check that saving for the
 * unknown client K6Z returns "Client K6Z not found". The expression-bodied helpers chain together:
 * Add calls Save with UserAction A, and List calls Rows with AllRecords for K6A.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class ClientSubMastersTests
    {
        static XElement Call(string op, params object[] args) => Site.Call("Services/MasterService.svc", op, Site.Login(), args);

        /// <summary>
        /// Turns the &lt;op&gt;Result table into an array of rows for indexing and LINQ.
        /// </summary>
        static DataRow[] Rows(string op, params object[] args) => Call(op, args).Unzip<DataTable>(op + "Result").Rows.Cast<DataRow>().ToArray();

        static string Save(string op, params object[] args) => Call(op, args).Value(op + "Result");

        /// <summary>
        /// Single fails the test unless the listing for K6A has exactly one row, so an edit must
        /// replace the row rather than add one.
        /// </summary>
        static DataRow List(string op) => Rows(op, "AllRecords", true, "cclientcode", "K6A").Single();

        static string Add(string op, string name, object value) => Save(op, name, value, "UserAction", "A");

        /// <summary>
        /// Deletes the table's K6 rows, then inserts clients K6A and K6C in column order if they
        /// are absent: K6A under K6B and K6C under K6X, both with K6F. The table name is spliced in
        /// as text, which UccAndNominee uses to slip in a second delete.
        /// </summary>
        static void Client(string table) => Site.Sql("delete from " + table + " where clientcode like 'K6%'; insert into clientmaster " +
            "values ('01', 'K6A', 'A K6', 'K6B', 'K6F'), ('01', 'K6C', 'C K6', 'K6X', 'K6F') on conflict do nothing");

        [Fact]
        public void DpIds()
        {
            Client("clientdpaccount");
            Site.Sql("delete from dpmaster where dpcode = 'K6D'; insert into dpmaster values ('01', 'D', 'K6D', 'D K6', 'CDSL', 'K6DP')");
            // This add's reply isn't checked; the lookups below show whether the row was stored.
            Add("GetdpidDetails", "vAddressParam", new ClientmasterSplitdpid { ClientCode = "K6A", DpId = "K6DP", BeneficiaryId = "61" });
            Assert.Equal("Client K6Z not found", Add("GetdpidDetails", "vAddressParam", new ClientmasterSplitdpid { ClientCode = "K6Z" }));
            Assert.Equal("D K6", List("GetClientMastDPID")["dpname"]);
            // Builds one string from three lookups: the depository from the DP master, the DP id
            // found by a lower-case name search, and the beneficiary id saved above.
            Assert.Equal("CDSL K6DP 61", Rows("GetSplitDPMaster", "dpid", "K6DP")[0]["depository"] + " " + Rows("getdpSearchMaster", "tnAngleselection", 1, "lcFilter", "d k6")[0]["dpid"]
                + " " + Rows("DematDetailsCheck", "lcClientcode", "K6A")[0]["beneficiaryid"]);
        }

        [Fact]
        public void Address()
        {
            Client("clientaddress");
            var address = new CliAddModificationParam { ClientCode = "K6A", AddressType = "C", City = "Pune", State = "MH" };
            Add("GetAddressDetails", "vAddressParam", address);
            address.City = "Agra";
            // The same object is saved again with UserAction E. List then requires a single row
            // holding the new city.
            Save("GetAddressDetails", "vAddressParam", address, "UserAction", "E");
            Assert.Equal("Agra", List("GetClientAddress")["city"]);
            // The state/city lookup must now pair MH with Agra in its first two columns.
            Assert.Contains("MH Agra", Rows("getstatecitylookup").Select(r => r[0] + " " + r[1]));
            // Single requires exactly one match, and that match must be K6A.
            Assert.Equal("K6A", Rows("getSearchMaster", "tnAngleselection", 1, "lcFilter", "K6", "tnOptionNo", 1).Single()[0]);
        }

        [Fact]
        public void UccAndNominee()
        {
            // The argument expands to "delete from clientucc where clientcode = 'K6A'; delete from
            // clientnominee where clientcode like 'K6%'; ", followed by the client inserts.
            Client("clientucc where clientcode = 'K6A'; delete from clientnominee");
            Add("GetUccUpdate", "vUccParam", new CliUccDetailsParam { ClientCode = "K6A", ExchangeCode = "NSE", UccCode = "U6" });
            Add("GetNomineeUpdate", "vNomineeParam", new CliNomineeDetailsParam { ClientCode = "K6A", NomineeNo = 1, NomineeName = "Nina" });
            // The UCC code and the nominee name must come back in the same name column, in that
            // order.
            Assert.Equal("U6 Nina", string.Join(" ", Rows("GetUccDetails", "AllRecords", true, "cclientcode", "K6A").Select(r => r["name"])));
        }

        [Fact]
        public void GlobalOption()
        {
            Client("clientglobaloption");
            Add("GetGlobalOptUpdate", "vGlobalParam", new CliGlobalOptionParam { ClientCode = "K6A", OptionName = "K6O", OptionValue = "Y" });
            Assert.Equal("Client K6Z not found", Add("GetGlobalOptUpdate", "vGlobalParam", new CliGlobalOptionParam { ClientCode = "K6Z" }));
            Assert.Equal("Y", Rows("getClientGlobalOption", "OptionName", "K6O")[0]["optionvalue"]);
        }

        [Fact]
        public void Brokerage()
        {
            Client("clientbrokerage");
            Site.Sql("delete from chargemaster where chargecode = 'K6Q'; delete from brokeragerate where code = 'K6R'; insert into chargemaster values ('K6Q', 'Q6', 'B'); "
                + "insert into brokeragerate values ('01', 'N', 'K6R', 'NSE')");
            // Gives both clients brokerage code K6R on NSE, so the filtered lookup below has two
            // candidates.
            foreach (string code in new[] { "K6A", "K6C" })
                Add("GetBrokUpdate", "vUccParam", new CliMasterParam { ClientCode = code, TableName = "Brok", ExchangeCode = "NSE", BrokCode = "K6R" });
            // Filtering by branch K6B and family K6F must leave only K6A, because K6C was inserted
            // under K6X.
            Assert.Equal("K6A", Rows("GetClientMastBrok", "AllRecords", true, "TableName", "Brok", "brcode", "K6B", "familycode", "K6F").Single()[0]);
            Assert.Contains(Rows("GetBrokMaster", "Tablename", "N"), r => (string)r["code"] == "K6R");
            Assert.Contains(Rows("GetChargeCodeMaster", "Tablename", "B"), r => (string)r["chargename"] == "Q6");
            Assert.Equal("Client K6Z not found", Add("GetBrokUpdate", "vUccParam", new CliMasterParam { ClientCode = "K6Z" }));
        }

        [Fact]
        public void CommodityItem()
        {
            Client("clientcommitem");
            Add("GetClientCommItemUpdate", "vParam", new modclientcommitemModificationgrd { ClientCode = "K6A", ExchangeCode = "MCX", ItemCode = "GOLD", MaxQuantity = 5 });
            // The max quantity comes back as decimal 5.
            Assert.Equal(5m, List("GetClientCommID")["maxquantity"]);
            Assert.Equal("Client K6Z not found", Add("GetClientCommItemUpdate", "vParam", new modclientcommitemModificationgrd { ClientCode = "K6Z", ExchangeCode = "MCX", ItemCode = "GOLD" }));
        }

        [Fact]
        public void ContractStp()
        {
            Client("clientcontractstp");
            // This record is saved without a UserAction, unlike the other sub-masters.
            Save("GetContractSTPDetails", "vAddressParam", new ClientContractSTPParam { ClientCode = "K6A", StpProvider = "NSDL" });
            Assert.Equal("NSDL", List("GetContractSTPSetting")["stpprovider"]);
        }

        [Fact]
        public void PaymentGateway()
        {
            // The save is not tied to any client. The gateway details deserialize to a list that
            // must hold exactly one entry.
            Save("saveAtomPaymentGateway", "param", new ModAtomPaymentGateway { MerchantId = "K6M" });
            Assert.Equal("K6M", Call("GetAtomPaymentGatewayDetails").Unzip<List<ModAtomPaymentGateway>>("GetAtomPaymentGatewayDetailsResult").Single().MerchantId);
        }

        [Fact]
        public void ScannedDocument()
        {
            Client("clientscandocument");
            Add("UdateScanUpload", "objGetClientListCrietria", new getClientListCrietria { ClientCode = "K6A", DocumentID = "PAN", Image = new byte[] { 6, 0, 255 } });
            // The image bytes must round-trip unchanged, including the 0 and 255 values.
            Assert.Equal(new byte[] { 6, 0, 255 }, Call("GetScanUploadImage", "Clientcode", "K6A", "DocumentID", "PAN").Unzip<List<getClientListCrietria>>("GetScanUploadImageResult")[0].Image);
            // The search uses only the branch code, and K6B is K6A's branch.
            Assert.Equal("PAN", Rows("GetScanImageDetails", "objGetClientListCrietria", new getClientListCrietria { BranchCode = "K6B" })[0]["documentid"]);
            // The document count comes back as a long, 1, for the single upload.
            Assert.Equal(1L, Rows("getScanUploadMasterDetails", "tnAngleSelection", 1, "tcMainString", "a k6")[0]["documents"]);
        }
    }
}
