using System;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class DayToDayE8Tests
    {
        static readonly DateTime Day = new DateTime(2026, 12, 7);

        static string Said(string operation, params object[] args)
        {
            return Site.Call("Service/DayToDayService.svc", operation, Site.Login(), args).Value(operation + "Result");
        }

        static DataRow[] Rows(string operation, params object[] args)
        {
            DataTable table = Site.Call("Service/DayToDayService.svc", operation, Site.Login(), args).Unzip<DataTable>(operation + "Result");
            return table == null ? new DataRow[0] : table.Select();
        }

        static string Up(string name, object line)
        {
            File.WriteAllText(Site.DownloadFile(name), line.ToString());
            return name;
        }

        static int Make(string kind, string status, string more = "")
        {
            Site.Sql("delete from dpinstruction where clientcode like 'E8%'; delete from dematinout where clientcode like 'E8%'; delete from ledger where clientcode like 'E8%'; " + more);
            return (int)Site.Sql("insert into dpinstruction (firmnumber, kind, status, clientcode, scripcode, quantity, rate, depository, serialno, executiondate) " +
                "values ('01', :k, :s, 'E8A', 'E8S', 10, 50, 'NSDL', 5, '2026-12-07') returning instructionid", ":k", kind, ":s", status).Rows[0][0];
        }

        [Fact]
        public void UnpledgeRequest()
        {
            Make("Q", "R", "delete from pledgestock where clientcode = 'E8A'; insert into pledgestock (firmnumber, pledgecode, clientcode, scripcode, quantity) values ('01', 'E8P', 'E8A', 'E8S', 50)");
            Said("SavepledgeSummaryDetails", "fileName", Up("e8u", "E8A|E8S|E8P|20"));
            var filter = new modPledgeRequestparam { FromDate = DateTime.Today, ToDate = DateTime.Today, ClientCode = "E8A" };
            int id = (int)Rows("getUnpledgeReqDetails", "param", filter).Single()["instructionid"];
            Assert.Equal("1 unpledge request(s) updated", Said("UpdateUnpledgerequest", "fileName", Up("e8u", id + "|15")));
            Assert.Equal(35m, Rows("getpledgeSummaryDetails", "param", filter).Single()["available"]);
            Said("SavePledgeResponce", "fileName", Up("e8u", id + "|PSN8|A"));
            Assert.Equal("PSN8", Rows("getUnpledgeReqDetails", "param", filter).Single()["responseref"]);
        }

        [Fact]
        public void StockTransfer()
        {
            Make("Q", "R", "insert into dematinout (firmnumber, exchangecode, booktypecode, settlementno, transdate, clientcode, scripcode, trantype, quantity) values ('01', 'E8X', 'N', 81, '2026-12-07', 'E8A', 'E8S', 'I', 40)");
            var param = new InsertStockTransferparam { ExchangeCode = "E8X", BookTypeCode = "N", SettlementNo = 81, ToSettlementNo = 82, TransDate = Day };
            var line = new InsertStockDetails { ClientCode = "E8A", ToClientCode = "E8B", ScripCode = "E8S", Quantity = 25 };
            var grid = new[] { 10m, 15m }.Select(q => new DematshareInOutEditDetZoom { TransId = 1, Quantity = q, DpId = "IN8" }).ToList();
            Said("SaveInsertStockDetails", "lstInsertStockDetails", new[] { line }.ToList(), "listallocategrid", grid, "param", param);
            Assert.Equal(15m, Rows("getInsertStockDetails", "param", param).Single()["quantity"]);
            DataRow moved = Rows("getDeleteStockTransfer", "nAngleselection", 1, "cDematsettlementfilter", "81", "dStartdate", Day, "dEnddate", Day, "cScripfilter", "").Single();
            Assert.Equal("E8B", moved["toclientcode"]);
            Assert.Equal("3 stock transfer row(s) deleted", Said("setDeleteStockTransfer", "cTradexmlfile", Up("e8d", moved["transid"])));
        }

        [Fact]
        public void ExecutionDate()
        {
            int id = Make("P", "R");
            Assert.Equal(id, Rows("GetChangeExecdateDet", "tcDepository", "NSDL", "tcExchangecode", "", "tnEntireserialno", 0, "tnStartserialno", 1, "tnEndserialno", 9, "tdOldExecutiondate", Day,
                "tnOnlybentoclient", 0, "tnPledgeinstruction", 1, "tnEntirebatch", 1, "tnStartbatchnumber", 0, "tnEndbatchnumber", 0).Single()["instructionid"]);
            Assert.Equal("true", Said("SaveChangeExecDate", "tdNewExecutiondate", Day.AddDays(2), "FileName", Up("e8x", id), "tnPledgeinstruction", 1, "tcOptionType", "", "tcCurrentstatus", "R"));
            Assert.Equal(Day.AddDays(2), Site.Sql("select executiondate from dpinstruction where instructionid = :i", ":i", id).Rows[0][0]);
        }

        [Fact]
        public void PledgeCharges()
        {
            Make("P", "A");
            Assert.Equal(1L, Rows("getPledgeChargesDetail").Single(r => (string)r["clientcode"] == "E8A")["instructions"]);
            var param = new WriteOffExProcParam { ToDate = Day, VoucherDate = Day, ClientCode = "E8A", AccountCode = "E8C", ChargeRate = 12.5m };
            Assert.Equal("12.5000 -12.5000", string.Join(" ", Rows("ExProcPldgeeCharges", "vGetWriteOffExProcExeParm", param).Select(r => r["amount"])));
            Assert.Empty(Rows("ExProcPldgeeCharges", "vGetWriteOffExProcExeParm", param));
        }

        [Fact]
        public void CustodialPoaRequest()
        {
            Make("N", "R", "delete from trades where clientcode = 'E8A'; insert into clientmaster (firmnumber, clientcode, clientname, poa) values ('01', 'E8A', 'E8', true) on conflict do nothing; " +
                "insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'E8X', '2026-12-07', 'E8A', 'E8S', -10, 50)");
            Assert.Equal(10m, Rows("getCustodialTradesPOARequest", "dPOADate", Day, "cScripfilter", "E8S", "tdFinancedate", Day, "cCutOffTime", "", "OptionName", "", "dEndDate", Day).Single()["soldqty"]);
            Assert.Equal("1 POA request(s) saved", Said("setCustodialTradesPOARequest", "tcPoaxmlfile", Up("e8p", "E8A|E8S|E8X|8|50"), "tdPoadate", Day, "cCutOffTime", "", "IsNonPOA", false));
            Assert.Equal(500m, Rows("CheckLedgerBalance", "cClientCode", "E8A", "IsCheckLedgerBalance", true, "cOptionType", "").Single()["blocked"]);
            Rows("setOfferForSaleRequest", "tcPoaxmlfile", Up("e8o", "E8A|E8S|5|51"), "tdPoadate", Day, "vExchangeCode", "E8X", "vOptionType", "");
            Said("OfferForSellExport", "dPOADate", Day, "cScripfilter", "E8S", "vExchangeCode", "E8X", "vExchangeOperation", "");
            Assert.Contains("E8A,E8S,E8X,5.0000,51.0000", File.ReadAllText(Site.DownloadFile("OFS_E8X_20261207.csv")));
        }

        [Fact]
        public void JvReversal()
        {
            Make("Q", "R", "insert into ledger (firmnumber, voucherno, vouchertype, voucherdate, clientcode, amount) values ('01', 'JV8801', 'JV', '2026-12-01', 'E8A', 70)");
            Assert.Equal("RJV8801", Rows("GetJvForReversalFinance", "tcStartJvnumber", "JV8801", "tcEndJvnumber", "JV8801", "tdTransactiondate", Day, "tcSeriestag", "R").Single()["voucherno"]);
            Assert.Equal(0m, Site.Sql("select sum(amount) from ledger where clientcode = 'E8A'").Rows[0][0]);
        }

        [Fact]
        public void Ipv()
        {
            Site.Sql("delete from ipvdetail where clientcode = 'E8A'");
            Rows("SetIpvDetails", "dStartDate", Day, "dEndDate", Day, "cClientCode", "E8A", "cFileName", Up("e8i", "E8A|2026-12-07|Done|98800"));
            Assert.Equal("98800", Rows("GetIpvDetails", "dStartDate", Day, "dEndDate", Day, "cClientCode", "E8A", "cStatus", "Done").Single()["mobileno"]);
            Assert.Equal("E8A", Rows("GetIpvDocumentDetails", "dReceiptDate", Day, "cClientCode", "", "cMobileNo", "98800", "cDocumentType", "IPV", "cStatus", "").Single()["clientcode"]);
        }
    }
}
