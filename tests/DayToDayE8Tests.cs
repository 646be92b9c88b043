using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class DayToDayE8Tests
    {
        static readonly DateTime Day = new DateTime(2026, 12, 7);

        static XElement Call(string operation, params object[] args)
        {
            return Site.Call("Service/DayToDayService.svc", operation, Site.Login(), args);
        }

        static string Said(string operation, params object[] args)
        {
            return Call(operation, args).Value(operation + "Result");
        }

        static DataRow[] Rows(string operation, params object[] args)
        {
            DataTable table = Call(operation, args).Unzip<DataTable>(operation + "Result");
            return table == null ? new DataRow[0] : table.Rows.Cast<DataRow>().ToArray();
        }

        static string Upload(string name, params object[] lines)
        {
            File.WriteAllLines(Site.DownloadFile(name), lines.Select(Convert.ToString));
            return name;
        }

        static int Instruction(string kind, string status, string more = "")
        {
            return (int)Site.Sql("insert into dpinstruction (firmnumber, kind, status, clientcode, scripcode, quantity, depository, serialno, executiondate) " +
                "values ('01', :k, :s, 'E8A', 'E8S', 10, 'NSDL', 5, '2026-12-07') returning instructionid", ":k", kind, ":s", status).Rows[0][0];
        }

        static void Clear(string more = "")
        {
            Site.Sql("delete from dpinstruction where clientcode like 'E8%'; delete from dematinout where clientcode like 'E8%'; delete from ledger where clientcode like 'E8%'; " + more);
        }

        [Fact]
        public void UnpledgeRequest()
        {
            Clear("delete from pledgestock where clientcode = 'E8A'; insert into pledgestock (firmnumber, pledgecode, clientcode, scripcode, quantity) values ('01', 'E8P', 'E8A', 'E8S', 50)");
            Assert.Equal("1 unpledge request(s) saved", Said("SavepledgeSummaryDetails", "fileName", Upload("e8unp", "E8A|E8S|E8P|20")));
            var filter = new modPledgeRequestparam { FromDate = DateTime.Today, ToDate = DateTime.Today, ClientCode = "E8A" };
            int id = (int)Rows("getUnpledgeReqDetails", "param", filter).Single()["instructionid"];
            Assert.Equal(30m, Rows("getpledgeSummaryDetails", "param", filter).Single()["available"]);
            Assert.Equal("1 unpledge request(s) updated", Said("UpdateUnpledgerequest", "fileName", Upload("e8upd", id + "|15|2026-12-09")));
            Assert.Equal(15m, Rows("GetPledgeDetails", "tcoption", "U").Single(r => (int)r["instructionid"] == id)["quantity"]);
            Assert.Equal("1 response(s) recorded", Said("SavePledgeResponce", "fileName", Upload("e8resp", id + "|PSN8|A")));
            Assert.Equal("A PSN8", string.Join(" ", Rows("getUnpledgeReqDetails", "param", filter).Single().ItemArray.Skip(7)));
        }

        [Fact]
        public void StockTransfer()
        {
            Clear("insert into dematinout (firmnumber, exchangecode, booktypecode, settlementno, transdate, clientcode, scripcode, trantype, quantity) values ('01', 'E8X', 'N', 81, '2026-12-07', 'E8A', 'E8S', 'I', 40)");
            var param = new InsertStockTransferparam { ExchangeCode = "E8X", BookTypeCode = "N", SettlementNo = 81, ToSettlementNo = 82, TransDate = Day, ClientCode = "E8A" };
            Assert.Equal(40m, Rows("getInsertStockDetails", "param", param).Single()["quantity"]);
            var line = new InsertStockDetails { ClientCode = "E8A", ToClientCode = "E8B", ScripCode = "E8S", Quantity = 25 };
            var grid = new[] { 10m, 15m }.Select(q => new DematshareInOutEditDetZoom { TransId = 1, Quantity = q, DpId = "IN8", BeneficiaryId = "B" + q }).ToList();
            Assert.Equal("1 stock transfer(s) saved", Said("SaveInsertStockDetails", "lstInsertStockDetails", new[] { line }.ToList(), "listallocategrid", grid, "param", param));
            Assert.Equal(15m, Rows("getInsertStockDetails", "param", param).Single()["quantity"]);
            DataRow moved = Rows("getDeleteStockTransfer", "nAngleselection", 1, "cDematsettlementfilter", "81", "dStartdate", Day, "dEnddate", Day, "cScripfilter", "").Single();
            Assert.Equal("E8B 82", moved["toclientcode"] + " " + moved["tosettlementno"]);
            Assert.Equal("1 stock transfer(s) deleted", Said("setDeleteStockTransfer", "cTradexmlfile", Upload("e8del", moved["transid"])));
            Assert.Equal(0L, Site.Sql("select count(*) from dematinout where kind = 'T' and clientcode like 'E8%'").Rows[0][0]);
        }

        [Fact]
        public void ExecutionDate()
        {
            Clear();
            int id = Instruction("P", "R");
            Instruction("Q", "R");
            var args = new object[] { "tcDepository", "NSDL", "tcExchangecode", "", "tnEntireserialno", 0, "tnStartserialno", 1, "tnEndserialno", 9, "tdOldExecutiondate", Day,
                "tnOnlybentoclient", 0, "tnPledgeinstruction", 1, "tnEntirebatch", 1, "tnStartbatchnumber", 0, "tnEndbatchnumber", 0 };
            Assert.Equal(id, Rows("GetChangeExecdateDet", args).Single()["instructionid"]);
            Assert.Equal("true", Said("SaveChangeExecDate", "tdNewExecutiondate", Day.AddDays(2), "FileName", Upload("e8exec", id), "tnPledgeinstruction", 1, "tcOptionType", "", "tcCurrentstatus", "R"));
            Assert.Equal(Day.AddDays(2), Site.Sql("select executiondate from dpinstruction where instructionid = :i", ":i", id).Rows[0][0]);
        }

        [Fact]
        public void PledgeCharges()
        {
            Clear();
            Instruction("P", "A");
            Instruction("U", "A");
            XElement detail = Call("getPledgeChargesDetail");
            Assert.Equal(2L, detail.Unzip<DataTable>("getPledgeChargesDetailResult").Rows.Cast<DataRow>().Single(r => (string)r["clientcode"] == "E8A")["instructions"]);
            var param = new WriteOffExProcParam { FromDate = Day, ToDate = Day, VoucherDate = Day, ClientCode = "E8A", AccountCode = "E8CHG", ChargeRate = 12.5m };
            Assert.Equal("25.0000 -25.0000", string.Join(" ", Rows("ExProcPldgeeCharges", "vGetWriteOffExProcExeParm", param).Select(r => r["amount"])));
            Assert.Empty(Rows("ExProcPldgeeCharges", "vGetWriteOffExProcExeParm", param));
        }

        [Fact]
        public void CustodialPoaRequest()
        {
            Clear("delete from trades where clientcode = 'E8A'; update clientmaster set poa = true where clientcode = 'E8A'; " +
                "insert into clientmaster (firmnumber, clientcode, clientname, poa) values ('01', 'E8A', 'E8 client', true) on conflict do nothing; " +
                "insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'E8X', '2026-12-07', 'E8A', 'E8S', -10, 50); " +
                "insert into dematinout (firmnumber, transdate, clientcode, scripcode, trantype, quantity) values ('01', '2026-12-01', 'E8A', 'E8S', 'I', 8)");
            DataRow due = Rows("getCustodialTradesPOARequest", "dPOADate", Day, "cScripfilter", "E8S", "tdFinancedate", Day, "cCutOffTime", "", "OptionName", "", "dEndDate", Day).Single();
            Assert.Equal("10.0000 8.0000", due["soldqty"] + " " + due["heldqty"]);
            Assert.Equal("1 non-POA request(s) saved", Said("setCustodialTradesPOARequest", "tcPoaxmlfile", Upload("e8poa", "E8A|E8S|E8X|8|50"), "tdPoadate", Day, "cCutOffTime", "15:00", "IsNonPOA", true));
            Assert.Equal(400m, Rows("CheckLedgerBalance", "cClientCode", "E8A", "IsCheckLedgerBalance", true, "cOptionType", "").Single()["blocked"]);
            Assert.Equal(400m, Rows("GetNonPOABlockFunds").Single(r => (string)r["clientcode"] == "E8A")["blocked"]);
            Assert.Single(Rows("setOfferForSaleRequest", "tcPoaxmlfile", Upload("e8ofs", "E8A|E8S|5|51"), "tdPoadate", Day, "vExchangeCode", "E8X", "vOptionType", ""));
            Call("OfferForSellExport", "dPOADate", Day, "cScripfilter", "E8S", "vExchangeCode", "E8X", "vExchangeOperation", "");
            Assert.Contains("E8A,E8S,E8X,5.0000,51.0000", File.ReadAllText(Site.DownloadFile("OFS_E8X_20261207.csv")));
        }

        [Fact]
        public void JvReversal()
        {
            Clear("insert into ledger (firmnumber, voucherno, vouchertype, voucherdate, clientcode, amount) values ('01', 'JV8801', 'JV', '2026-12-01', 'E8A', 70), ('01', 'JV8801', 'JV', '2026-12-01', 'E8B', -70)");
            XElement reply = Call("GetJvForReversalFinance", "tcStartJvnumber", "8801", "tcEndJvnumber", "8801", "tdTransactiondate", Day, "tcSeriestag", "R", "tcNarrationline1", "E8 reversal");
            Assert.Equal("RJV8801 E8A -70.0000", string.Join(" ", reply.Unzip<DataTable>("GetJvForReversalFinanceResult").Rows[0].ItemArray.Where(v => !(v is DateTime) && (string)v.ToString() != "E8 reversal")));
            Assert.Equal(0m, Site.Sql("select sum(amount) from ledger where clientcode = 'E8A'").Rows[0][0]);
            Assert.NotNull(reply.Element("vFileDetail").Value);
        }

        [Fact]
        public void Ipv()
        {
            Clear("delete from ipvdetail where clientcode = 'E8A'");
            DataRow saved = Rows("SetIpvDetails", "dStartDate", Day, "dEndDate", Day, "cClientCode", "E8A", "cFileName", Upload("e8ipv", "E8A|2026-12-07|Done|98800")).Single();
            Assert.Equal("Done", saved["status"]);
            Assert.Equal("98800", Rows("GetIpvDetails", "dStartDate", Day, "dEndDate", Day, "cClientCode", "E8A", "cStatus", "Done").Single()["mobileno"]);
            Assert.Equal("E8A", Rows("GetIpvDocumentDetails", "dReceiptDate", Day, "cClientCode", "", "cMobileNo", "98800", "cDocumentType", "IPV", "cStatus", "").Single()["clientcode"]);
        }
    }
}
