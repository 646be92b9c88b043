/*
 * Tests bank-related master records through MasterService. Each test clears its H6-prefixed rows,
 * saves a record with a Set operation, then reads it back through a get, search or printed-file
 * operation. Set returns the scalar result and Get returns the rows of the unzipped result table.
 * Printed returns the text of the file whose path the operation gives back. Count gives the
 * firm-01 row count that list operations are compared against.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class BankMasterTests
    {
        /// <summary>
        /// Every call logs in afresh and sends alternating parameter names and values.
        /// </summary>
        static XElement Call(string op, params object[] args) => Site.Call("Services/MasterService.svc", op, Site.Login(), args);

        static string Set(string op, params object[] args) => Call(op, args).Value(op + "Result");

        static DataRow[] Get(string op, params object[] args) => Call(op, args).Unzip<DataTable>(op + "Result").Rows.Cast<DataRow>().ToArray();

        /// <summary>
        /// The operation returns a server file path; DownloadFile maps it to a local path, and the
        /// file is read whole.
        /// </summary>
        static string Printed(string op, params object[] args) => File.ReadAllText(Site.DownloadFile(Call(op, args).Value(op + "Result")));

        static string Count(string table) => Site.Sql("select count(*) from " + table + " where firmnumber = '01'").Rows[0][0].ToString();

        [Fact]
        public void BankIsCountedAndFound()
        {
            Site.Sql("delete from bankmaster where bankcode = 'H6B'");
            Assert.Equal("Bank H6B added", Set("SetBankMaster", "Oowncode", "H6B", "RTGSBankName", "Six", "UserAction", "Add"));
            // The count output must equal the firm-01 row count, so AllRecords must cover every
            // such bank.
            Assert.Equal(Count("bankmaster"), Call("GetBankMasterLoad", "AllRecords", true).Value("count"));
            // The lowercase "six" must find bank Six, so the search ignores case.
            Assert.Equal("Six", Get("getBankSearch", "lcSearchFilter", "six").Single()["bankname"]);
        }

        [Fact]
        public void RtgsBankIsFoundAndPrinted()
        {
            Site.Sql("delete from rtgsbankmaster where ifsccode = 'HSIX0000006'");
            // UserAction is A here, where other calls send Add; the tests use both forms.
            Set("SetRTGSBankMaster", "RTGSBankName", "Six", "IFSCCode", "HSIX0000006", "Branch", "Camp", "UserAction", "A");
            Assert.Equal("Camp", Get("getRTGSBankSearch", "lcSearchFilter", "HSIX").Single()["branch"]);
            // The printed line must read IFSC code, bank name, branch in that order.
            Assert.Contains("HSIX0000006,Six,Camp", Printed("getRTGSBankDosFile", "tcOutputFileName", "rtgs6.csv"));
        }

        [Fact]
        public void PaymentBankIsListed()
        {
            // on conflict do nothing stops the seed from failing when bank H6P already exists from
            // an earlier run.
            Site.Sql("delete from paymentdetermination where branchcode = 'H6BR'; insert into bankmaster values ('01', 'H6P', 'Pay Bank') on conflict do nothing");
            Set("SetPaymentDetermination", "BranchHOCode", "H6BR", "BankCode", "H6P", "UserAction", "Add");
            // The listing must return the name of bank H6P for branch H6BR.
            Assert.Equal("Pay Bank", Get("GetPaymentDetermination", "AllRecords", true).Single(r => (string)r["branchcode"] == "H6BR")["bankname"]);
        }

        [Fact]
        public void InvestorGroupIsPrinted()
        {
            Site.Sql("delete from investorgroup where groupid = 'H6G'");
            Set("SetInvestorGroup", "InvestorGroupID", "H6G", "InvestorGroupName", "Six", "City", "X", "UserAction", "Add");
            Assert.Equal(Count("investorgroup"), Call("GetInvestorGroup", "AllRecords", true).Value("count"));
            // The empty field between Six and X is a column this save does not set.
            Assert.Contains("H6G,Six,,X", Printed("getInvestorDosFile", "tcOutputFileName", "inv6.csv"));
        }

        [Fact]
        public void ExchangeSetupComesBackAsSet()
        {
            Site.Sql("delete from exchangesetup where cexchangecode = 'H6X'");
            object[] setup = { "CExchangeCode", "H6X", "COperation", "CM", "NServiceTax", 18.5 };
            // The first call creates the setup. The second, with identical values, must report a
            // change, so saving twice is accepted.
            Set("SetExcWiseSetupParam", setup);
            Assert.Equal("Setup of H6X (CM) changed", Set("SetExcWiseSetupParam", setup));
            DataRow got = Get("GetExcWiseSetupParam", "ExchangeCode", "H6X", "Operation", "CM").Single();
            // Both the column position and the value are checked, so index 9 must hold
            // NServiceTax.
            Assert.Equal("NServiceTax", got.Table.Columns[9].ColumnName);
            // The value is sent as a double, 18.5, and must come back as the decimal 18.5.
            Assert.Equal(18.5m, got["NServiceTax"]);
        }

        [Fact]
        public void DistinctValuationRowsChangeAndGo()
        {
            Site.Sql("delete from distinctvaluation where scripcode = 'H6S'; insert into distinctvaluation (firmnumber, scripcode) values ('01', 'H6S'), ('01', 'H6S')");
            // The two seeded rows are identical apart from rowid, so each update targets a row by
            // that id.
            string[] ids = Get("GetDistinctValuation").Where(r => (string)r["scripcode"] == "H6S").Select(r => r["rowid"].ToString()).ToArray();
            // "12.5|15" updates the first row; the value D deletes the second.
            Set("UpDelDistinctValuation", "UpdatingString", "12.5|15", "ROWID", ids[0]);
            Set("UpDelDistinctValuation", "UpdatingString", "D", "ROWID", ids[1]);
            // Only the updated row remains, with haircut 15.0000, the second of the two piped
            // values.
            Assert.Equal("15.0000", Site.Sql("select string_agg(haircut::text, '') from distinctvaluation where scripcode = 'H6S'").Rows[0][0]);
        }

        [Fact]
        public void ExceptionalDealerBranchIsListed()
        {
            Site.Sql("delete from exceptionaldealerbranch where frombranch = 'H6B1'; insert into branchmaster values ('01', 'H6B1'), ('01', 'H6B2') on conflict do nothing");
            // Both seeded branches must appear among the branch codes.
            Assert.Equal(2, Get("getBranchCodes").Count(r => ((string)r["branchcode"]).StartsWith("H6B")));
            Set("SetExceptionalDealerBranch", "FromBranch", "H6B1", "ToBranch", "H6B2", "ValidityDate", new DateTime(2026, 12, 31), "UserAction", "Add");
            // The validity date must come back as the same DateTime that was saved.
            Assert.Equal(new DateTime(2026, 12, 31), Get("GetExceptionalDealerBranch", "AllRecords", true).Single(r => (string)r["frombranch"] == "H6B1")["validitydate"]);
        }

        [Fact]
        public void CorporateCtclDealerIsListed()
        {
            Site.Sql("delete from corporatectcldealer where groupcode = 'H6C'");
            Set("SetCorporateCTCLDealer", "CTCLGroupCode", "H6C", "CTCLDealerCode", "H6D1", "UserAction", "Add");
            Assert.Equal("H6D1", Get("GetCorporateCTCLDealer", "AllRecords", true).Single(r => (string)r["groupcode"] == "H6C")["dealercode"]);
        }

        [Fact]
        public void TemplateStringIsFound()
        {
            Site.Sql("delete from ftprefrisktemplate where templatecode = 'H6T'");
            Set("SetFTPrefrenceRiskTempMaster", "vFTParam", new ModFTPrefRiskTemplate { TemplateCode = "H6T", ConcateString = "H6|VAR|50" }, "UserAction", "Add");
            // Searching by the concatenated string must find exactly one template, H6T.
            Assert.Equal("H6T", Call("CheckConcateString", "ConcateString", "H6|VAR|50").Unzip<List<ModFTPrefRiskTemplate>>("CheckConcateStringResult").Single().TemplateCode);
        }

        [Fact]
        public void ClientsOpenedInRangeAreListed()
        {
            // H6C_ matches four-character codes starting with H6C, so only H6C1 to H6C3 style
            // codes are cleared.
            Site.Sql("delete from clientmaster where clientcode like 'H6C_'; insert into clientmaster (firmnumber, clientcode, clientname, createddate) values " +
                "('01', 'H6C1', 'A', '2026-04-02'), ('01', 'H6C2', 'B', '2026-04-30'), ('01', 'H6C3', 'C', '2026-05-01')");
            var listed = Get("GetClientListTableAccount", "StartDate", new DateTime(2026, 4, 1), "EndDate", new DateTime(2026, 4, 30));
            // The range is inclusive at both ends: the client created on the end date is listed,
            // and the one created the day after is not.
            Assert.Equal(new[] { "H6C1", "H6C2" }, listed.Select(r => (string)r["clientcode"]).Where(c => c.StartsWith("H6C")));
        }
    }
}
