/*
 * Tests corporate-action operations of DayToDayService through SOAP calls: dividends, IPO
 * allotment, manual trades, bonus, liquid bees and demerger. Setup resets the E3 clients and seeds
 * holdings of E3S. Each test then reads a computed grid, posts a file written by Up, and checks
 * the returned text or the resulting ledger and trades rows. Get reduces any returned table to a
 * space-joined string of chosen columns, so expected values are written as plain strings.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class CorporateActionsTests
    {
        /// <summary>
        /// Sends op to the service with the login, passing args as alternating parameter names and
        /// values.
        /// </summary>
        static System.Xml.Linq.XElement Call(string op, params object[] args) => Site.Call("Service/DayToDayService.svc", op, Site.Login(), args);

        static string Set(string op, params object[] args) => Call(op, args).Value(op + "Result");

        /// <summary>
        /// Joins every cell of every row with spaces, in row order and then column order.
        /// </summary>
        static string Text(DataTable t) => string.Join(" ", t.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray));

        /// <summary>
        /// The result is unzipped into a DataTable, then narrowed to the space-separated column
        /// names in cols, in that order, before being flattened by Text.
        /// </summary>
        static string Get(string op, string cols, params object[] args) => Text(Call(op, args).Unzip<DataTable>(op + "Result").DefaultView.ToTable(false, cols.Split(' ')));

        /// <summary>
        /// The file is written to the download path, but only the bare name is returned, since the
        /// service operations take file names.
        /// </summary>
        static string Up(string name, params string[] lines)
        {
            File.WriteAllLines(Site.DownloadFile(name), lines);
            return name;
        }

        /// <summary>
        /// D lies after the 2026-06-01 trades that Setup inserts, so those holdings count as "up
        /// to" D.
        /// </summary>
        static readonly DateTime D = new DateTime(2026, 6, 10);

        /// <summary>E3A (brokerage 0.5 %) holds 30 and E3B 10 of E3S, which demerges 1:2 into E3N.</summary>
        static void Setup() => Site.Sql(string.Concat("trades ledger clientmaster clientdpaccount".Split(' ').Select(t => $"delete from {t} where clientcode like 'E3%'; ")) +
            "insert into brokeragerate values ('01', 'N', 'E3K', 'E3X', 1, 0.5) on conflict do nothing; " +
            "insert into clientmaster (firmnumber, clientcode, clientname, brokeragecode) values ('01', 'E3A', 'A', 'E3K'), ('01', 'E3B', 'B', null); " +
            "insert into clientdpaccount (firmnumber, clientcode, dpid, beneficiaryid) values ('01', 'E3A', 'IN3', '1'), ('01', 'E3B', 'IN3', '2'); " +
            "insert into scripmaster (scripcode, scripname, isin) values ('E3S', 'S', 'INE3'), ('E3N', 'N', null) on conflict do nothing; insert into scripdemerger values ('E3S', 'E3N', 0.5) on conflict do nothing; " +
            "insert into trades (firmnumber, tradedate, exchangecode, clientcode, scripcode, quantity, rate) values ('01', '2026-06-01', 'E3X', 'E3A', 'E3S', 30, 9), ('01', '2026-06-01', 'E3X', 'E3B', 'E3S', 10, 9)");

        [Fact]
        public void DividendJvLessTds()
        {
            Setup();
            // At 2.5 per share, 30 shares give 75.00 and 10 shares give 25.00.
            Assert.Equal("E3A 75.00 E3B 25.00", Get("GetDivallocationDet", "clientcode amount", "tcScripcode", "E3S", "tdTransactiondt", D, "tnRatepershare", 2.5));
            // With TDS at 10 %, the 100 gross is posted as a 100 debit to E3DIV. The clients are
            // credited net (-67.5 and -22.5) and E3TDS gets -10, so the voucher sums to zero.
            Call("ExportJVfordivallocation", "tcXmlfilename", Up("e3div.txt", "E3A|30", "E3B|10"), "tnUseseries", 1, "tcDebitaccode", "E3DIV", "tcSeriscode", "E3J",
                "tdJvDate", D, "tnRatepershare", 2.5, "tcTdsaccount", "E3TDS", "tnTdsrate", 10);
            Assert.Equal("E3A -67.5000 E3B -22.5000 E3DIV 100.0000 E3TDS -10.0000", Text(Site.Sql("select clientcode, amount from ledger where voucherno = 'E3J1' order by 1")));
        }

        [Fact]
        public void IpoDp29File()
        {
            Setup();
            // Each DP29 line is dpid|beneficiaryid|isin|quantity and is matched to a client
            // through clientdpaccount.
            Assert.Equal("E3A 50 E3B 20", Get("getipoallocation", "clientcode quantity", "tcDp29file", Up("e3dp29.txt", "IN3|1|INE3|50", "IN3|2|INE3|20")));
            Assert.Equal("2 allotment(s) booked", Set("saveipoalloc", "tcScripcode", "E3S", "tcXmlFile", Up("e3ipo.txt", "E3A|50", "E3B|20"), "tdTransactiondt", D, "tnMarketrate", 120.0));
        }

        [Fact]
        public void ManualTrade()
        {
            Setup();
            // A sale at 200 less E3A's 0.5 % brokerage gives 200 - 1 = 199.
            Assert.Equal("199.0000", Set("ClientNetRateDtls", "tcExchcode", "E3X", "tcClientcode", "E3A", "tcBuyselltype", "S", "tnMarketrate", 200.0));
            Assert.Equal("1 trade(s) saved", Set("SaveManualTransEntry", "tcExchangecode", "E3X", "tcManualEntryFile", Up("e3mtc.txt", "E3A|E3S|S|5|200"), "tdTransactiondate", D));
            // Settlement 2 is inserted locked, so the lock check reports "1".
            Site.Sql("insert into settlementmaster (firmnumber, exchangecode, booktypecode, settlementno, startdate, enddate, locked) values ('01', 'E3X', 'N', 2, '2026-06-10', '2026-06-10', true) on conflict do nothing");
            Assert.Equal("1", Set("getCheckLockStatus", "tcExchange", "E3X", "tcBooktypecode", "N", "tnVallan", 2));
        }

        [Fact]
        public void BonusOneForThree()
        {
            Setup();
            // A 1:3 ratio with fractions dropped turns 30 into 10, and 10 into 3 (3.33 truncated).
            Assert.Equal("E3A 10 E3B 3", Get("getdetforBonusalloc", "clientcode bonusqty", "tcscripcode", "E3S", "tnStartratio", 1, "tnEndration", 3, "tdUptodt", D, "tnAvoidfraction", 1));
            Call("getExportBonusalloc", "tcXmlfile", Up("e3bonus.txt", "E3A|10"), "tcScripcode", "E3S", "tdTransactiondate", D);
            // Only E3A is in the export file, so its 30 held shares plus the 10 bonus shares sum
            // to 40.
            Assert.Equal("40.0000", Text(Site.Sql("select sum(quantity) from trades where clientcode = 'E3A'")));
        }

        [Fact]
        public void LiquidBees()
        {
            Setup();
            // The 8 units for ISIN INE3 are split by holdings 30:10, giving 6 and 2.
            Assert.Equal("E3A 6 E3B 2", Get("getLiquidbees", "clientcode allotted", "tcXmlfilename", Up("e3lb.txt", "INE3|8"), "tcScripcode", "E3S", "tdUptodt", D));
            Assert.Equal("1 allotment(s) saved", Set("saveliquidbeesalloc", "tcXmlfile", Up("e3lbs.txt", "E3A|6"), "tcScripcode", "E3S", "tdUpdate", D));
        }

        [Fact]
        public void DemergerClosesTheMain()
        {
            Setup();
            // The demerger ratio of 0.5 gives 30 → 15 and 10 → 5 shares of E3N.
            Assert.Equal("E3A E3N 15 E3B E3N 5", Get("getScripDemerger", "clientcode newscripcode newqty", "tcScripcode", "E3S", "tdUptodt", D));
            // tnMaincompanyclose 1 asks for E3S to be closed out, which the next assertion sees as
            // a net E3S quantity of 0.
            Set("getScripDemergerSave", "tdUpdate", D, "tcScripcode", "E3S", "tcXmlfile", Up("e3dm.txt", "E3A|E3N|15"), "tnMaincompanyclose", 1);
            Assert.Equal("E3N 15.0000 E3S 0.0000", Text(Site.Sql("select scripcode, sum(quantity) from trades where clientcode = 'E3A' group by 1 order by 1")));
        }
    }
}
