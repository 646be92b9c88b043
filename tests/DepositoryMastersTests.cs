using System.Data;
using System.IO;
using System.Linq;
using Model;
using Model.Paramaters;
using Xunit;

namespace Tests
{
    /// <summary>MasterService: brokers, DPs, debarred entities, client bank accounts, ISINs, slip books, voucher series, branch CTCL limits.</summary>
    public class DepositoryMastersTests
    {
        const string Svc = "Services/MasterService.svc";

        static DataTable Table(string operation, params object[] args)
        {
            return Site.Call(Svc, operation, Site.Login(), args).Unzip<DataTable>(operation + "Result");
        }

        static string Save(string operation, params object[] args)
        {
            return Site.Call(Svc, operation, Site.Login(), args).Value(operation + "Result");
        }

        static string Printed(string name)
        {
            return File.ReadAllText(Site.DownloadFile(name));
        }

        [Fact]
        public void BrokerIsAddedFoundAndPrinted()
        {
            Site.Sql("delete from dpmaster where kind = 'B'");
            Assert.Equal("Broker H7B1 added", Save("UpdateBrokerMaster", "vDpMaster", new DpMasterParam { DpCode = "H7B1", DpName = "Seven Broking" }, "useraction", "Add"));
            Assert.Equal("1", Site.Call(Svc, "GetBrokerMaster", Site.Login(), "vRecordnumber", 1, "AllRecords", false).Value("vCount"));
            Assert.Equal("Seven Broking", Table("getBrokerAccCriteria", "searchCriteria", "h7b").Rows[0]["dpname"]);
            Save("getBrokerDetails", "tcMainString", "H7B1", "tcOutputFileName", "h7brokers.csv", "tnNoOfCopies", 1);
            Assert.Contains("H7B1,Seven Broking", Printed("h7brokers.csv"));
        }

        [Fact]
        public void DpIsAddedFoundListedAndPrinted()
        {
            Site.Sql("delete from dpmaster where kind = 'D'; delete from firmrights where menuname = 'H7 DP'");
            Site.Sql("insert into firmrights (firmnumber, username, menuname, allowadd) values ('01', 'fenra', 'H7 DP', true)");
            var dp = new DpMasterParam { DpCode = "H7D1", DpName = "Seven DP", Depository = "CDSL", DpId = "12077" };
            Assert.Equal("DP H7D1 added", Save("UpdateDpMaster", "vDpMaster", dp, "useraction", "Add"));
            Assert.Equal("DP H7D1 already exists", Save("UpdateDpMaster", "vDpMaster", dp, "useraction", "Add"));
            var load = Site.Call(Svc, "GetDpMaster", Site.Login(), "vRecordnumber", 1, "AllRecords", true, "tcOptiontype", "H7 DP");
            Assert.Equal(new[] { "View", "Add" }, load.Element("RoleButton").Elements().Select(e => e.Value));
            Assert.Equal("12077", Table("getDpAccCriteria", "searchCriteria", "seven").Rows[0]["dpid"]);
            Assert.Equal("Seven DP", Table("GetDpLookup").Rows[0]["dpname"]);
            Assert.Equal("H7D1", Table("GetInternalCodes", "tcOptionName", "DP Master").Rows[0]["dpcode"]);
            Save("getDpDetails", "tcOutputFileName", "h7dp.csv", "tnNoOfCopies", 1);
            Assert.Contains("H7D1,Seven DP,CDSL,12077", Printed("h7dp.csv"));
        }

        [Fact]
        public void DebarredEntityIsAddedAndFound()
        {
            Site.Sql("delete from debarredentity");
            var entity = new DebarredEntityParam { Pan = "HSEVN7777H", EntityName = "Seven Debarred", OrderDate = new System.DateTime(2026, 3, 1) };
            Assert.Equal("Debarred entity HSEVN7777H added", Save("UpdateDebarredEntity", "vDebarredEntity", entity, "useraction", "Add"));
            Assert.Equal("HSEVN7777H", Table("getDebarredAccCriteria", "searchCriteria", "seven deb").Rows[0]["pan"]);
            Assert.Equal("1", Site.Call(Svc, "GetDebarredEntity", Site.Login(), "AllRecords", true).Value("vCount"));
        }

        [Fact]
        public void ClientBankAccountsAreSavedTogether()
        {
            Site.Sql("delete from clientbankaccount where clientcode = 'H7C1'; delete from clientmaster where clientcode = 'H7C1'; delete from bankmaster where bankcode = 'H7K'");
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'H7C1', 'Seven'); insert into bankmaster values ('01', 'H7K', 'Seven Bank')");
            string saved = Save("UpdateClientBankDetails", "o", new ClientBankDetails { ClientCode = "H7C1", DefaultAccountNo = "72" }, "strGridRows", "H7K|71|SEVN0000071|SB~H7K|72||CA");
            Assert.Equal("2 bank account(s) saved for client H7C1", saved);
            DataTable accounts = Table("getClientBankDetails", "strClientCode", "H7C1");
            Assert.Equal(new object[] { "Seven Bank", "71", "SEVN0000071", false, "Seven Bank", "72", "", true },
                accounts.Rows.Cast<DataRow>().SelectMany(r => new[] { r["bankname"], r["accountno"], r["ifsccode"], r["isdefault"] }));
            var clients = Site.Call(Svc, "getClients", Site.Login(), "RecordNumber", 1, "strClientCode", "H7C");
            Assert.Equal(2L, clients.Unzip<DataTable>("getClientsResult").Rows[0]["accounts"]);
            Assert.Contains("Seven Bank", Table("getBankMaster").Rows.Cast<DataRow>().Select(r => r["bankname"]));
        }

        [Fact]
        public void IsinIsAddedFoundAndPrinted()
        {
            Site.Sql("delete from isinmaster where isin like 'INH7%'");
            Assert.Equal("ISIN INH700000017 added", Save("GetExProcISINMast", "vGetProcISINMasterParam", new ISINMasterParam { Isin = "INH700000017", CompanyName = "Heptad Ltd", FaceValue = 10 }, "UserAction", "Add"));
            Assert.Equal("Heptad Ltd", Table("GetISINMasterDetails", "tcMainstring", "INH7").Rows[0]["companyname"]);
            Assert.Equal("INH700000017", Table("Getcompanylisttbl", "tnAngleselection", 1, "tcMainstring", "hepta").Rows[0]["isin"]);
            var dos = Site.Call(Svc, "GetDosISINMaster", Site.Login(), "tcfilename", "h7isin.csv", "UDSstr", "INH700000017", "tnFileType", 1, "redUds", 1);
            Assert.Equal("CSV", dos.Value("p_OutputType"));
            Assert.Contains("INH700000017,Heptad Ltd,,10", Printed("h7isin.csv"));
        }

        [Fact]
        public void SlipBookIsAddedListedAndPrinted()
        {
            Site.Sql("delete from slipbookmaster");
            var book = new slipbookdetailsParam { Depository = "NSDL", BookType = "DIS", BookNo = "H7SB1", SlipFrom = 701, SlipTo = 725, ClientCode = "H7C2" };
            Assert.Equal("Slip book NSDL H7SB1 added", Save("GetExProcSlipBookMast", "vGetProcSlipBookExeParm", book, "UserAction", "Add"));
            Assert.Equal(725, Table("getSlipBookMaster").Rows[0]["slipto"]);
            Site.Call(Svc, "GetDosSlipMaster", Site.Login(), "ccboDepository", "NSDL", "tcfilename", "h7slips.csv", "nchkentSliptype", 1);
            Assert.Contains("NSDL,DIS,H7SB1,701,725,H7C2", Printed("h7slips.csv"));
        }

        [Fact]
        public void VoucherSeriesIsAddedAndListed()
        {
            Site.Sql("delete from voucherseries; delete from clientbankaccount where clientcode = 'H7C3'; delete from clientmaster where clientcode = 'H7C3'");
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'H7C3', 'Seven Three'); insert into clientbankaccount values ('01', 'H7C3', 'H7V', '73')");
            var series = new GetVoucharSeriesParam { BankCode = "H7V", VoucherType = "RCPT", Prefix = "R7", StartNo = 7001 };
            Assert.Equal("Voucher series H7V RCPT added", Save("GetExProcVovSeriesMast", "vGetProcVovSeriesMastExeParm", series, "UserAction", "Add"));
            Assert.Equal("R7", Table("getVovSeriesMaster").Rows[0]["prefix"]);
            Assert.Equal("Seven Three", Table("getClientlisttable", "lcBankcode", "H7V").Rows[0]["clientname"]);
        }

        [Fact]
        public void BranchCtclLimitIsListed()
        {
            Site.Sql("delete from branchctcllimit; delete from branchmaster where branchcode = 'H7BR'");
            Site.Sql("insert into branchmaster values ('01', 'H7BR', 'Seventh'); insert into branchctcllimit (firmnumber, branchcode, exchangecode, buylimit) values ('01', 'H7BR', 'NSE', 700000)");
            DataRow limit = Table("getBranchCTCLimit").Rows[0];
            Assert.Equal(new object[] { "Seventh", 700000m }, new[] { limit["branchname"], limit["buylimit"] });
        }
    }
}
