using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    public class CorporateActionsE3Tests
    {
        static XElement Call(string op, params object[] args) => Site.Call("Service/DayToDayService.svc", op, Site.Login(), args);

        static string Set(string op, params object[] args) => Call(op, args).Value(op + "Result");

        static string Get(string op, string columns, params object[] args) =>
            string.Join(" ", Call(op, args).Unzip<DataTable>(op + "Result").Rows.Cast<DataRow>().Select(r => string.Join(" ", columns.Split(' ').Select(c => r[c]))));

        static string Up(string name, params string[] lines)
        {
            File.WriteAllLines(Site.DownloadFile(name), lines);
            return name;
        }

        static string Sum(string sql) => string.Join(" ", Site.Sql(sql).Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));

        static readonly DateTime D = new DateTime(2026, 6, 10);

        /// <summary>E3A (brokerage 0.5 %) holds 30 and E3B 10 of E3S; E3B's DP account is under POA; E3S demerges 1:2 into E3N.</summary>
        static void Setup()
        {
            Site.Sql("delete from trades where clientcode like 'E3%'; delete from ledger where clientcode like 'E3%'; delete from clientmaster where clientcode like 'E3%'; " +
                "delete from clientdpaccount where clientcode like 'E3%'; delete from settlementmaster where exchangecode = 'E3X'; delete from scripdemerger where scripcode like 'E3%'; " +
                "delete from brokeragerate where code = 'E3K'; insert into brokeragerate (firmnumber, kind, code, exchangecode, brokerage) values ('01', 'N', 'E3K', 'E3X', 0.5); " +
                "insert into clientmaster (firmnumber, clientcode, clientname, brokeragecode) values ('01', 'E3A', 'A', 'E3K'), ('01', 'E3B', 'B', null); " +
                "insert into clientdpaccount (firmnumber, clientcode, dpid, beneficiaryid, poavalidupto) values ('01', 'E3A', 'IN300', '1', null), ('01', 'E3B', 'IN300', '2', '2027-03-31'); " +
                "insert into scripmaster (scripcode, scripname, isin) values ('E3S', 'S', 'INE3'), ('E3N', 'N', null) on conflict do nothing; insert into scripdemerger values ('E3S', 'E3N', 0.5); " +
                "insert into trades (firmnumber, tradedate, exchangecode, clientcode, scripcode, quantity, rate) values ('01', '2026-06-01', 'E3X', 'E3A', 'E3S', 30, 9), ('01', '2026-06-01', 'E3X', 'E3B', 'E3S', 10, 9)");
        }

        [Fact]
        public void DividendIsQuantityTimesRateAndTheJvPostsItLessTds()
        {
            Setup();
            Assert.Equal("E3A 75.00 E3B 25.00", Get("GetDivallocationDet", "clientcode amount", "tcScripcode", "E3S", "tdTransactiondt", D, "tnRatepershare", 2.5));
            Assert.Equal("E3B", Get("GetPOADivAllocation", "clientcode", "tcScripcode", "E3S", "tdRecorddate", D, "tnRatepershare", 2.5, "tdEnddate", D));
            Call("ExportJVfordivallocation", "tcXmlfilename", Up("e3div.txt", "E3A|30", "E3B|10"), "tcScripname", "S", "tnUseseries", 1, "tcDebitaccode", "E3DIV", "tcSeriscode", "E3J",
                "tdJvDate", D, "tnRatepershare", 2.5, "tcTdsaccount", "E3TDS", "tnTdsrate", 10);
            Assert.Equal("E3J1 E3A -67.5000 E3J1 E3B -22.5000 E3J1 E3DIV 100.0000 E3J1 E3TDS -10.0000", Sum("select voucherno, clientcode, amount from ledger where clientcode like 'E3%' order by entryid"));
            Assert.Equal("1", Get("GetLastseriesno", "lastno", "tcSeriescode", "E3J"));
            Site.Sql("update multicompany set lockupto = '2026-06-30' where firmnumber = '01'");
            string locked = Set("getLockstate", "tdJvdate", D);
            Site.Sql("update multicompany set lockupto = null where firmnumber = '01'");
            Assert.Equal("1", locked);
        }

        [Fact]
        public void IpoAllotmentFileIsMatchedAndBooked()
        {
            Setup();
            Assert.Equal("E3A 50 E3B 20", Get("getipoallocation", "clientcode quantity", "tcDp29file", Up("e3dp29.txt", "IN300|1|INE3|50", "IN300|2|INE3|20")));
            Assert.Equal("2 allotment(s) booked", Set("saveipoalloc", "tcExchcode", "E3X", "tcScripcode", "E3S", "tcXmlFile", Up("e3ipo.txt", "E3A|50", "E3B|20"), "tdTransactiondt", D, "tnMarketrate", 120.0));
            Assert.Equal("E3A 50.0000 120.0000 E3B 20.0000 120.0000", Sum("select clientcode, quantity, rate from trades where clientcode like 'E3%' and tradedate = '2026-06-10' order by 1"));
        }

        [Fact]
        public void ManualTradeTakesTheClientsNetRateUnlessLocked()
        {
            Setup();
            Assert.Equal("201", Set("ClientNetRateDtls", "tcExchcode", "E3X", "tcClientcode", "E3A", "tcBuyselltype", "B", "tnMarketrate", 200.0));
            Assert.Equal("199", Set("ClientNetRateDtls", "tcExchcode", "E3X", "tcClientcode", "E3A", "tcBuyselltype", "S", "tnMarketrate", 200.0));
            Assert.Equal("1 trade(s) saved", Set("SaveManualTransEntry", "tcExchangecode", "E3X", "tcBooktypecode", "N", "tnSettlement", 1, "tcManualEntryFile", Up("e3mtc.txt", "E3A|E3S|S|5|200"), "tdTransactiondate", D));
            Assert.Equal("-5.0000 5.0000", Sum("select quantity, brokerage from trades where clientcode = 'E3A' and rate = 200"));
            Site.Sql("insert into settlementmaster (firmnumber, exchangecode, booktypecode, settlementno, startdate, enddate, locked) values ('01', 'E3X', 'N', 2, '2026-06-10', '2026-06-10', true)");
            Assert.Equal("1", Set("getCheckLockStatus", "tcExchange", "E3X", "tcBooktypecode", "N", "tnVallan", 2));
        }

        [Fact]
        public void BonusOfOneForThree()
        {
            Setup();
            Assert.Equal("E3A 10 E3B 3", Get("getdetforBonusalloc", "clientcode bonusqty", "tcscripcode", "E3S", "tnStartratio", 1, "tnEndration", 3, "tdUptodt", D, "tnAvoidfraction", 1));
            var saved = Call("getExportBonusalloc", "tcXmlfile", Up("e3bonus.txt", "E3A|10"), "tcExchcode", "E3X", "tcBooktypecode", "N", "tnSettlement", 1, "tcScripcode", "E3S", "tdTransactiondate", D);
            Assert.Equal("E3A", saved.Unzip<DataTable>("loListout").Rows[0]["clientcode"]);
            Assert.Equal("40.0000", Sum("select sum(quantity) from trades where clientcode = 'E3A'"));
        }

        [Fact]
        public void LiquidBeesUnitsSharedByHolding()
        {
            Setup();
            Assert.Equal("E3A 6 E3B 2", Get("getLiquidbees", "clientcode allotted", "tcXmlfilename", Up("e3lb.txt", "INE3|8"), "tcScripcode", "E3S", "tdUptodt", D));
            Assert.Equal("1 allotment(s) saved", Set("saveliquidbeesalloc", "tcXmlfile", Up("e3lbs.txt", "E3A|6"), "tcExchcode", "E3X", "tcScripcode", "E3S", "tdUpdate", D));
        }

        [Fact]
        public void DemergerGivesTheNewSharesAndClosesTheMainOnes()
        {
            Setup();
            Assert.Equal("E3A E3N 15 E3B E3N 5", Get("getScripDemerger", "clientcode newscripcode newqty", "tcScripcode", "E3S", "tdUptodt", D));
            Assert.Equal("1 demerger allotment(s) saved", Set("getScripDemergerSave", "tdUpdate", D, "tcExchcode", "E3X", "tcScripcode", "E3S", "tcXmlfile", Up("e3dm.txt", "E3A|E3N|15"), "tnMaincompanyclose", 1));
            Assert.Equal("E3N 15.0000 E3S 0.0000", Sum("select scripcode, sum(quantity) from trades where clientcode = 'E3A' group by 1 order by 1"));
        }
    }
}
