/*
 * Runs the institutional-trade operations of the day-to-day service against the database. Each
 * test wipes and re-seeds the D5 client, its trades and its orders through direct SQL. It then
 * calls one or more service operations and checks the reply, a database column or a downloaded
 * file. Trade is the shared seed for most tests and returns the new trade id, so later steps can
 * read single columns back with Column. Every test uses the same D5 prefix and tables, so each one
 * must call Clear before seeding.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class InstitutionalTests
    {
        /// <summary>
        /// Fixed trade date used by every seeded trade and by the date arguments, so the date
        /// filters match exactly the rows these tests insert.
        /// </summary>
        static readonly DateTime Day = new DateTime(2026, 12, 1);

        /// <summary>
        /// Passes the operation name, a fresh login and alternating parameter-name/value pairs to
        /// Site.Call; every service call in this class goes through here.
        /// </summary>
        static XElement Call(string operation, params object[] args)
        {
            return Site.Call("Service/DayToDayService.svc", operation, Site.Login(), args);
        }

        static void Clear()
        {
            // Deletes by the D5% prefix in all three tables, so leftovers from an earlier test or
            // run cannot inflate counts or sums.
            Site.Sql("delete from trades where clientcode like 'D5%'; delete from clientmaster where clientcode like 'D5%'; delete from instorder where clientcode like 'D5%'");
            // Seeds the one institution client all tests rely on; its custodian D5C and provider
            // FT reappear in the custodian lookup, the exported file and the STP checks.
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname, isinstitution, custodiancode, stpprovider) values ('01', 'D5I', 'D5 Inst', true, 'D5C', 'FT')");
        }

        /// <summary>A trade of D5I in scrip D5S, settlement 5 of exchange D5X on Day: an institutional one (contract 501, market rate 100) unless inst is 0.</summary>
        static int Trade(decimal quantity, decimal rate, int inst = 1, int contract = 501)
        {
            // The id comes from the first cell of the returning clause. Every trade gets
            // marketrate 100 and orderno D5O, which the restore and order tests depend on.
            return Convert.ToInt32(Site.Sql(@"insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate, instmark, contractno, marketrate, orderno)
 values ('01', 'D5X', 'N', 5, :d, 'D5I', 'D5S', :q, :r, :i, :c, 100, 'D5O') returning tradeid", ":d", Day, ":q", quantity, ":r", rate, ":i", inst, ":c", contract).Rows[0][0]);
        }

        static object Column(int trade, string column)
        {
            // The column name is joined into the statement text while the trade id goes in as a
            // parameter; Rows[0] expects the trade to still exist.
            return Site.Sql("select " + column + " from trades where tradeid = :t", ":t", trade).Rows[0][0];
        }

        [Fact]
        public void SummaryAveragesAScripsTrades()
        {
            Clear();
            Trade(10, 100);
            Trade(30, 120);
            // The trades of 10 at 100 and 30 at 120 collapse into one scrip row: quantity 10 + 30
            // = 40, average rate (1000 + 3600) / 40 = 115.
            DataTable rows = Call("GetInstitutionalsummary", "tcExchangecode", "D5X", "tnSettlement", 5, "tdTransactiondate", Day, "tnEntirecontract", 1, "tcBooktypecode", "N").Unzip<DataTable>("GetInstitutionalsummaryResult");
            Assert.Equal(1, rows.Rows.Count);
            Assert.Equal(40m, rows.Rows[0]["quantity"]);
            Assert.Equal(115m, rows.Rows[0]["avgrate"]);
            // The custodian lookup must return the code seeded by Clear.
            Assert.Equal("D5C", Call("getcheckedclient", "tcclientcode", "D5I").Unzip<DataTable>("getcheckedclientResult").Rows[0]["custodiancode"]);
            Assert.Equal("backoffice@fenra.test", Call("getSystemSendEmaiID").Value("tcDefSendEmailId"));
        }

        [Fact]
        public void MarkedTradeIsUnmarked()
        {
            Clear();
            // Seeded unmarked (inst 0), so it is the mark file that makes it institutional.
            int trade = Trade(10, 100, 0);
            // A mark file line holds trade id, client, new contract and new rate separated by
            // pipes; the file is then passed to the service by name.
            File.WriteAllText(Site.DownloadFile("d5-mark.txt"), trade + "|D5I|502|101.5\n");
            Assert.Equal("1 trades marked", Call("ExecuteInstupdate", "tcfilename", "d5-mark.txt").Value("ExecuteInstupdateResult"));
            Assert.Equal(101.5m, Column(trade, "rate"));
            // Cancels contract 502, the number the mark file assigned, before the unmark.
            Assert.Equal("1", Call("GetContractCancelled", "mcontractCancelled", new List<Institutionalsumm> { new Institutionalsumm { ContractNo = 502 } }).Value("GetContractCancelledResult"));
            Assert.Equal("1 trades unmarked", Call("ExecuteProcinstunmark", "mTradeList", new List<Institutionalsumm> { new Institutionalsumm { TradeId = trade } }).Value("ExecuteProcinstunmarkResult"));
            // Unmarking brings the rate back to the seeded market rate of 100 and clears instmark.
            Assert.Equal(100m, Column(trade, "rate"));
            Assert.Equal(0, Column(trade, "instmark"));
        }

        [Fact]
        public void SavedMarkupIsListed()
        {
            Clear();
            Site.Sql("delete from custodianmarkup where clientcode = 'D5I'");
            File.WriteAllText(Site.DownloadFile("d5-markup.txt"), "D5I|0.25\n");
            // A markup file line holds client and markup separated by a pipe; the saved 0.25 is
            // then read back through the summary for the same client, day and type N.
            Assert.Equal("1 markups saved", Call("UpdateCustmrkup", "tcFilename", "d5-markup.txt", "tcSaudaType", "N", "TdTrandate", Day).Value("UpdateCustmrkupResult"));
            DataTable rows = Call("GetCustmrkupsum", "tcClientfilter", "D5I", "tdTransactiondate", Day, "tcTrantype", "N").Unzip<DataTable>("GetCustmrkupsumResult");
            Assert.Equal(0.25m, rows.Rows[0]["markup"]);
        }

        [Fact]
        public void TurnoverBrokerageAndMarketRestore()
        {
            Clear();
            int trade = Trade(100, 110);
            Site.Sql("delete from turnoverbrokerage where code = 'D5I'; insert into turnoverbrokerage (firmnumber, code, exchangecode, slabfrom, slabto, brokerage) values ('01', 'D5I', 'D5X', 0, 100000, 0.5)");
            // The trade value of 100 × 110 = 11000 lies inside the 0 to 100000 slab, and the
            // expected 55 equals 0.5 per cent of it.
            Call("ExecuteProcCashTurnbrok", "tcExchcode", "D5X", "tcBooktypecode", "N", "tnVallan", 5);
            Assert.Equal(55m, Column(trade, "brokerage"));
            // Restoring to market rate takes the rate from 110 back to the seeded marketrate of
            // 100.
            Assert.Equal("1 trades restored to market rate", Call("ExecuteProcCashRestoremarket", "tcExchcode", "D5X", "tcBooktypecode", "N", "tnVallan", 5, "tcClientcode", "D5I", "tcScripcode", "D5S").Value("ExecuteProcCashRestoremarketResult"));
            Assert.Equal(100m, Column(trade, "rate"));
            // A second trade lets the strike-price filter be tested: both are reset to rate 110,
            // the first gets strike 500 and the other 600.
            int other = Trade(1, 110);
            Site.Sql("update trades set rate = 110, strikeprice = case when tradeid = :t then 500 else 600 end where clientcode = 'D5I'", ":t", trade);
            // With strike 500 only the first trade qualifies, so the count starts with 1 and the
            // other trade keeps 110.
            Assert.StartsWith("1 ", Call("ExecuteProcFoRestoremarket", "tcExchcode", "D5X", "tcBooktypecode", "N", "tnSettlement", 5, "tcClientcode", "D5I", "tcScripcode", "D5S", "tnStrikePrice", 500).Value("ExecuteProcFoRestoremarketResult"));
            Assert.Equal(110m, Column(other, "rate"));
            File.WriteAllText(Site.DownloadFile("d5-lot.txt"), trade + "|7\n");
            // getLotbrok only previews and returns the passed amount of 20; the stored brokerage
            // changes only when setLotbrok reads the same file and writes 7.
            Assert.Equal(20m, Call("getLotbrok", "tcXmlfile", "d5-lot.txt", "tnBrokerageamount", 20).Unzip<DataTable>("getLotbrokResult").Rows[0]["brokerage"]);
            Call("setLotbrok", "tcXmlfile", "d5-lot.txt");
            Assert.Equal(7m, Column(trade, "brokerage"));
        }

        [Fact]
        public void OrderShowsItsTrades()
        {
            Clear();
            Site.Sql("insert into instorder (firmnumber, orderno, clientcode, scripcode, ordertime, quantity, rate) values ('01', 'D5O', 'D5I', 'D5S', now(), 40, 0)");
            Trade(10, 100);
            Trade(30, 120);
            Assert.Equal(2, Call("GetOrddetwithTrade", "tcClientCode", "D5I", "tbCashSegment", true).Unzip<DataTable>("GetOrddetwithTradeResult").Rows.Count);
            XElement orders = Call("GetOrderwisedetails", "tcClientCode", "D5I", "tbCashSegment", true);
            Assert.Equal(2L, orders.Unzip<DataTable>("GetOrderwisedetailsResult").Rows[0]["trades"]);
            Assert.Contains("D5O", File.ReadAllText(Site.DownloadFile(orders.Value("tcXMLFileName"))));
        }

        [Fact]
        public void ContractNoteHoldsItsTrades()
        {
            Clear();
            Trade(10, 100);
            // A negative quantity seeds a sale of 5 at 104 on the same contract 501.
            Trade(-5, 104);
            // Same day and client but contract 509, so it must stay off the note for 501.
            Trade(7, 90, 1, 509);
            XElement printed = Call("GetExContractprint", "_ListContract", new List<Institutionalsumm> { new Institutionalsumm { ContractNo = 501 } }, "tdTrandate", Day);
            string[] lines = File.ReadAllLines(Site.DownloadFile(printed.Value("lcXmlFile")));
            // Three lines for a note holding two trades; the sale is in the third line, with
            // quantity and rate written to four decimals.
            Assert.Equal(3, lines.Length);
            Assert.Contains("D5S,-5.0000,104.0000", lines[2]);
        }

        [Fact]
        public void Bse6a7aFileHoldsInstitutionalTrades()
        {
            Clear();
            int trade = Trade(10, 100);
            // Non-institutional trade (inst 0) that must not reach the file.
            Trade(20, 100, 0);
            XElement file = Call("GetBSE6a7afile", "tcExchangecode", "D5X", "tcBooktypecode", "N", "tnSettlement", 5);
            string[] lines = File.ReadAllLines(Site.DownloadFile(file.Value("tcBSE6a7afile")));
            Assert.Single(lines);
            // The line opens with trade id, client, custodian, provider, contract and scrip, all
            // taken from the seed.
            Assert.StartsWith(trade + "|D5I|D5C|FT|501|D5S", lines[0]);
        }

        [Fact]
        public void StpFileForTheClientsProvider()
        {
            Clear();
            Trade(10, 100);
            Trade(20, 100);
            // Both Trade calls run as arguments before the update, so the 30 trade moves to
            // settlement 4 and the 40 trade to a day earlier; neither then matches the D5X|N|5
            // filter for Day.
            Site.Sql("update trades set settlementno = 4 where tradeid = :t; update trades set tradedate = tradedate - 1 where tradeid = :u", ":t", Trade(30, 100), ":u", Trade(40, 100));
            XElement stp = Call("GetSTPClientDet", "tcCashsettlementfilter", "D5X|N|5", "tcClientfilter", "D5I", "tdTransactiondate", Day, "tnBatchno", 7, "tcfilepathforFT", "d5-ft.txt");
            // The client is counted on the FT side and nothing on the other provider count.
            Assert.Equal("1", stp.Value("tnFTcount"));
            Assert.Equal("0", stp.Value("tnNSDLcount"));
            Assert.Equal(2, File.ReadAllLines(Site.DownloadFile("d5-ft.txt")).Length);
            // Only the 10 and 20 trades get batch 7, listed here in quantity order.
            Assert.Equal("10,20", Site.Sql("select string_agg(quantity::int::text, ',' order by quantity) from trades where clientcode = 'D5I' and stpbatchno = 7").Rows[0][0]);
        }
    }
}
