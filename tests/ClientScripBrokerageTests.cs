/*
 * Integration tests for brokerage masters. Each test adds rows through an update operation, then
 * reads them back through view, browse or search operations and through a printed CSV export. Four
 * helpers wrap the service call: Result reads the <op>Result text, Table reads its table, View
 * adds the search arguments, and Printed runs an export and loads the file it names. Codes start
 * with G6, and most tests delete their G6 rows first, so an add with UserAction A starts from no
 * existing row for that code.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class ClientScripBrokerageTests
    {
        static XElement Call(string operation, params object[] args)
        {
            return Site.Call("Services/MasterService.svc", operation, Site.Login(), args);
        }

        static string Result(string operation, params object[] args)
        {
            return Call(operation, args).Value(operation + "Result");
        }

        static DataTable Table(string operation, params object[] args)
        {
            return Call(operation, args).Unzip<DataTable>(operation + "Result");
        }

        /// <summary>
        /// Puts SearchRecord true and the own-code value in front of any extra name/value pairs, so
        /// every view call searches by that code.
        /// </summary>
        static DataTable View(string operation, string code, params object[] more)
        {
            return Table(operation, new object[] { "SearchRecord", true, "lcOownCode", code }.Concat(more).ToArray());
        }

        /// <summary>
        /// Sends the exchange and a start/end code range, followed by any extra pairs. The response
        /// must declare CSV output, and its &lt;op&gt;Result names a file that is read back through
        /// DownloadFile.
        /// </summary>
        static string Printed(string operation, string exchange, string start, string end, params object[] more)
        {
            XElement response = Call(operation, new object[] { "tcMainstring", exchange, "tcStartCode", start, "tcEndCode", end }.Concat(more).ToArray());
            Assert.Equal("CSV", response.Value("p_OutputType"));
            return File.ReadAllText(Site.DownloadFile(response.Value(operation + "Result")));
        }

        [Fact]
        public void BseTransactionDetails()
        {
            var rows = new List<getBSETransDtls> { new getBSETransDtls { TranCode = "G6A", Charges = 1.5m }, new getBSETransDtls { TranCode = "G6B" } };
            // Two rows are saved, so the reply begins with that count followed by a space.
            Assert.StartsWith("2 ", Result("getBSETranBasicDtlsCrud", "_BSETrnDtls", rows, "tcOptionType", "G6", "tcExchange", "G6X"));
            // Row index 1 must be G6B, so browse returns G6A before G6B.
            Assert.Equal("G6B", Table("getBSETranBasicDtlsBrowse", "tcSubstring", "G6X", "tcOptionType", "G6").Rows[1][0]);
            // The charges saved on the first row come back as the decimal 1.5.
            Assert.Equal(1.5m, View("getBSETranBasicDtlsView", "G6A").Rows[0]["charges"]);
        }

        [Fact]
        public void OptionWriterBrokerage()
        {
            Site.Sql("delete from optionwriterbrokerage where clientcode = 'G6W'");
            Assert.EndsWith(" added", Result("GetOptionWriterBrokerageUpdate", "vOptionWriterBrokerageParam", new OptionWriterBrokerageParam { ClientCode = "G6W", ExchangeCode = "G6X", Brokerage = 0.25m }, "UserAction", "A"));
            Assert.Equal(0.25m, View("GetOptionWriterBrokerageView", "G6W").Rows[0]["brokerage"]);
            // The exported line formats the brokerage with four decimals, so 0.25 becomes 0.2500.
            Assert.Contains("G6W,G6X,0.2500,0", Printed("GetDosOptionWriterBrokerage", "G6X", "G6", "G6Z"));
        }

        [Fact]
        public void TurnoverBrokerage()
        {
            Site.Sql("delete from turnoverbrokerage where code = 'G6T'");
            Assert.EndsWith(" added", Result("GetTurnOverBrokerageUpdate", "vTurnOverBrokerageMasterParam", new TurnOverBrokerageMasterParam { Code = "G6T", ExchangeCode = "G6X", SlabFrom = 100, SlabTo = 200 }, "UserAction", "A", "tcOptionType", "G6"));
            // The view needs the exchange and option type as well as the code, and the slab upper
            // limit comes back as decimal 200.
            Assert.Equal(200m, View("GetTurnoverBrokerageView", "G6T", "lcDevice", "G6X", "tcOptionType", "G6").Rows[0]["slabto"]);
            // The export runs with a blank exchange and a blank code range. Slabs print with two
            // decimals, so 100 becomes 100.00.
            Assert.Contains("G6T,G6X,100.00,200.00,0", Printed("GetDosTurnOverBrokerage", "", "", "", "tcOptionType", "G6"));
        }

        [Fact]
        public void ClientScripBrokerage()
        {
            Site.Sql("delete from clientscripbrokerage where clientcode = 'G6C'; insert into clientmaster values ('01', 'G6C', 'Gamma Six') on conflict do nothing;"
                + " insert into scripmaster values ('G6S', 'Six Steel', null, 'G6X') on conflict do nothing; insert into softwarebehaviour (firmnumber, maxbrokallowed) values ('01', 2.5) on conflict do nothing");
            Assert.EndsWith(" added", Result("GetClientScripBrokerageUpdate", "vClientScripBrokerageParam", new ClientScripBrokerageParam { ClientCode = "G6C", ScripCode = "G6S", ExchangeCode = "G6X", Brokerage = 0.3m }, "UserAction", "A", "tcOptionType", "G6"));
            Assert.Equal(0.3m, View("GetClientScripBrokerageView", "G6C", "tcOptionType", "G6").Rows[0]["brokerage"]);
            // The softwarebehaviour insert does nothing when a row already exists, so the expected
            // cap is read back from the table, 0 when null, rather than assumed to be 2.5. A call
            // with no arguments must still return vMaxBrok.
            Assert.Equal(Site.Sql("select coalesce(maxbrokallowed, 0) from softwarebehaviour").Rows[0][0], decimal.Parse(Call("GetClientScripBrokerageView").Value("vMaxBrok")));
            // Client and scrip are both matched by lower-case fragments of their names.
            Assert.Equal("Six Steel", Table("SearchClientScripBrokerage", "lcSearchstring", "gamma", "lcSubString", "steel").Rows[0]["scripname"]);
            Assert.Equal("G6S", Table("getClientScripCompany", "lcSearchstring", "six st").Rows[0][0]);
            Assert.Equal("Gamma Six", Table("GetClientScripnName", "tcSearchType", "C", "tcSearchCode", "G6C").Rows[0]["name"]);
            // Start and end codes are both G6C, which makes a one-client range.
            Assert.Contains("G6C,G6S,G6X,0.3000", Printed("GetDosClientScripBrokerage", "G6X", "G6C", "G6C", "tcOptionType", "G6"));
        }

        [Fact]
        public void BrokerageSharing()
        {
            Site.Sql("delete from brokeragesharing where sharecode = 'G6R'");
            Assert.EndsWith(" added", Result("GetBrokerageSharingUpdate", "vBrokerageSharingMasterParam", new BrokerageSharingMasterParam { ShareCode = "G6R", ClientCode = "G6C", ExchangeCode = "G6X", SharePerc = 40 }, "UserAction", "A"));
            Assert.Equal(40m, View("GetBrokerageSharingView", "G6R").Rows[0]["shareperc"]);
            // An empty end code must still include G6R in the export.
            Assert.Contains("G6R,G6C,G6X,40.0000", Printed("GetDosBrokerageSharing", "G6X", "G6R", ""));
        }

        [Fact]
        public void NriExportClients()
        {
            // Both clients are in category 96, and only G6N is NRI.
            Site.Sql("delete from clientmaster where clientcode in ('G6N', 'G6R'); insert into clientmaster (firmnumber, clientcode, clientname, category, isnri) values ('01', 'G6N', 'Six Nri', 96, true), ('01', 'G6R', 'Six Res', 96, false)");
            // Single fails unless exactly one row matches "six", so G6R must be excluded.
            Assert.Equal("G6N", Table("getNRIFileExpClient", "llUCCCategory", false, "tcFilterString", "six").Rows.Cast<DataRow>().Single()[0]);
            // With llUCCCategory true, the filter 96 must still find G6N first.
            Assert.Equal("G6N", Table("getNRIFileExpClient", "llUCCCategory", true, "tcFilterString", "96").Rows[0][0]);
        }
    }
}
