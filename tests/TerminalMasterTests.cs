/*
 * Drives terminal-related operations of the master service: terminal add, edit, print and delete,
 * split and login message settings, file directories, RMS category lookups, POA quantities,
 * holidays and notes prefixes. Each test clears its own H2-prefixed rows with SQL, seeds what it
 * needs, calls the service, and compares results. Call, Said and Col wrap the same endpoint with
 * the current login. Col returns an array of column values so assertions can check exact order and
 * count.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class TerminalMasterTests
    {
        static System.Xml.Linq.XElement Call(string operation, params object[] args)
        {
            return Site.Call("Services/MasterService.svc", operation, Site.Login(), args);
        }

        static string Said(string operation, params object[] args)
        {
            return Call(operation, args).Value(operation + "Result");
        }

        static string[] Col(string operation, string column, params object[] args)
        {
            // Returns one string per row, in the order the service sent them. It expects a table
            // back, because Rows is read without a null check.
            return Call(operation, args).Unzip<DataTable>(operation + "Result").Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column])).ToArray();
        }

        [Fact]
        public void Terminal()
        {
            // Seeds three clients under the H2C prefix. H2C3 is the only one with firm 02 and
            // value X, and the client lookup below must leave it out.
            Site.Sql(@"delete from clientmaster where clientcode like 'H2C%'; delete from terminalmaster where terminalcode = 'H2T1';
 insert into clientmaster values ('01', 'H2C1', 'A'), ('01', 'H2C2', 'R'), ('02', 'H2C3', 'X')");
            // One entity instance is added, edited and deleted, so its code H2T1 ties the steps
            // together.
            var t = new TerminalEntity { TerminalCode = "H2T1", ExchangeCode = "H2X" };
            Assert.Equal("Terminal H2T1 added", Said("InsertTerminal", "o", t));
            // TotalCount from the service must equal the number of rows SQL sees in the whole
            // table. Adding "" turns the int count into the string that Value returns.
            Assert.Equal(Site.Sql("select * from terminalmaster").Rows.Count + "", Call("getTerminalDetails", "AllRecords", true).Value("TotalCount"));
            // Only the name changes in memory before UpdateTerminal. The result is checked by
            // reading back, not by the message.
            t.TerminalName = "D2";
            Said("UpdateTerminal", "o", t);
            // A lower-case h2t1 criterion still finds the terminal, and exactly one row named D2
            // must come back.
            Assert.Equal(new[] { "D2" }, Col("getTerminalAccCriteria", "terminalname", "strCondition", "h2t1"));
            // getTerminalDosFile returns the name of the file it writes, and that file is then
            // downloaded and read. tnCopies 2 and a company name that heads the file are passed
            // in.
            string printed = File.ReadAllText(Site.DownloadFile(Said("getTerminalDosFile", "ctxtFilename", "h2t.csv", "strExchange", "H2X", "tnCopies", 2, "companyName", "Fenra Co", "p_OutputType", "CSV")));
            Assert.StartsWith("Fenra Co,", printed);
            // With two copies the terminal line H2T1,D2,H2X must occur twice. Lines are split on
            // newline only.
            Assert.Equal(2, printed.Split('\n').Count(l => l.Contains("H2T1,D2,H2X")));
            Assert.Equal(new[] { "H2C1", "H2C2" }, Col("getClientDetials", "clientcode", "ClientCode", "H2C"));
            Assert.Equal("Terminal H2T1 deleted", Said("DeleteTerminal", "o", t));
            // A call with a null login must surface as a SOAP fault whose message mentions a null
            // object reference.
            Assert.Contains("Object reference", Assert.Throws<SoapFault>(() => Site.Call("Services/MasterService.svc", "getClientDetials", null, "ClientCode", "H2C")).Message);
        }

        [Fact]
        public void TermSplitAndMessage()
        {
            Site.Sql("delete from terminalmaster where terminalcode = 'H2T2'");
            // One setTerm call saves the terminal, a 40 percent split to H2T1, and a login message
            // together.
            Call("setTerm", "o", new TerminalEntity { TerminalCode = "H2T2" }, "tcUseraction", "A", "splitmodify", new generalsplitmodify { SplitTerminal = "H2T1", SplitPercent = 40 },
                "_LoginMessageMaster", new LoginMessageMaster { LoginMessage = "Hi" });
            // From the sixth column of the first row onward, the values must be the split
            // terminal, the percent with four decimals, and the message.
            Assert.Equal("H2T1 40.0000 Hi", string.Join(" ", Call("getTerm", "tcterminalcode", "H2T2").Unzip<DataTable>("getTermResult").Rows[0].ItemArray.Skip(5)));
        }

        [Fact]
        public void FileDirectory()
        {
            Site.Sql("delete from filedirectory where filetype = 'H2F'");
            Call("insertfiledirect", "filedirec", new filedirectory { FileType = "H2F", DirectoryPath = "/h2/in" }, "UserAction", "A");
            // insertfilefetch is called with no arguments, and its directorypath column must
            // include the new path.
            Assert.Contains("/h2/in", Col("insertfilefetch", "directorypath"));
        }

        [Fact]
        public void RmsCategories()
        {
            Site.Sql("delete from rmschildcat where childcode = 'H2S'");
            var cat = new rmscatlookup { CategoryCode = "H2K" };
            // The same category object serves as the key when saving with selected lookups L1 and
            // L2, and again when reading, which must return exactly those codes in that order.
            Call("setrmscatlookup", "rmscat", cat, "tcUseraction", "A", "listselected", new[] { "L1", "L2" }.Select(c => new rmscatlookup { LookupCode = c }).ToList());
            Assert.Equal(new[] { "L1", "L2" }, Col("getrmscatlookup", "lookupcode", "rmscat", cat));
            Call("setrmschildcat", "rmschild", new rmschildcat { CategoryCode = "H2K", ChildCode = "H2S", ChildName = "Cash" }, "tcUseraction", "A");
            Assert.Contains("Cash", Col("getrmschildcat", "childname"));
        }

        [Fact]
        public void PoaToNonPoa()
        {
            // Seeds H2P1 with a buy of 100 and a sale of 40 dated after the transaction date used
            // below, and H2P2 with a buy of 5.
            Site.Sql(@"delete from trades where clientcode like 'H2P%'; insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate)
 values ('01', 'X', '2026-06-01', 'H2P1', 'S1', 100, 1), ('01', 'X', '2026-06-09', 'H2P1', 'S1', -40, 1), ('01', 'X', '2026-06-02', 'H2P2', 'S2', 5, 1)");
            // The sale after the transaction date is left out, so H2P1 shows 100 rather than 60
            // and H2P2 shows 5. There is one row per client, in list order.
            Assert.Equal(new[] { "100.0000", "5.0000" }, Col("getPoatoNonPoa", "quantity", "listpoatononpoa", new[] { "H2P1", "H2P2" }.Select(c => new CLDetMasterSC { ClientCode = c }).ToList(),
                "tdtransactiondate", new DateTime(2026, 6, 5)));
        }

        [Fact]
        public void Holiday()
        {
            Site.Sql("delete from holidaymaster where exchangecode = 'H2M'");
            // The same argument array is sent twice: first to add the holiday, then to try adding
            // the duplicate.
            object[] add = { "HoliDate", new DateTime(2026, 9, 9), "HoliDesc", "Onam", "HoliMarket", "H2M", "UserAction", "A" };
            Said("SetHoliday", add);
            // The second add is refused with a message naming the market and the date.
            Assert.Equal("Holiday of H2M on 09/09/2026 already exists", Said("SetHoliday", add));
            // Exactly one Onam description may exist across all holidays, which shows the refused
            // duplicate stored nothing.
            Assert.Single(Col("GetHoliday", "description", "AllRecords", true).Where(d => d == "Onam"));
            // GetCorrectDate, on a different service and given the holiday date, must return the
            // following day at midnight in ISO form.
            Assert.Equal("2026-09-10T00:00:00", Site.Call("Service1.svc", "GetCorrectDate", Site.Login(), "p_tdTransactiondate", new DateTime(2026, 9, 9)).Value("GetCorrectDateResult"));
            Assert.Contains("H2M,09/09/2026,Onam", File.ReadAllText(Site.DownloadFile(Said("getHolidayDosFile", "tcOutputFileName", "h2h.csv"))));
        }

        [Fact]
        public void NotesPrefix()
        {
            // Settlement 7 for exchange H2X, book N, is seeded with start and end dates. The
            // prefix save then refers to that settlement number.
            Site.Sql(@"delete from notesprefixmaster where exchangecode = 'H2X'; delete from settlementmaster where exchangecode = 'H2X';
 insert into settlementmaster values ('01', 'H2X', 'N', 7, '2026-06-01', '2026-06-05')");
            Call("SetNotesPrefix", "exchange", "H2X", "booktype", "N", "groupcode", "G", "settlement", 7, "contprefix", "H2CP", "UserAction", "A");
            Assert.Contains("H2CP", Col("GetNotesPrefix", "contractprefix", "AllRecords", true));
            // The expected end date uses DateTime's default string form, matching the way Col
            // converts the returned value with Convert.ToString.
            Assert.Equal(new[] { new DateTime(2026, 6, 5) + "" }, Col("getSettlementDetails", "enddate", "tcExchangecode", "H2X", "tcBooktypecode", "N", "tnSettlement", 7));
        }
    }
}
