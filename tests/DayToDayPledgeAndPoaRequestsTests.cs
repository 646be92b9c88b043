/*
 * Tests pledge, unpledge, stock transfer, POA, JV reversal and IPV operations of DayToDayService.
 * Make seeds a single DP instruction for client E8A after running any extra SQL, and returns its
 * id. Up writes one line to the shared upload file "e8". Each test calls an operation and checks
 * one value from the text or table it returns.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class DayToDayPledgeAndPoaRequestsTests
    {
        static readonly DateTime Day = new DateTime(2026, 12, 7);

        /// <summary>
        /// args is passed through as an array, as Said and Rows hand on their own params arrays.
        /// </summary>
        static System.Xml.Linq.XElement Call(string op, object[] args) => Site.Call("Service/DayToDayService.svc", op, Site.Login(), args);

        static string Said(string op, params object[] args) => Call(op, args).Value(op + "Result");

        static DataRow[] Rows(string op, params object[] args) => Call(op, args).Unzip<DataTable>(op + "Result").Select();

        /// <summary>
        /// Every call overwrites the same file "e8", so each upload has to be used before the next
        /// Up. Taking an object lets an id be written directly.
        /// </summary>
        static string Up(object line)
        {
            File.WriteAllText(Site.DownloadFile("e8"), line + "");
            return "e8";
        }

        /// <summary>
        /// The instruction is inserted after the deletes and the extra SQL in more, so rows seeded
        /// by more survive. Every dpinstruction row is removed, not only E8A's, which makes the
        /// returned id the only instruction.
        /// </summary>
        static int Make(string kind, string status, string more = "")
        {
            return (int)Site.Sql("delete from dpinstruction; delete from dematinout where clientcode = 'E8A'; delete from ledger where clientcode = 'E8A'; " + more +
                "; insert into dpinstruction (firmnumber, kind, status, clientcode, scripcode, quantity, serialno, executiondate) " +
                "values ('01', :k, :s, 'E8A', 'E8S', 10, 5, '2026-12-07') returning instructionid", ":k", kind, ":s", status).Rows[0][0];
        }

        [Fact]
        public void UnpledgeRequest()
        {
            Make("Q", "A");
            Said("SavepledgeSummaryDetails", "fileName", Up("E8A|E8S|E8P|20"));
            // The filter uses today rather than Day, which the test relies on to find the request
            // just saved.
            int id = (int)Rows("getUnpledgeReqDetails", "param", new modPledgeRequestparam { FromDate = DateTime.Today, ToDate = DateTime.Today }).Single()["instructionid"];
            // The line is "instructionid|quantity", and it changes the unpledge quantity from 10
            // to 15.
            Said("UpdateUnpledgerequest", "fileName", Up(id + "|15"));
            Assert.Equal(15m, Rows("GetPledgeDetails", "tcoption", "U").Single()["quantity"]);
            Assert.Equal("1 response(s) recorded", Said("SavePledgeResponce", "fileName", Up(id + "|PSN8|A")));
        }

        [Fact]
        public void StockTransfer()
        {
            Make("Q", "R", "insert into dematinout (firmnumber, exchangecode, booktypecode, settlementno, transdate, clientcode, scripcode, trantype, quantity) values ('01', 'E8X', 'N', 81, '2026-12-07', 'E8A', 'E8S', 'I', 40)");
            var param = new InsertStockTransferparam { ExchangeCode = "E8X", BookTypeCode = "N", SettlementNo = 81, ToSettlementNo = 82 };
            // The transfer of 25 shares is allocated across two rows of 10 and 15 taken from
            // transaction 1.
            Said("SaveInsertStockDetails", "lstInsertStockDetails", new[] { new InsertStockDetails { ClientCode = "E8A", ToClientCode = "E8B", ScripCode = "E8S", Quantity = 25 } }.ToList(), "listallocategrid", new[] { 10m, 15m }.Select(q => new DematshareInOutEditDetZoom { TransId = 1, Quantity = q }).ToList(), "param", param);
            Assert.Equal(15m, Rows("getInsertStockDetails", "param", param).Single()["quantity"]);
            DataRow moved = Rows("getDeleteStockTransfer", "nAngleselection", 1, "cDematsettlementfilter", "81").Single();
            Assert.Equal("3 stock transfer row(s) deleted", Said("setDeleteStockTransfer", "cTradexmlfile", Up(moved["transid"])));
        }

        [Fact]
        public void ExecutionDate()
        {
            int id = Make("P", "R");
            // Serial number 5 lies in the range 1–9, and Day is the execution date Make stored.
            Assert.Equal(id, Rows("GetChangeExecdateDet", "tnStartserialno", 1, "tnEndserialno", 9,
                "tdOldExecutiondate", Day, "tnPledgeinstruction", 1, "tnEntirebatch", 1).Single()["instructionid"]);
            Assert.Equal("true", Said("SaveChangeExecDate", "tdNewExecutiondate", Day.AddDays(2), "FileName", Up(id), "tnPledgeinstruction", 1, "tcCurrentstatus", "R"));
        }

        [Fact]
        public void PledgeCharges()
        {
            Make("P", "A");
            var param = new WriteOffExProcParam { ToDate = Day, VoucherDate = Day, AccountCode = "E8C", ChargeRate = 12.5m };
            // Row 1 of the result is expected to hold the charge of -12.5, which equals
            // ChargeRate.
            Assert.Equal(-12.5m, Rows("ExProcPldgeeCharges", "vGetWriteOffExProcExeParm", param)[1]["amount"]);
        }

        [Fact]
        public void CustodialPoaRequest()
        {
            // E8A is marked POA and sold 10 shares on Day, which the test reads back as soldqty.
            Make("Q", "R", "delete from trades where clientcode = 'E8A'; insert into clientmaster (firmnumber, clientcode, clientname, poa) values ('01', 'E8A', 'E8', true) on conflict do nothing; " +
                "insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'E8X', '2026-12-07', 'E8A', 'E8S', -10, 50)");
            Assert.Equal(10m, Rows("getCustodialTradesPOARequest", "dPOADate", Day).Single()["soldqty"]);
            // The line is client|scrip|exchange|quantity|rate, requesting 8 of the 10 sold.
            Assert.Equal("1 POA request(s) saved", Said("setCustodialTradesPOARequest", "tcPoaxmlfile", Up("E8A|E8S|E8X|8|50"), "tdPoadate", Day));
            Assert.Equal(5m, Rows("setOfferForSaleRequest", "tcPoaxmlfile", Up("E8A|E8S|5|51"), "tdPoadate", Day, "vExchangeCode", "E8X").Single()["quantity"]);
        }

        [Fact]
        public void JvReversal()
        {
            Make("Q", "R", "insert into ledger (firmnumber, voucherno, vouchertype, voucherdate, clientcode, amount) values ('01', 'JV8801', 'JV', '2026-12-01', 'E8A', 70)");
            Assert.Equal(-70m, Rows("GetJvForReversalFinance", "tcStartJvnumber", "JV8801", "tcEndJvnumber", "JV8801", "tdTransactiondate", Day).Single()["amount"]);
        }

        [Fact]
        public void Ipv()
        {
            // The line is client|date|status|mobile, and the mobile number is echoed back in the
            // result.
            Assert.Equal("98800", Rows("SetIpvDetails", "dStartDate", Day, "dEndDate", Day, "cFileName", Up("E8A|2026-12-07|Done|98800")).Single()["mobileno"]);
            Assert.Single(Rows("GetIpvDocumentDetails", "dReceiptDate", Day, "cMobileNo", "98800", "cDocumentType", "IPV"));
        }
    }
}
