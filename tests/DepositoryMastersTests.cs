/*
 * Tests the master-service operations for brokers, DPs, debarred entities, client bank accounts,
 * ISINs, slip books, voucher series and branch CTCL limits. The calls go to a different endpoint
 * from the day-to-day tests, but with the same login-per-call pattern. Save reads the "<op>Result"
 * text, and Table unzips that element into a DataTable. Printed treats the value of the result's
 * first child element as a file name, then downloads and reads that file. Each test first clears
 * the table it checks, so counts like "1" and Rows[0] refer to its own insert.
 */
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Model.Paramaters;
using Xunit;

namespace Tests
{
    public class DepositoryMastersTests
    {
        static System.Xml.Linq.XElement Call(string operation, params object[] args)
        {
            return Site.Call("Services/MasterService.svc", operation, Site.Login(), args);
        }

        static DataTable Table(string operation, params object[] args)
        {
            return Call(operation, args).Unzip<DataTable>(operation + "Result");
        }

        static string Save(string operation, params object[] args)
        {
            return Call(operation, args).Value(operation + "Result");
        }

        static string Printed(string operation, params object[] args)
        {
            // The first child element of the result holds the name of the printed file.
            return File.ReadAllText(Site.DownloadFile(Call(operation, args).Element(operation + "Result").Elements().First().Value));
        }

        [Fact]
        public void Broker()
        {
            // Brokers live in dpmaster under kind 'B', and DPs under kind 'D'.
            Site.Sql("delete from dpmaster where kind = 'B'");
            Assert.Equal("Broker H7B added", Save("UpdateBrokerMaster", "vDpMaster", new DpMasterParam { DpCode = "H7B", DpName = "B7" }, "useraction", "A"));
            // The count comes back as text in a separate vCount element.
            Assert.Equal("1", Call("GetBrokerMaster").Value("vCount"));
            // The lowercase search "h7b" still finds H7B.
            Assert.Equal("B7", Table("getBrokerAccCriteria", "searchCriteria", "h7b").Rows[0]["dpname"]);
            // The printed file is comma separated, in the form code,name.
            Assert.Contains("H7B,B7", Printed("getBrokerDetails", "tcMainString", "H7B"));
        }

        [Fact]
        public void Dp()
        {
            Site.Sql("delete from dpmaster where kind = 'D'");
            var dp = new DpMasterParam { DpCode = "H7D", DpName = "D7", Depository = "CDSL", DpId = "1207" };
            Assert.Equal("DP H7D added", Save("UpdateDpMaster", "vDpMaster", dp, "useraction", "A"));
            // A second add with the same code is refused, and the count below stays 1.
            Assert.Equal("DP H7D already exists", Save("UpdateDpMaster", "vDpMaster", dp, "useraction", "A"));
            Assert.Equal("1", Call("GetDpMaster").Value("vCount"));
            Assert.Equal("1207", Table("getDpAccCriteria", "searchCriteria", "d7").Rows[0]["dpid"]);
            Assert.Equal("D7", Table("GetDpLookup").Rows[0]["dpname"]);
            // Option name "DP" lists the DP internal codes.
            Assert.Equal("H7D", Table("GetInternalCodes", "tcOptionName", "DP").Rows[0]["dpcode"]);
            Assert.Contains("H7D,D7,CDSL,1207", Printed("getDpDetails"));
        }

        [Fact]
        public void DebarredEntity()
        {
            Site.Sql("delete from debarredentity");
            Assert.Equal("Debarred entity H7 added", Save("UpdateDebarredEntity", "vDebarredEntity", new DebarredEntityParam { Pan = "H7", EntityName = "E7" }, "useraction", "A"));
            Assert.Equal("H7", Table("getDebarredAccCriteria", "searchCriteria", "e7").Rows[0]["pan"]);
            Assert.Equal("1", Call("GetDebarredEntity").Value("vCount"));
        }

        [Fact]
        public void ClientBankAccounts()
        {
            // The inserts are positional, and "on conflict do nothing" keeps reruns from failing
            // on the client and bank rows.
            Site.Sql("delete from clientbankaccount where clientcode = 'H7C'; insert into clientmaster values ('01', 'H7C', 'C7') on conflict do nothing; insert into bankmaster values ('01', 'H7K', 'K7') on conflict do nothing");
            // Grid rows are separated by "~", each in the form bank|account. DefaultAccountNo 72
            // makes the second row the default.
            Assert.Equal("2 bank account(s) saved for client H7C", Save("UpdateClientBankDetails", "o", new ClientBankDetails { ClientCode = "H7C", DefaultAccountNo = "72" }, "strGridRows", "H7K|71~H7K|72"));
            // Columns 1, 2 and 5 are read by position as bank name, account number and default
            // flag, so only 72 shows True.
            Assert.Equal("K7 71 False,K7 72 True", string.Join(",", Table("getClientBankDetails", "strClientCode", "H7C").Rows.Cast<DataRow>().Select(r => string.Join(" ", r[1], r[2], r[5]))));
            // The account count comes back as a long, so 2L is compared.
            Assert.Equal(2L, Table("getClients", "RecordNumber", 1, "strClientCode", "H7C").Rows[0]["accounts"]);
            Assert.Contains("K7", Table("getBankMaster").Rows.Cast<DataRow>().Select(r => r["bankname"]));
        }

        [Fact]
        public void Isin()
        {
            Site.Sql("delete from isinmaster");
            Assert.Equal("ISIN H7I added", Save("GetExProcISINMast", "vGetProcISINMasterParam", new ISINMasterParam { Isin = "H7I", CompanyName = "Co7" }, "UserAction", "A"));
            Assert.Equal("Co7", Table("GetISINMasterDetails", "tcMainstring", "h7i").Rows[0]["companyname"]);
            // Angle selection 1 searches by company name, matching "co7" against Co7.
            Assert.Equal("H7I", Table("Getcompanylisttbl", "tnAngleselection", 1, "tcMainstring", "co7").Rows[0]["isin"]);
            Assert.Contains("H7I,Co7", Printed("GetDosISINMaster", "UDSstr", "H7I", "redUds", 1));
        }

        [Fact]
        public void SlipBook()
        {
            Site.Sql("delete from slipbookmaster");
            // The slip numbers run from 1 to 25, and the message names the depository and book
            // number.
            Assert.Equal("Slip book NSDL H7S added", Save("GetExProcSlipBookMast", "vGetProcSlipBookExeParm", new slipbookdetailsParam { Depository = "NSDL", BookType = "DIS", BookNo = "H7S", SlipFrom = 1, SlipTo = 25 }, "UserAction", "A"));
            Assert.Equal(25, Table("getSlipBookMaster").Rows[0]["slipto"]);
            Assert.Contains("NSDL,DIS,H7S,1,25", Printed("GetDosSlipMaster", "ccboDepository", "NSDL", "nchkentSliptype", 1));
        }

        [Fact]
        public void VoucherSeries()
        {
            // The client bank-account row ties client H7V to bank code H7V, which the voucher
            // series and the client lookup below both use.
            Site.Sql("delete from voucherseries; insert into clientmaster values ('01', 'H7V', 'V7') on conflict do nothing; insert into clientbankaccount values ('01', 'H7V', 'H7V', '73') on conflict do nothing");
            Assert.Equal("Voucher series H7V R added", Save("GetExProcVovSeriesMast", "vGetProcVovSeriesMastExeParm", new GetVoucharSeriesParam { BankCode = "H7V", VoucherType = "R", Prefix = "R7", StartNo = 7 }, "UserAction", "A"));
            Assert.Equal("R7", Table("getVovSeriesMaster").Rows[0]["prefix"]);
            // Clients are found through the bank code of their bank account.
            Assert.Equal("V7", Table("getClientlisttable", "lcBankcode", "H7V").Rows[0]["clientname"]);
        }

        [Fact]
        public void BranchCtclLimit()
        {
            // The limit table is emptied first, so Rows[0] below is the single row inserted here.
            Site.Sql("delete from branchctcllimit; insert into branchmaster values ('01', 'H7', 'Br7') on conflict do nothing; insert into branchctcllimit values ('01', 'H7', 'NSE')");
            Assert.Equal("Br7", Table("getBranchCTCLimit").Rows[0]["branchname"]);
        }
    }
}
