using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    public class PoaTransferE4Tests
    {
        static XElement Call(string op, params object[] args) => Site.Call("Service/DayToDayService.svc", op, Site.Login(), args);

        static DataRow[] Rows(XElement response, string name) => response.Unzip<DataTable>(name)?.Rows.Cast<DataRow>().ToArray() ?? new DataRow[0];

        static string Upload(string name, string line)
        {
            File.WriteAllText(Site.DownloadFile(name), line);
            return name;
        }

        static readonly DateTime Day = new DateTime(2026, 6, 3);

        /// <summary>POA clients: E4A bought 10 E4S (settlement 200) and sold them in 201; E4B bought 10 at 100 and owes 500.</summary>
        static void Setup()
        {
            Site.Sql("delete from trades where clientcode like 'E4%'; delete from ledger where clientcode like 'E4%'; delete from poatransfer where clientcode like 'E4%'; " +
                "delete from clientdpaccount where clientcode like 'E4%'; delete from clientmaster where clientcode like 'E4%'; delete from scripmaster where scripcode = 'E4S'");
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
            DataRow row = Rows(Call("poatomarketinstruction", "tcDematsettlementfilter", "E4X|N|201", "tdPoadate", Day), "poatomarketinstructionResult").Single();
            Assert.Equal("E4A 10", row["clientcode"] + " " + ((decimal)row["transferqty"]).ToString("0"));
            string file = Upload("e4payin.txt", "E4X|N|201|E4A|E4S|10");
            Assert.Equal("1 pay-in(s) marked moved", Call("setPoastkupdate", "tcPoaxmlfile", file, "tdPoadate", Day).Value("setPoastkupdateResult"));
            XElement export = Call("poaExport", "tcPoaFile", file, "tdExecutiondate", Day, "tnDirectAPI", 1);
            Assert.Contains("not sent", export.Value("WarningMsg"));
            Assert.Equal("E4BENA INE4S", string.Join(" ", Rows(export, "loGrid").Select(r => r["beneficiaryid"] + " " + r["isin"])));
            Assert.Equal("CSV", Call("getDospoatomarketinstruction", "tdPoadate", Day, "tcfilename", "e4slip.csv").Value("p_OutputType"));
        }

        [Fact]
        public void ClientInDebitMovesItsStockToTheBeneficiary()
        {
            Setup();
            Assert.Equal(5m, Rows(Call("Poabenformula", "tdFinupto", Day), "PoabenformulaResult").Single(r => (string)r["clientcode"] == "E4B")["transferqty"]);
            XElement instruction = Call("poatobeninstruction", "tdPoadate", Day);
            string file = instruction.Value("XmlFileName");
            Assert.Contains("|||E4B|E4S|5", File.ReadAllText(Site.DownloadFile(file)));
            Call("PoatoBenSave", "tcPoaxmlfile", file, "tdPoadate", Day, "tcMachineIP", "10.0.0.4", "tdExecutiondate", Day);
            Assert.Equal("5 10.0.0.4", Site.Sql("select round(quantity) || ' ' || machineip from poatransfer where clientcode = 'E4B' and kind = 'B'").Rows[0][0]);
            Assert.Contains("5 E4S moved", (string)Rows(Call("poatobenSms", "tcPoabenXmlfile", file), "poatobenSmsResult").Single(r => (string)r["clientcode"] == "E4B")["message"]);
        }

        [Fact]
        public void HoldingMovedToNbfcIsRecordedAndGone()
        {
            Setup();
            Assert.Equal(10m, Rows(Call("poatonbfcinstruction", "tdPoadate", Day, "tnBenapprovedscrips", 1), "poatonbfcinstructionResult").Single(r => (string)r["clientcode"] == "E4B")["transferqty"]);
            Assert.Equal("1 holding(s) moved to the NBFC", Call("poatonbfcUpdation", "tcFilePOAtoNBFC", Upload("e4nbfc.txt", "|||E4B|E4S|10"), "tcExchCode", "E4X", "tcBookType", "N", "tnVallan", 202,
                "tdTranDate", Day, "tcBendpid", "IN9").Value("poatonbfcUpdationResult"));
            Assert.Equal("202 IN9", Site.Sql("select settlementno || ' ' || targetdpid from poatransfer where clientcode = 'E4B' and kind = 'N'").Rows[0][0]);
            Assert.DoesNotContain(Rows(Call("poaofftobeninstruction", "tdPoadate", Day), "poaofftobeninstructionResult"), r => (string)r["clientcode"] == "E4B");
        }

        [Fact]
        public void PledgeRequestSavedLeavesTheRestFree()
        {
            Setup();
            DateTime.ParseExact(Call("getPledgeExecutiondt").Value("getPledgeExecutiondtResult"), "dd/MM/yyyy", null);
            Assert.Equal("1 pledge request(s) saved", Call("UpdatePoatoMarginPledge", "tcPledgeeDpid", "IN5", "tcMarginreqfile", Upload("e4pledge.txt", "|||E4B|E4S|4"), "tdExecutiondate", Day)
                .Value("UpdatePoatoMarginPledgeResult"));
            Assert.Equal(6m, Rows(Call("getPoatoMarginPledge", "tcClientfilter", "E4B", "tdMarketdate", Day), "getPoatoMarginPledgeResult").Single()["holding"]);
            Assert.Equal("1 position(s) squared off", Call("OTPNonConfSqOffsave", "tcSebimtfxmlfile", Upload("e4sq.txt", "E4B|E4S|6|100"), "tdTransactiondate", Day, "tcSqExchangecode", "E4X",
                "tcSqBooktypecode", "N", "tnSqSettlement", 203).Value("OTPNonConfSqOffsaveResult"));
        }
    }
}
