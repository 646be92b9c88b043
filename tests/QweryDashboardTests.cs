/*
 * Exercises the dashboard operations of the Qwery data service over SOAP. Each test seeds rows
 * with direct SQL through Site.Sql, calls an operation as a freshly logged-in user, and checks the
 * table or string it returns. Client clears a shared client's rows from the related tables and
 * gives it one NSDL and one CDSL demat account. Two tests chain calls: a value from one reply
 * feeds the next operation, and the resulting file is fetched through Site.DownloadFile or read
 * back through another operation.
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
    public class QweryDashboardTests
    {
        /// <summary>
        /// Fixed market date passed to the operations here; seeded rows are dated on it or days and
        /// weeks before it.
        /// </summary>
        static readonly DateTime Day = new DateTime(2026, 6, 1);

        /// <summary>
        /// Logs in afresh for every call; the operation's arguments follow as alternating parameter
        /// name and value, as every call in the file passes them.
        /// </summary>
        static XElement Call(string operation, params object[] args)
        {
            return Site.Call("Services/QweryDataService.svc", operation, Site.Login(), args);
        }

        static string ZipName(XElement element)
        {
            // Matching on the local name finds the element whatever XML namespace the reply uses;
            // First throws if no ZipName element exists under the given element.
            return element.Descendants().First(e => e.Name.LocalName == "ZipName").Value;
        }

        /// <summary>Client Q8C with an NSDL account (DP IN300Q8) and a CDSL one (DP 12Q8), the CDSL one its default.</summary>
        static void Client()
        {
            // Clears the client's rows from every table the tests here fill, and the DP masters
            // whose code starts with Q8, so a rerun does not see rows from an earlier run.
            Site.Sql("delete from clientmaster where clientcode = 'Q8C'; delete from clientdpaccount where clientcode = 'Q8C'; delete from dpmaster where dpcode like 'Q8%'; " +
                "delete from trades where clientcode = 'Q8C'; delete from dematinout where clientcode = 'Q8C'; delete from clientnote where clientcode = 'Q8C'");
            // The last clientdpaccount column marks the default account: only the CDSL account
            // 12Q8 / C1 is true, which the information and export checks rely on.
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'Q8C', 'Q8 Client'); " +
                "insert into dpmaster values ('01', 'D', 'Q8N', 'Q8 NSDL DP', 'NSDL', 'IN300Q8'), ('01', 'D', 'Q8D', 'Q8 CDSL DP', 'CDSL', '12Q8'); " +
                "insert into clientdpaccount values ('01', 'Q8C', 'IN300Q8', 'N1', false), ('01', 'Q8C', '12Q8', 'C1', true)");
        }

        [Fact]
        public void ClientInformationAndNotes()
        {
            Client();
            Site.Sql("insert into clientnote (firmnumber, clientcode, softwaretype, note) values ('01', 'Q8C', 'BO', 'Called about margin')");
            // The expected beneficiary id C1 belongs to the default CDSL account, not to the NSDL
            // one with N1.
            DataTable info = Call("GetClientInformation", "vClientCode", "Q8C", "Optype", "").Unzip<DataTable>("GetClientInformationResult");
            Assert.Equal("Q8 Client", info.Rows[0]["clientname"]);
            Assert.Equal("C1", info.Rows[0]["beneficiaryid"]);
            Assert.Equal("Called about margin", Call("GetClientNotes", "vClientCode", "Q8C", "vSoftwareType", "BO").Unzip<DataTable>("GetClientNotesResult").Rows[0]["note"]);
        }

        [Fact]
        public void NbfcControlAtFinanceAndPoaDates()
        {
            Client();
            // Ledger rows and trades fall on either side of the finance and POA dates twenty days
            // before Day: only the first ledger row and the first trade are on or before them.
            Site.Sql("delete from ledger where clientcode = 'Q8C'; insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-05-10', 'Q8C', 1000), ('01', '2026-05-30', 'Q8C', -300); " +
                "insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'Q8X', '2026-05-10', 'Q8C', 'Q8S', 6, 100), ('01', 'Q8X', '2026-05-30', 'Q8C', 'Q8S', 4, 110)");
            DataRow row = Call("Nbfcctrl", "tdPoadate", Day.AddDays(-20), "tdFinancedate", Day.AddDays(-20), "tdMarketdate", Day, "tcClientcode", "Q8C").Unzip<DataTable>("NbfcctrlResult").Rows[0];
            // Expected balance 1000 leaves out the later -300; expected stock value 660 is the 6
            // shares held by then times 110, the rate of the later trade.
            Assert.Equal(new object[] { 1000m, 660m }, new[] { row["ledgerbalance"], row["stockvalue"] });
        }

        [Fact]
        public void DpHoldingByEachFlag()
        {
            Client();
            Site.Sql("insert into dematinout (firmnumber, transdate, clientcode, scripcode, trantype, quantity, dpid, beneficiaryid) values " +
                "('01', '2026-05-01', 'Q8C', 'Q8S', 'I', 10, 'IN300Q8', 'N1'), ('01', '2026-05-01', 'Q8C', 'Q8S', 'I', 7, '12Q8', 'C1'), ('01', '2026-05-02', 'Q8C', 'Q8S', 'O', 2, '12Q8', 'C1')");
            // Each pair is the IsNSDL flag and the expected holding: the NSDL account IN300Q8 has
            // 10 in, the CDSL account 12Q8 has 7 in and 2 out, so 5.
            foreach (var flag in new[] { Tuple.Create(true, 10m), Tuple.Create(false, 5m) })
            {
                XElement reply = Call("DPClientWiseHolding", "p_HoldingDate", Day, "p_ClosingDate", Day, "p_FromClientCode", "Q8C", "p_ToClientCode", "Q8C", "p_FinYear", "2026-2027",
                    "p_Ledgerbal", false, "p_NoHolding", false, "IsNSDL", flag.Item1, "vFirmNumber", 1, "vDp_ID", "", "p_cBoidMultiple", "");
                Assert.Equal(flag.Item2, reply.Unzip<DataTable>("DPClientWiseHoldingResult").Rows[0]["holding"]);
            }
        }

        [Fact]
        public void DpLedgerBalanceRunsOn()
        {
            // This test does not call Client; it only clears and reseeds dpledger for Q8C.
            Site.Sql("delete from dpledger where clientcode = 'Q8C'; insert into dpledger (firmnumber, depository, clientcode, voucherdate, amount) values " +
                "('01', 'CDSL', 'Q8C', '2026-05-31', 75), ('01', 'CDSL', 'Q8C', '2026-06-01', 25)");
            // The range is the single day Day, yet the expected balance 100 is the 75 from the day
            // before plus the 25 on Day, so the balance carries forward entries before the from
            // date.
            Assert.Equal(100m, Call("DPClientWiseLedger", "p_FromTransactionDate", Day, "p_ToTransactionDate", Day, "p_FromClientCode", "Q8C", "vFirmNumber", 1)
                .Unzip<DataTable>("DPClientWiseLedgerResult").Rows[0]["balance"]);
        }

        [Fact]
        public void ActualSettlementSavedAndRead()
        {
            Client();
            Site.Sql("delete from actualsettlement where clientcode = 'Q8C'");
            // Fund balance 900 and settled amount 750 are saved; only the settled amount is
            // checked on read-back.
            var row = new ActualSettlementReportParam { TransactionDate = Day, ClientCode = "Q8C", FundBalance = 900, SettledAmount = 750 };
            Assert.Equal("Actual settlement of client Q8C saved", Call("SaveUpdateActualsettlementofclFund", "mdataParam", row).Value("SaveUpdateActualsettlementofclFundResult"));
            DataTable rows = Call("getActualsettlementofclfund", "dTransactionDate", Day, "dMarketDate", Day).Unzip<DataTable>("getActualsettlementofclfundResult");
            // The read returns rows for every client on that date, so the Q8C row is picked with a
            // filter expression.
            Assert.Equal(750m, rows.Select("clientcode = 'Q8C'")[0]["settledamount"]);
        }

        [Fact]
        public void NotionalTransferExported()
        {
            Client();
            Site.Sql("insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'Q8X', 'N', 81, '2026-06-01', 'Q8C', 'Q8S', 10, 5)");
            // Reads the pending transfers for settlement 81; its tcFiletoimport output is the
            // input to the export below, so the two calls must run in this order.
            XElement rows = Call("getNotionalTransfer", "tcExchangecode", "Q8X", "tcBooktypecode", "N", "tnSettlement", 81, "tdTransactiondate", Day, "tcDepository", "NSDL",
                "tnDirectpayoutallocation", 0, "tdExecutiondate", Day, "tnCommonFileformat", 0);
            XElement export = Call("ExportNotionalTransfer", "tcXmlfile", "q8notional.txt", "tdExecutiondate", Day, "tnDirectexport", 0, "tnTransnet", 0, "tnSettlementPocket", 0,
                "tcDepository", "NSDL", "tcExchangecode", "Q8X", "tnSettlement", 81, "tcDpCode", "IN300Q8", "tcFiletoimport", rows.Value("tcFiletoimport"), "tnCommonFileformat", 0);
            // One transfer, since the single book N trade of 10 is the only one seeded in
            // settlement 81.
            Assert.Equal("1 transfers exported to q8notional.txt", export.Value("ExportNotionalTransferResult"));
            // The expected line carries a date field, the NSDL DP, the client's default CDSL DP
            // and beneficiary id, quantity 10 to four decimals, exchange and settlement; the file
            // name is the ZipName under vFileDetail.
            Assert.Equal("01062026,IN300Q8,12Q8,C1,,10.0000,Q8X,81", File.ReadAllText(Site.DownloadFile(ZipName(export.Element("vFileDetail")))).Trim());
        }

        [Fact]
        public void EarlyPayinFileWritten()
        {
            Client();
            // A sale of 4 in book N and a purchase of 4 in book W of the same settlement, both
            // named in the settlement filter below.
            Site.Sql("insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'Q8X', 'N', 82, '2026-06-01', 'Q8C', 'Q8S', -4, 5), ('01', 'Q8X', 'W', 82, '2026-06-01', 'Q8C', 'Q8S', 4, 5)");
            XElement files = Call("ExportEarlyPayin", "tcXmlfile", "q8early", "tcDpCode", "12Q8", "tnSpeedeformat", 0, "tnActualpayin", 0, "tnDirectexport", 0, "tdExecutiondate", Day,
                "tnNsdledpm", 0, "tcDepository", "CDSL", "tnTransnet", 0, "tdPreviousexecutiondate", Day, "tlPrincipaltoearlypayin", false, "tnPrefixformat", 0, "tnPhysicaltransfer", 0,
                "tnEasiformat", 0, "tnDailyscripmaster", 0, "tdTransactiondate", Day, "tnSLBMrevpaying", 0, "tcDematsettlementfilter", "Q8X|N|82,Q8X|W|82", "tcExchange", "Q8X");
            // Only the book N file is checked by name; it is the first ZipName found anywhere in
            // the reply.
            Assert.Equal("q8early_N_82.txt", ZipName(files));
            // The file content is read back through GetNotionalfile instead of a download; the
            // line carries quantity 4 from the book N sale, with 12Q8 in both DP fields and
            // beneficiary C1.
            Assert.Equal("01062026,12Q8,12Q8,C1,,4.0000,82", Call("GetNotionalfile", "filename", "q8early_N_82.txt").Value("GetNotionalfileResult").Trim());
        }
    }
}
