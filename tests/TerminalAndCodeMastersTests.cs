/*
 * Exercises the master-data operations of the master service end to end. Each test first deletes
 * or inserts its own fixture rows with direct SQL so it can be rerun, then saves records through
 * the ExProc operations and reads them back through the matching get operations. Call sends an
 * operation with the current login, Said reads the operation's string result, and Col flattens one
 * result column into a space-joined string for Equal or Contains checks. The tests share no
 * in-memory state and depend only on the rows their own setup and saves leave in the database.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class TerminalAndCodeMastersTests
    {
        /// <summary>
        /// Every request goes to the same master service endpoint, with Site.Login() evaluated on
        /// each call. The trailing arguments are the operation's parameters, written as name, value
        /// pairs in the calls below.
        /// </summary>
        static System.Xml.Linq.XElement Call(string operation, params object[] args)
        {
            return Site.Call("Services/MasterService.svc", operation, Site.Login(), args);
        }

        /// <summary>
        /// The save operations below return their confirmation text in the element named after the
        /// operation plus Result.
        /// </summary>
        static string Said(string operation, params object[] args)
        {
            return Call(operation, args).Value(operation + "Result");
        }

        /// <summary>A column of the rows a call gives, joined by spaces ("" when none).</summary>
        static string Col(string operation, string column, params object[] args)
        {
            DataTable rows = Call(operation, args).Unzip<DataTable>(operation + "Result");
            // With two rows holding U1 and U2 the result is "U1 U2". This is why single-row checks
            // use Equal while the others use Contains. A table with zero rows also joins to "".
            return rows == null ? "" : string.Join(" ", rows.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column])));
        }

        [Fact]
        public void BranchCtclLimit()
        {
            // Clearing branch G1B first keeps the add from meeting a row left by an earlier run.
            Site.Sql("delete from branchctcllimit where branchcode = 'G1B'");
            var limit = new BranchCTCLimitParam { BranchCode = "G1B", ExchangeCode = "NSE", Segment = "FO", BuyLimit = 500, NetLimit = 200 };
            // Each parameter name is paired with its typed object, and UserAction A selects the
            // add path. The exact confirmation text is asserted.
            Assert.Equal("CTCL limit of branch G1B added", Said("ExProcBranchCTCLimit", "vGetProcBranchCTCLimit", limit, "UserAction", "A"));
            // This reads the whole limits table and filters it client-side to the G1B row. The buy
            // limit comes back as a decimal, so the expected value is written 500m for Equal to
            // match both type and value.
            Assert.Equal(500m, Call("getBranchCTCLimit").Unzip<DataTable>("getBranchCTCLimitResult").Select("branchcode = 'G1B'")[0]["buylimit"]);
            // The same object sent with UserAction D removes the row. Its message is not checked,
            // only the absence afterwards.
            Said("ExProcBranchCTCLimit", "vGetProcBranchCTCLimit", limit, "UserAction", "D");
            // Col joins every branch code, so DoesNotContain fails if any returned code still
            // includes G1B.
            Assert.DoesNotContain("G1B", Col("getBranchCTCLimit", "branchcode"));
        }

        [Fact]
        public void Terminals()
        {
            // Deletes by the G1 prefix across the three terminal tables this test writes to, so
            // each run starts with no G1 terminals.
            Site.Sql("delete from neatterminal where terminalid like 'G1%'; delete from sqoffctclterminal where terminalid like 'G1%'; delete from nbfcctclterminal where terminalid like 'G1%'");
            Said("ExProcNeatMast", "vGetProcNeatParam", new NEATerminalParam { ExchangeCode = "NSE", TerminalId = "G1N", UserId = "U1" }, "UserAction", "A");
            Assert.Contains("U1", Col("getNEATeminalreg", "userid"));
            // Here UserAction travels inside the parameter object. The extra pair, OptionTyp SBU,
            // is the value the next lookup filters on.
            Said("ExProcSqOffTermMast", "vGetProcSqOffTermParam", new SqOffCtclTerminalParam { ExchangeCode = "NSE", TerminalId = "G1S", UserAction = "A" }, "OptionTyp", "SBU");
            // Equal holds only if G1S is the single SBU terminal in the table.
            Assert.Equal("G1S", Col("getSqOffCtclTerminalDetails", "terminalid", "Optiontyp", "SBU"));
            // An option type that no row has yields null or an empty table, and Col turns both
            // into "".
            Assert.Equal("", Col("getSqOffCtclTerminalDetails", "terminalid", "Optiontyp", "G1X"));
            // BSE terminal G1C linked to client G1CL is the row the export below must print.
            Said("ExProcCTCLterminal", "vGetProcCTCLtermParam", new CTCLterminalParam { ExchangeCode = "BSE", TerminalId = "G1C", ClientCode = "G1CL" }, "UserAction", "A");
            Assert.Contains("G1CL", Col("getCTCLterminalDetails", "clientcode"));
            var print = Call("GetDosCTCLTerminal", "tcfilename", "g1ctcl.csv");
            Assert.Equal("CSV", print.Value("p_OutputType"));
            // The exported file is fetched by name. It must hold exchange, terminal, an empty
            // field, then client code, comma-separated in that order.
            Assert.Contains("BSE,G1C,,G1CL", File.ReadAllText(Site.DownloadFile("g1ctcl.csv")));
        }

        [Fact]
        public void ClientMasters()
        {
            // Removes this test's slip book, trading member and custodian rows and makes sure
            // client G1CL exists. The on conflict do nothing clause keeps the insert from failing
            // when the client is already present.
            Site.Sql(@"delete from nbfcpoaslipbook where clientcode = 'G1CL'; delete from tradingmember where membercode = 'G1M'; delete from custodianmaster where custodiancode = 'G1U';
 insert into clientmaster values ('01', 'G1CL', 'Gamma One') on conflict do nothing");
            // Slip book B1 covers slips 1 to 50. The read-back checks the client name, which is
            // stored only in the client master row inserted above.
            Said("ExProcNbfcpoaSlipMast", "vGetProcsNbfcpoaParam", new getNBFCpoaslipParam { ClientCode = "G1CL", BookNo = "B1", FromSlip = 1, ToSlip = 50 }, "UserAction", "A");
            Assert.Contains("Gamma One", Col("getNBFCPoaClientSlipBookMaster", "clientname"));
            // The search string is lower case while the stored name is "Gamma One", so this checks
            // a case-insensitive match returning only G1CL.
            Assert.Equal("G1CL", Col("getClientMaster", "clientcode", "tcMainstring", "gamma one"));
            Said("ExProcTradingmemberMast", "vGetProcsTradingMemParam", new TradingMemberParam { MemberCode = "G1M", MemberName = "M1", ClientCode = "G1CL" }, "UserAction", "A");
            Assert.Contains("M1", Col("getTradingmemberdetails", "membername"));
            // Same case-insensitive check by code: lower-case g1cl against stored G1CL.
            Assert.Equal("G1CL", Col("getTraidingClientDetails", "clientcode", "tcMainstring", "g1cl"));
            // The custodian object is reused. It is added, renamed in memory, and then sent again
            // with UserAction E so the edit path reports the change.
            var custodian = new CustodianParam { CustodianCode = "G1U", CustodianName = "U1", ClientCode = "G1CL" };
            Said("ExProcCustdionMast", "vGetProcCustodianParam", custodian, "UserAction", "A");
            custodian.CustodianName = "U2";
            Assert.Equal("Custodian G1U changed", Said("ExProcCustdionMast", "vGetProcCustodianParam", custodian, "UserAction", "E"));
            Assert.Contains("U2", Col("getCustodian", "custodianname"));
            // Equal requires exactly one client row for code G1CL, and that row must carry the
            // seeded name.
            Assert.Equal("Gamma One", Col("getClientList", "clientname", "tcMainstring", "G1CL"));
        }

        [Fact]
        public void SmsMessages()
        {
            // Writes a two-line input file, each line holding a code and message text separated by
            // a pipe, at the path Site.DownloadFile gives for that name. The save call below
            // refers to the file by that same name.
            File.WriteAllLines(Site.DownloadFile("g1sms.txt"), new[] { "M1|Bill ready", "M2|Margin due" });
            // The two lines produce the count 2 in the confirmation, saved under option type
            // G1OPT.
            Assert.Equal("2 message(s) saved for G1OPT", Said("SMSuseddefinedSave", "SaveFileName", "g1sms.txt", "OptTyp", "G1OPT"));
            // Only the text after each pipe is stored, read back in file order.
            Assert.Equal("Bill ready Margin due", Col("getSMSUseddefinedmessage", "message", "OptionTyp", "G1OPT"));
        }

        [Fact]
        public void CodeMasters()
        {
            // Clears the four code tables by this test's codes and ensures a firm rights row for
            // Employer Master exists before the employer save.
            Site.Sql(@"delete from poacategory where categorycode = 'G1P'; delete from employermaster where employercode = 'G1E'; delete from prospectclient where prospectcode = 'G1R';
 delete from categorymaster where categorycode = 'G1K'; insert into firmrights values ('01', 'fenra', 'Employer Master', true, true, false, false) on conflict do nothing");
            Said("ExProcPoacatMast", "vGetProcPoacatParam", new PoacategoryParam { CategoryCode = "G1P", CategoryName = "P1" }, "UserAction", "A");
            Assert.Contains("P1", Col("getPoacategory", "categoryname"));
            Said("ExProcEmpMast", "vGetProcEmpParam", new EmployerParam { EmployerCode = "G1E", EmployerName = "E1" }, "UserAction", "A");
            // Reading with A lists E1. With D the lookup returns no rows, so Equal("") holds.
            Assert.Contains("E1", Col("getEmployer", "employername", "tcUseraction", "A"));
            Assert.Equal("", Col("getEmployer", "employername", "tcUseraction", "D"));
            Said("ExProcProsClientMast", "vGetProcPrClientParam", new ProspClientMastParam { ProspectCode = "G1R", ProspectName = "R1" }, "UserAction", "A");
            Assert.Contains("R1", Col("getProspClientDetails", "prospectname"));
            // Categories are keyed by option type G1O, and reading with that option must return
            // exactly K1.
            Said("ExProcCategoryMast", "vGetProcCategoryParam", new CategoryParam { OptionType = "G1O", CategoryCode = "G1K", CategoryName = "K1" }, "UserAction", "A");
            Assert.Equal("K1", Col("getCategoryDetails", "categoryname", "Option", "G1O"));
        }
    }
}
