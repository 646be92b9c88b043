/*
 * Tests the DayToDayService power-of-attorney transfers of demat stock: pay-in to the market for
 * sellers, moves to the beneficiary account for clients in debit, moves to an NBFC, and margin
 * pledges with square-off. Setup rebuilds two clients with POA accounts, one scrip, their trades
 * and a ledger debit. Each test then calls a list operation, feeds a one-line file back to a save
 * operation, and checks the recorded rows or the changed list. Get and Set wrap Call for table and
 * string results named after the operation.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    public class PoaTransferTests
    {
        static XElement Call(string op, params object[] args) => Site.Call("Service/DayToDayService.svc", op, Site.Login(), args);

        /// <summary>
        /// When Unzip yields null, an empty array is returned instead, so Single and DoesNotContain
        /// still work on an empty result.
        /// </summary>
        static DataRow[] Rows(XElement response, string name) => response.Unzip<DataTable>(name)?.Rows.Cast<DataRow>().ToArray() ?? new DataRow[0];

        static DataRow[] Get(string op, params object[] args) => Rows(Call(op, args), op + "Result");

        static string Set(string op, params object[] args) => Call(op, args).Value(op + "Result");

        /// <summary>
        /// Picks the one row for E4B and throws if that client is missing or repeated.
        /// </summary>
        static DataRow E4B(DataRow[] rows) => rows.Single(r => (string)r["clientcode"] == "E4B");

        /// <summary>
        /// Writes the single line into the download folder and returns just the name, which the
        /// service operations take.
        /// </summary>
        static string Upload(string name, string line) { File.WriteAllText(Site.DownloadFile(name), line); return name; }

        static DateTime Day = new DateTime(2026, 6, 3);

        // POA clients: E4A sells in 201 the 10 E4S it bought; E4B has 10 at 100, owes 500
        static void Setup()
        {
            // Removes every E4 client row from five tables, plus the E4S scrip, so each test
            // starts from the same data.
            Site.Sql(string.Concat(new[] { "trades", "ledger", "poatransfer", "clientdpaccount", "clientmaster" }.Select(t => "delete from " + t + " where clientcode like 'E4%';")) + "delete from scripmaster where scripcode = 'E4S'");
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'E4A', 'A'), ('01', 'E4B', 'B'); " +
                "insert into clientdpaccount (firmnumber, clientcode, dpid, beneficiaryid, isdefault, poa) values ('01', 'E4A', 'IN1', 'E4BENA', true, true), ('01', 'E4B', 'IN1', 'E4BENB', true, true); " +
                "insert into scripmaster (scripcode, scripname, isin, nbfcapproved) values ('E4S', 'S', 'INE4S', true); insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-06-01', 'E4B', 500); " +
                "insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'E4X', 'N', 200, '2026-06-01', 'E4A', 'E4S', 10, 100), " +
                "('01', 'E4X', 'N', 201, '2026-06-02', 'E4A', 'E4S', -10, 100), ('01', 'E4X', 'N', 200, '2026-06-01', 'E4B', 'E4S', 10, 100)");
        }

        [Fact]
        public void SellerWithStockGetsOnePayinInstruction()
        {
            Setup();
            // Only E4A sells in settlement 201, so a single pay-in row for its 10 shares is
            // expected.
            DataRow row = Get("poatomarketinstruction", "tcDematsettlementfilter", "E4X|N|201", "tdPoadate", Day).Single();
            Assert.Equal("E4A 10", row["clientcode"] + " " + ((decimal)row["transferqty"]).ToString("0"));
            // The file line is 'exchange|book|settlement|client|scrip|quantity'.
            string file = Upload("e4payin.txt", "E4X|N|201|E4A|E4S|10");
            Assert.Equal("1 pay-in(s) marked moved", Set("setPoastkupdate", "tcPoaxmlfile", file, "tdPoadate", Day));
            // With the direct API flag set, the export warns that nothing was sent and still
            // returns the grid of beneficiary and ISIN.
            XElement export = Call("poaExport", "tcPoaFile", file, "tdExecutiondate", Day, "tnDirectAPI", 1);
            Assert.Contains("not sent", export.Value("WarningMsg"));
            Assert.Equal("E4BENA INE4S", string.Join(" ", Rows(export, "loGrid").Select(r => r["beneficiaryid"] + " " + r["isin"])));
            Assert.Equal("CSV", Call("getDospoatomarketinstruction", "tdPoadate", Day).Value("p_OutputType"));
        }

        [Fact]
        public void ClientInDebitMovesItsStockToTheBeneficiary()
        {
            Setup();
            // E4B owes 500 and its E4S holding is at 100, so 500 ÷ 100 = 5 shares are due to move.
            Assert.Equal(5m, E4B(Get("Poabenformula", "tdFinupto", Day))["transferqty"]);
            string file = Call("poatobeninstruction", "tdPoadate", Day).Value("XmlFileName");
            Assert.Contains("|||E4B|E4S|5", File.ReadAllText(Site.DownloadFile(file)));
            Call("PoatoBenSave", "tcPoaxmlfile", file, "tdPoadate", Day, "tcMachineIP", "10.0.0.4");
            // Two copies are asked for, so the beneficiary line appears twice in the slip.
            string slip = File.ReadAllText(Site.DownloadFile(Call("getDospoatobeninstruction", "tdPoadate", Day, "tncopies", 2, "tcfilename", "E4Slip.csv").Element("getDospoatobeninstructionResult").Elements().First().Value));
            Assert.Equal(2, slip.Split('\n').Count(l => l.Contains("E4BENB")));
            // Once the save has recorded the move, nothing further is due for E4B.
            Assert.Equal(0m, E4B(Get("Poabenformula", "tdFinupto", Day))["transferqty"]);
            // The transfer record keeps the quantity and the machine address passed to the save.
            Assert.Equal("5 10.0.0.4", Site.Sql("select round(quantity) || ' ' || machineip from poatransfer where clientcode = 'E4B' and kind = 'B'").Rows[0][0]);
            Assert.Contains("5 E4S moved", (string)E4B(Get("poatobenSms", "tcPoabenXmlfile", file))["message"]);
        }

        [Fact]
        public void HoldingMovedToNbfcIsRecordedAndGone()
        {
            Setup();
            // E4S is inserted with nbfcapproved set, and the whole holding of 10 is expected to be
            // eligible.
            Assert.Equal(10m, E4B(Get("poatonbfcinstruction", "tdPoadate", Day, "tnBenapprovedscrips", 1))["transferqty"]);
            Assert.Equal("1 holding(s) moved to the NBFC", Set("poatonbfcUpdation", "tcFilePOAtoNBFC", Upload("e4nbfc.txt", "|||E4B|E4S|10"), "tcExchCode", "E4X", "tcBookType", "N", "tnVallan", 202,
                "tdTranDate", Day, "tdPoadate", Day, "tcBendpid", "IN9"));
            // The NBFC move is recorded with the settlement and target DP passed in.
            Assert.Equal("202 IN9", Site.Sql("select settlementno || ' ' || targetdpid from poatransfer where clientcode = 'E4B' and kind = 'N'").Rows[0][0]);
            // Once moved, E4B no longer appears in the off-to-beneficiary list.
            Assert.DoesNotContain(Get("poaofftobeninstruction", "tdPoadate", Day), r => (string)r["clientcode"] == "E4B");
        }

        [Fact]
        public void PledgeRequestSavedLeavesTheRestFree()
        {
            Setup();
            // The execution date comes back as a two-digit day and month with a four-digit year
            // starting 20.
            Assert.Matches(@"^\d\d/\d\d/20\d\d$", Set("getPledgeExecutiondt"));
            Assert.Equal("1 pledge request(s) saved", Set("UpdatePoatoMarginPledge", "tcPledgeeDpid", "IN5", "tcMarginreqfile", Upload("e4pledge.txt", "|||E4B|E4S|4")));
            // Pledging 4 of E4B's 10 shares leaves a holding of 6.
            Assert.Equal(6m, Get("getPoatoMarginPledge", "tcClientfilter", "E4B", "tdMarketdate", Day).Single()["holding"]);
            // Squaring off those 6 at 100 closes one position.
            Assert.Equal("1 position(s) squared off", Set("OTPNonConfSqOffsave", "tcSebimtfxmlfile", Upload("e4sq.txt", "E4B|E4S|6|100"), "tdTransactiondate", Day, "tcSqExchangecode", "E4X",
                "tcSqBooktypecode", "N", "tnSqSettlement", 203));
        }
    }
}
