/*
 * Tests MasterService brokerage masters: normal, delivery, terminal, carry-forward, square-off
 * additional, and the six-plus-three slot sets for clients and sources. AddViewPrint runs the
 * shared add, view and CSV-print cycle for one single-rate master, building every operation and
 * parameter name from the master's name. SlotsSaved does the same for the slot sets. Clear removes
 * a code's brokeragerate rows before each add, so the view returns only the new rate, and Rates
 * turns a result table into space-separated "kindslot=rate" tokens.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class BrokerageMastersTests
    {
        static XElement Call(string operation, params object[] args)
        {
            // Site.Login() runs on every call, so each operation gets its own login.
            return Site.Call("Services/MasterService.svc", operation, Site.Login(), args);
        }

        static void Clear(string code)
        {
            Site.Sql("delete from brokeragerate where code = :c", ":c", code);
        }

        static string Rates(XElement response, string name)
        {
            // Example: a row with kind N, slot 1 and brokerage 0.25 gives "N1=0.25". The 0.##
            // format drops trailing zeros, so 2.00 prints as "2" and 0.10 as "0.1". A null
            // brokerage would fail the decimal cast.
            return string.Join(" ", response.Unzip<DataTable>(name).Rows.Cast<DataRow>().Select(r => r["kind"] + "" + r["slot"] + "=" + ((decimal)r["brokerage"]).ToString("0.##")));
        }

        /// <summary>Adds a rate by Get{name}Update, views and prints it.</summary>
        static XElement AddViewPrint(string name, string kind, object rate, string option = "lcOptionType")
        {
            // Every caller passes a param whose code is this same "G5" plus kind, such as G5N or
            // G5T.
            string code = "G5" + kind;
            Clear(code);
            // The update parameter is named v{name}Param, and the reply must end with "added".
            Assert.EndsWith("added", Call("Get" + name + "Update", "v" + name + "Param", rate, "UserAction", "A").Value("Get" + name + "UpdateResult"));
            // The name of the option parameter differs between masters: terminal and carry-forward
            // pass tcOptionType instead of the default.
            XElement viewed = Call("Get" + name + "View", "AllRecords", true, "SearchRecord", true, "lcOownCode", code, option, "Masters");
            Assert.Equal(kind + "1=0.25", Rates(viewed, "Get" + name + "ViewResult"));
            // vCount is compared as text with the number of rows of this kind across all codes,
            // not only G5 codes.
            Assert.Equal(Site.Sql("select count(*) from brokeragerate where kind = :k", ":k", kind).Rows[0][0] + "", viewed.Value("vCount"));
            Assert.Equal("ViewAddEditDelete", viewed.Value("RoleButton"));
            Assert.Equal("CSV", Call("GetDos" + name, "tcMainstring", code, "tcfilename", code + ".csv", "tncopies", 2, "tcStartCode", code, "tcEndCode", code).Value("p_OutputType"));
            // Two copies were requested, so the line with code, exchange, kind, slot 1 and rate
            // 0.25 must appear exactly twice.
            Assert.Equal(2, File.ReadAllLines(Site.DownloadFile(code + ".csv")).Count(l => l.Contains(code + ",G5X," + kind + ",1,0.25")));
            return viewed;
        }

        [Fact]
        public void NormalBrokerage()
        {
            // On conflict the stored row is kept, so the check below compares against whatever
            // maximum is already stored.
            Site.Sql("insert into softwarebehaviour (firmnumber, maxbrokallowed) values ('01', 2.5) on conflict do nothing");
            XElement viewed = AddViewPrint("NormalBrokerage", "N", new NormalBrokerageParam { ClientCode = "G5N", ExchangeCode = "G5X", Brokerage = 0.25m });
            Assert.Equal(Site.Sql("select max(maxbrokallowed) from softwarebehaviour where firmnumber = '01'").Rows[0][0], decimal.Parse(viewed.Value("vMaxBrok")));
            Assert.Equal("", Call("GetNormalBrokerageBrowse", "tcMainstring", "G5N", "p_Error", "").Value("p_Error"));
            // G5None is expected to have no rates, so the browse reports an error instead of an
            // empty string.
            Assert.StartsWith("No brokerage", Call("GetNormalBrokerageBrowse", "tcMainstring", "G5None", "p_Error", "").Value("p_Error"));
        }

        [Fact]
        public void SquareOffAdditionalBrokerage()
        {
            Clear("G5Q");
            // The square-off param is sent under the vNormalBrokerageParam name. The stored row is
            // expected with kind Q and both its rate and its minimum.
            Call("GetSqOffAddBrokerageUpdate", "vNormalBrokerageParam", new SqOffAddBrokerageParam { ClientCode = "G5Q", ExchangeCode = "G5X", Brokerage = 0.1m, MinBrokerage = 0.02m }, "UserAction", "A");
            Assert.Equal(new object[] { "Q", 0.1m, 0.02m }, Site.Sql("select kind, brokerage, minbrokerage from brokeragerate where code = 'G5Q'").Rows[0].ItemArray);
        }

        /// <summary>Six normal rates (slot i at i) and three delivery rates (at i/10) come back each in its slot.</summary>
        static void SlotsSaved(string source, string code, Func<int, object> normalRate, Func<int, object> deliveryRate)
        {
            string normal = "v" + source + "NormalBrokerageParam", delivery = "v" + source + "DeliveryBrokerageParam", view = "Get" + source + "NormalDeliveryBrokerageView";
            Clear(code);
            // Slots 1 to 3 each send a normal and a delivery pair, slots 4 to 6 only a normal one,
            // and UserAction A comes last. Example: with an empty source the first names are
            // vNormalBrokerageParam1 and vDeliveryBrokerageParam1.
            var args = new[] { 1, 2, 3 }.SelectMany(i => new[] { normal + i, normalRate(i), delivery + i, deliveryRate(i) })
                .Concat(new[] { 4, 5, 6 }.SelectMany(i => new[] { normal + i, normalRate(i) })).Concat(new object[] { "UserAction", "A" }).ToArray();
            Call("Get" + source + "NormalDeliveryBrokerageUpdate", args);
            XElement viewed = Call(view, "AllRecords", true, "SearchRecord", true, "lcOownCode", code);
            // An empty source gives the prefixes D and N, and "Source" gives SD and SN.
            string d = source == "" ? "D" : "SD", n = d.Replace("D", "N");
            // Delivery rates must come back before normal ones, each in ascending slot order.
            // Example: "D1=0.1 D2=0.2 D3=0.3 N1=1 … N6=6", where i/10m formatted by Rates matches
            // "0." + i.
            Assert.Equal(string.Join(" ", new[] { 1, 2, 3 }.Select(i => d + i + "=0." + i).Concat(new[] { 1, 2, 3, 4, 5, 6 }.Select(i => n + i + "=" + i))), Rates(viewed, view + "Result"));
        }

        [Fact]
        public void NormalDeliveryBrokerage()
        {
            SlotsSaved("", "G5ND",
                i => new NormalBrokerageParam { ClientCode = "G5ND", ExchangeCode = "G5X", Brokerage = i }, i => new DeliveryBrokerageParam { ClientCode = "G5ND", ExchangeCode = "G5X", Brokerage = i / 10m });
        }

        [Fact]
        public void SourceNormalDeliveryBrokerage()
        {
            SlotsSaved("Source", "G5S",
                i => new SourceNormalBrokerageParam { SourceCode = "G5S", ExchangeCode = "G5X", Brokerage = i }, i => new SourceDeliveryBrokerageParam { SourceCode = "G5S", ExchangeCode = "G5X", Brokerage = i / 10m });
        }

        [Fact]
        public void DeliveryBrokerage()
        {
            AddViewPrint("DeliveryBrokerage", "D", new DeliveryBrokerageParam { ClientCode = "G5D", ExchangeCode = "G5X", Brokerage = 0.25m });
        }

        [Fact]
        public void TerminalBrokerage()
        {
            AddViewPrint("TerminalBrokerage", "T", new TerminalBrokerageParam { TerminalCode = "G5T", ExchangeCode = "G5X", Brokerage = 0.25m }, "tcOptionType");
            // Browsing G5T on exchange G5X must return G5T as the code of the first row.
            Assert.Equal("G5T", Call("GetTerminalBrokerageBrowse", "tcMainstring", "G5T", "tcSubstring", "G5X", "p_Error", "").Unzip<DataTable>("GetTerminalBrokerageBrowseResult").Rows[0]["code"]);
        }

        [Fact]
        public void CarryForwardBrokerage()
        {
            AddViewPrint("CarryForwardBrokerage", "C", new CarryForwardBrokerageParam { ClientCode = "G5C", ExchangeCode = "G5X", Brokerage = 0.25m }, "tcOptionType");
        }
    }
}
