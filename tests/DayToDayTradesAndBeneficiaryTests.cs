/*
 * Runs the day-to-day service's trade and beneficiary operations end to end. Each test seeds rows
 * straight into the database with Site.Sql and calls an operation through Call, passing arguments
 * as alternating parameter names and values. It then checks the returned message, the unzipped
 * result rows or the tables afterwards. Set reads the plain "<op>Result" text, while Get unzips
 * that same element into a DataTable. Most tests start from Setup, so they share its D2 clients,
 * ledger balances and the two trade ids it returns.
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
    public class DayToDayTradesAndBeneficiaryTests
    {
        /// <summary>
        /// Site.Login() is evaluated on every call, so each operation goes out with a freshly
        /// obtained login.
        /// </summary>
        static XElement Call(string op, params object[] args) => Site.Call("Service/DayToDayService.svc", op, Site.Login(), args);

        static string Set(string op, params object[] args) => Call(op, args).Value(op + "Result");

        /// <summary>
        /// The rows are copied into an array so tests can index them, as in rows[1], or demand
        /// exactly one with Single().
        /// </summary>
        static DataRow[] Get(string op, params object[] args) => Call(op, args).Unzip<DataTable>(op + "Result").Rows.Cast<DataRow>().ToArray();

        /// <summary>
        /// This one-entry settlement list matches the D2X|N|101 trades that Setup inserts, for
        /// operations that take a list of selected settlements.
        /// </summary>
        static readonly List<getSettlementMaster> Settlement = new List<getSettlementMaster> { new getSettlementMaster { ExchangeCode = "D2X", BookTypeCode = "N", SettlementNo = 101 } };

        /// <summary>D2A in credit and D2B in debit 5000 each buy 10 D2S at 100 in D2X|N|101; D2C is inactive.</summary>
        static int[] Setup()
        {
            // Leftovers from earlier runs are cleared for every D2-prefixed code first, so that
            // messages like "1 transfer(s) recorded" and the Single() checks see only this
            // fixture's rows.
            Site.Sql("delete from trades where clientcode like 'D2%'; delete from ledger where clientcode like 'D2%'; delete from clientmaster where clientcode like 'D2%'; delete from bentransfer where clientcode like 'D2%'");
            // D2B carries brokerage code D2BB, which the rate test prices against, and D2C is
            // inserted inactive for the refusal test.
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname, brokeragecode, active) values ('01', 'D2A', 'A', null, true), ('01', 'D2B', 'B', 'D2BB', true), ('01', 'D2C', 'C', null, false)");
            // D2A is given a negative amount and D2B a positive 5000, and the tests expect only
            // D2A's purchase to be covered. D2A's purchase is worth 10 × 100 = 1000.
            Site.Sql("insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-06-01', 'D2A', -1000), ('01', '2026-06-01', 'D2B', 5000)");
            // The returned ids come back in the order of the VALUES list, and the tests rely on
            // that: ids[0] is D2A's trade and ids[1] is D2B's.
            return Site.Sql("insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate) values " +
                "('01', 'D2X', 'N', 101, '2026-06-02', 'D2A', 'D2S', 10, 100), ('01', 'D2X', 'N', 101, '2026-06-02', 'D2B', 'D2S', 10, 100) returning tradeid").Rows.Cast<DataRow>().Select(r => (int)r[0]).ToArray();
        }

        [Fact]
        public void BeneficiaryToClientGivesSharesOnlyWhereCovered()
        {
            Setup();
            // The haircut of 20 is passed as a percentage figure, as the stock value checked two
            // steps later shows.
            DataRow[] rows = Get("beneficiarytoclient", "tcExchangecode", "D2X", "tcBooktypecode", "N", "tnSettlement", 101, "tdFinupto", new DateTime(2026, 6, 30), "tnHaircut", 20);
            // D2A gets its full 10 shares, while D2B's row is listed with 0. The rows come back in
            // client order, D2A first.
            Assert.Equal("D2A 10 D2B 0", string.Join(" ", rows.Select(r => r["clientcode"] + " " + ((decimal)r["transferqty"]).ToString("0"))));
            // D2B's stock after the haircut works out as 10 shares × 100 = 1000, less 20%, giving
            // 800.
            Assert.Equal(800m, rows[1]["stockafterhaircut"]);
            // Each uploaded line has the form client|scrip|quantity, and this one transfers D2A's
            // 10 shares.
            Assert.Equal("1 transfer(s) recorded", Set("bentocliinsert", "tcExchcode", "D2X", "tcBooktypecode", "N", "tnSettlement", 101, "tdTransferdate", new DateTime(2026, 6, 3),
                "tcXmlFile", Site.Upload("d2ben.txt", "D2A|D2S|10")));
            Assert.Equal(10m, Site.Sql("select quantity from bentransfer where clientcode = 'D2A'").Rows[0][0]);
            // Once D2A's transfer is on record, the same query lists only D2B.
            Assert.Equal("D2B", Get("beneficiarytoclient", "tcExchangecode", "D2X", "tcBooktypecode", "N", "tnSettlement", 101, "tdFinupto", new DateTime(2026, 6, 30), "tnHaircut", 20).Single()["clientcode"]);
        }

        [Fact]
        public void AutoBeneficiaryProposesTheClientInCreditAndSavesIt()
        {
            Setup();
            // This operation returns its file name in a separate vXmlFileName element rather than
            // in the result.
            string file = Call("Autobentransfer", "tdFinupto", new DateTime(2026, 6, 30), "_SelSettle", Settlement).Value("vXmlFileName");
            // The proposal line reads exchange|book|settlement|client|scrip|quantity, and only the
            // client in credit appears.
            Assert.Equal("D2X|N|101|D2A|D2S|10", File.ReadAllText(Site.DownloadFile(file)).Trim());
            // The same file name is handed back to be saved. The entry marker "D2" is what the
            // next check uses to find the saved row.
            Assert.Equal("1 transfer(s) saved", Set("SaveAutobentransfer", "tcXmlFilename", file, "tdTransactiondate", new DateTime(2026, 6, 3), "tcEntrydoneat", "D2"));
            Assert.Equal("D2A", Site.Sql("select clientcode from bentransfer where entrydoneat = 'D2'").Rows[0][0]);
        }

        [Fact]
        public void BeneficiaryChargesAndBookTypesComeBack()
        {
            // This test does not use Setup; it clears and seeds only its own charge and book-group
            // rows.
            Site.Sql("delete from benchargesetup where optionname = 'D2OPT'; delete from exchbookgroup where groupcode = 'D2G'");
            Site.Sql("insert into benchargesetup (firmnumber, optionname, exchangecode, chargerate) values ('01', 'D2OPT', 'D2X', 12.5); " +
                "insert into exchbookgroup (firmnumber, groupcode, exchangecode, booktype) values ('01', 'D2G', 'D2X', 'D2K')");
            Assert.Equal(12.5m, Get("FillBeneficaryCharges", "pOptionName", "D2OPT")[0]["chargerate"]);
            // The book type is looked up through the exchange book group for exchange D2X and firm
            // 01.
            Assert.Equal("D2K", Get("BookTypeCode", "ExchCode", "D2X", "FirmNumber", "01")[0]["booktypecode"]);
        }

        [Fact]
        public void MarkedTradeShowsMarked()
        {
            int[] ids = Setup();
            // The NoDelivery argument has the form tradeid|flag; here it marks D2A's trade with
            // flag 1.
            Assert.Equal("1 trade(s) updated", Set("UpdateDelMarking", "NoDelivery", ids[0] + "|1"));
            // With angle selection 1, only the marked trade is listed.
            Assert.Equal(ids[0], Get("NoDeliveryInfo", "ExchBookTypeSettle", "D2X|N|101", "tnAngleSelection", 1).Single()["tradeid"]);
        }

        [Fact]
        public void DeletionDeletesOnlyTheTradeInTheFile()
        {
            int[] ids = Setup();
            // The "D2" filter picks up both fixture clients in settlement 101.
            Assert.Equal("D2A D2B", string.Join(" ", Get("GetCllistTable", "tcCashstring", "D2X|N|101", "lcFilter", "D2").Select(r => r["clientcode"])));
            // Both fixture trades are buys of D2S, so filtering by type "B" returns 2 rows.
            Assert.Equal(2, Get("GetTranasactionData", "Cashsettlementfilter", "D2X|N|101", "Scripfilter", "D2S", "Transactiontype", "B").Length);
            // The uploaded file holds one trade id, so only D2A's trade is removed and D2B's is
            // left.
            Assert.Equal("1 trade(s) deleted", Set("SetDeleteTransaction", "lcFileName", Site.Upload("d2del.txt", ids[0] + "")));
            Assert.Equal("D2B", Site.Sql("select clientcode from trades where clientcode like 'D2%'").Rows.Cast<DataRow>().Single()[0]);
            // D2B's trade is flagged institutional, and two more D2A trades are added: an
            // unflagged one in 101 and a flagged one in 102.
            Site.Sql("update trades set instmark = 1 where tradeid = :t; insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate, instmark) " +
                "values ('01', 'D2X', 'N', 101, '2026-06-02', 'D2A', 'D2S', 5, 100, 0), ('01', 'D2X', 'N', 102, '2026-06-02', 'D2A', 'D2S', 5, 100, 1)", ":t", ids[1]);
            // With marker 1 and settlement 102 excluded, the unflagged 101 trade fails the marker
            // test and the 102 trade is excluded, leaving only ids[1].
            Assert.Equal(ids[1], Get("GetTranasactionData", "Cashsettlementfilter", "D2X|N|101,D2X|N|102", "tnInstitutionalmarker", 1, "Excashsettlementfilter", "D2X|N|102").Single()["tradeid"]);
        }

        [Fact]
        public void BrTransLeavesLockedSettlementOut()
        {
            Setup();
            // D2B's trade is moved to settlement 102, which becomes the only D2X row in
            // settlementmaster. The values are positional, so they follow that table's column
            // order.
            Site.Sql("update trades set settlementno = 102 where clientcode = 'D2B'; delete from settlementmaster where exchangecode = 'D2X'; " +
                "insert into settlementmaster values ('01', 'D2X', 'N', 102, '2026-06-02', '2026-06-02', null, null, false, true)");
            // With the lock check set to "Y", D2B's trade in 102 is left out and only D2A's
            // remains.
            Assert.Equal("D2A", Get("GetBrTrans", "tcCashsettlementfilter", "D2X|N|101,D2X|N|102", "tchecklockstatus", "Y").Single()["clientcode"]);
        }

        [Fact]
        public void TradeMovedToAnotherClientTakesItsRate()
        {
            int[] ids = Setup();
            // A brokerage of 0.5 is set for code D2BB on D2X, and D2BB is D2B's brokerage code.
            Site.Sql("delete from brokeragerate where code = 'D2BB'; insert into brokeragerate (firmnumber, kind, code, exchangecode, brokerage) values ('01', 'N', 'D2BB', 'D2X', 0.5)");
            DataRow rate = Get("getclientnetrate", "lcFileName", Site.Upload("d2ids.txt", ids[0] + ""), "ReplaceCode", "D2B").Single();
            // The net rate is 100 + 0.5 = 100.5, priced as if D2A's trade belonged to D2B.
            Assert.Equal(100.5m, rate["netrate"]);
            // The transfer line has the form tradeid|newclient|brokerage, and the brokerage is
            // taken from the rate row just read.
            Assert.Equal("1 trade(s) transferred", Set("Clientradesforbrtrf", "lcFileName", Site.Upload("d2trf.txt", ids[0] + "|D2B|" + rate["brokerage"])));
            // The rounded brokerage is 10 shares × 0.5 = 5, now stored against D2B.
            Assert.Equal("D2B 5", Site.Sql("select clientcode || ' ' || round(brokerage) from trades where tradeid = :id", ":id", ids[0]).Rows[0][0]);
        }

        [Fact]
        public void InactiveClientIsRefused()
        {
            Setup();
            // The refusal comes back as text that names the client.
            Assert.Equal("Client D2C is inactive", Set("CheckActiveInactiveClients", "Clientcode", "D2C"));
        }

        [Fact]
        public void TradeAllocatedAndMovedByFileStandsInTheNewSettlement()
        {
            int[] ids = Setup();
            // The trade is found by its date, client, scrip and buy side within the selected
            // settlement.
            Assert.Equal(ids[0], Get("getOFSTrntrfdet", "mList", Settlement, "tdTransactiondate", new DateTime(2026, 6, 2), "tcClientcode", "D2A", "tcScripcode", "D2S", "tcBuysell", "B").Single()["tradeid"]);
            // The line tradeid|client allocates D2A's trade to D2B.
            Assert.Equal("1 OFS trade(s) allocated", Set("UpdateOfsTrftran", "mList", Settlement, "tcXmlfile", Site.Upload("d2ofs.txt", ids[0] + "|D2B"), "tcClientcode", "D2A", "tcScripcode", "D2S", "tdTrandate", new DateTime(2026, 6, 2)));
            // The file lists the trade id, and the clearing exchange, book and settlement are
            // given as D2Y, N and 7.
            Assert.Equal("1 trade(s) moved to D2Y N 7", Set("UpdateClDailytranedit", "tcExchcode", "D2X", "tcBooktypecode", "N", "tnSettlement", 101, "tcXmlfile", Site.Upload("d2edit.txt", ids[0] + ""),
                "tcClearexchcode", "D2Y", "tcClearbooktypecode", "N", "tnClearsettlement", 7));
            // Both steps act on the same row: the client is now D2B and the settlement D2Y|N|7.
            Assert.Equal("D2B D2Y|N|7", Site.Sql("select clientcode || ' ' || exchangecode || '|' || booktypecode || '|' || settlementno from trades where tradeid = :id", ":id", ids[0]).Rows[0][0]);
        }
    }
}
