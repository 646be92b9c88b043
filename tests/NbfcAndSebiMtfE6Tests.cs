using System;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class NbfcAndSebiMtfE6Tests
    {
        static readonly DateTime Day = new DateTime(2026, 6, 1);

        static System.Xml.Linq.XElement Call(string operation, params object[] args)
        {
            return Site.Call("Service/DayToDayService.svc", operation, Site.Login(), args);
        }

        static DataTable Rows(string sql)
        {
            return Site.Sql(sql);
        }

        [Fact]
        public void NbfcToSecurities()
        {
            Site.Sql("delete from ledger where clientcode in ('E6C', 'E6B'); insert into multicompany values ('E6S', 'S6') on conflict do nothing; insert into clientmaster values ('01', 'E6C', 'C6') on conflict do nothing;" +
                "insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-05-01', 'E6C', -700)");
            Assert.Equal(-700m, Call("GetNBFCtoSecurity", "nbfc", new ModNBFCtoSecurities { SecuritiesFirm = "E6S", AsOnDate = Day }).Unzip<DataTable>("GetNBFCtoSecurityResult").Rows[0]["nbfcbalance"]);
            File.WriteAllText(Site.DownloadFile("e6nbfc.txt"), "E6C|650\n");
            Call("insertNBFCtoSecurity", "icimportfile", "e6nbfc.txt", "idnbfcvoucherdate", Day, "icnbfccashbank", "E6B", "icnbfcchequenumber", "41", "icsecuritiesfirmnumber", "E6S",
                "idsecuritiesvoucherdate", Day, "icsecuritiescashbank", "E6B", "NNbfcBreakupValue", 400, "NNbfcMinimumBalance", 100);
            Assert.Equal("01 E6C 400,01 E6C 200,01 E6B -600,E6S E6C -400,E6S E6C -200,E6S E6B 600", string.Join(",", Rows("select firmnumber, clientcode, amount from ledger where vouchertype like 'B_' and clientcode like 'E6%' order by entryid")
                .Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1] + " " + ((decimal)r[2]).ToString("0"))));
            var dd = Call("GetChequeDD", "tcAccounttype", "B", "tcCashbankcode", "E6B", "tcSeriescode", "");
            Assert.Equal("-600", dd.Value("cashamount"));
        }

        static void Holding(string more = "")
        {
            Site.Sql("delete from trades where clientcode = 'E6C'; delete from bentransfer where clientcode like 'E6%'; delete from sebimtfotp; delete from ledger where clientcode = 'E6C';" +
                "insert into scripmaster values ('E6X', 'X6') on conflict do nothing; insert into clientmaster (firmnumber, clientcode, clientname, branchcode, pan) values ('01', 'E6C', 'C6', 'E6R', 'P6') on conflict (firmnumber, clientcode) do update set pan = 'P6', branchcode = 'E6R';" +
                "insert into trades (firmnumber, exchangecode, tradedate, clientcode, productcode, scripcode, quantity, rate) values ('01', 'NSE', '2026-05-01', 'E6C', '96', 'E6X', 10, 50);" + more);
        }

        [Fact]
        public void NbfcToPoaAndBenToBen()
        {
            Holding();
            var param = new modNBFCtoPOAparam { ClientCode = "E6C", AsOnDate = Day };
            File.WriteAllText(Site.DownloadFile("e6poa.txt"), "E6C|E6X|4\n");
            Assert.Equal("1 NBFC to POA move(s) saved", Call("SaveNBFCtoPOA", "fileName", "e6poa.txt").Value("SaveNBFCtoPOAResult"));
            Assert.Equal(6m, Call("getNBFCtoPOAdetails", "param", param).Unzip<DataTable>("getNBFCtoPOAdetailsResult").Rows[0]["quantity"]);
            Assert.Equal(10m, Call("getBentoBendetails", "filterBranchcode", new[] { new BranchHoldDetails { BranchCode = "E6R" } }.ToList(), "param", param).Unzip<DataTable>("getBentoBendetailsResult").Rows[0]["netqty"]);
            File.WriteAllText(Site.DownloadFile("e6ben.txt"), "E6C|E6D|E6X|3|MTF\n");
            Call("SaveBentoBen", "fileName", "e6ben.txt", "tlProductwiseentry", true);
            Assert.Equal("E6C 3 MTF", Rows("select fromclient, quantity, productcode from bentransfer where clientcode = 'E6D'").Rows.Cast<DataRow>().Select(r => r[0] + " " + ((decimal)r[1]).ToString("0") + " " + r[2]).Single());
        }

        [Fact]
        public void NbfcValuationAndStrikePrice()
        {
            Holding("insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-05-01', 'E6C', 200); delete from nbfcvaluation; delete from strikeprice");
            Assert.Equal(500m, Call("RefreshNBFCValSc").Unzip<DataTable>("RefreshNBFCValScResult").Select("clientcode = 'E6C'")[0]["stockvalue"]);
            File.WriteAllText(Site.DownloadFile("e6val.txt"), "E6C|200|500\n");
            Call("NBFCDataSave", "XmlFileName", "e6val.txt");
            Assert.Equal(500m, Rows("select stockvalue from nbfcvaluation where clientcode = 'E6C'").Rows[0][0]);
            File.WriteAllText(Site.DownloadFile("e6sp.txt"), "E6X|40\n");
            Call("SaveStrikePrice", "tdTransactiondate", Day, "tXmlFilename", "e6sp.txt", "tnBonusmultiplier", 2, "tnReductionvalue", 5);
            Assert.Equal(75m, Call("RefreshStrikePrice", "tcClientfilter", "E6C", "tlIncludebf", true).Unzip<DataTable>("RefreshStrikePriceResult").Rows[0]["strikeprice"]);
        }

        [Fact]
        public void SebiMtfSquareOff()
        {
            Holding("insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-05-01', 'E6C', 400)");
            var found = Call("getSebiMtfSqrOff", "tnProductcode", 96, "tdTransactiondate", Day, "tdLedgerdate", Day, "tnManualvalfactor", 50, "tcSebimtfsqoff", "e6sq.txt");
            Assert.Equal(3m, found.Unzip<DataTable>("getSebiMtfSqrOffResult").Rows[0]["sqoffqty"]);
            var booked = Call("setSebiMtfSqrOff", "tcFileName", found.Value("tcResult"), "tcExchangecode", "NSE", "tdTransactiondate", Day, "tnProductcode", 96).Unzip<DataTable>("setSebiMtfSqrOffResult");
            Assert.Equal(-3m, booked.Rows[0]["quantity"]);
            Call("saveSEBIMtfOTP", "cTradexmlfile", "e6sq.txt", "tcMachineIP", "10.6.0.1", "_param", new ModPledOTSave { Otp = "6066", TransactionDate = Day });
            Assert.Equal("6066", Rows("select otp from sebimtfotp where clientcode = 'E6C'").Rows[0][0]);
        }

        [Fact]
        public void SebiMtfReports()
        {
            Holding("update scripmaster set mtfeligible = false where scripcode = 'E6X'; insert into productmaster values (96, 'MTF6', 'MTF') on conflict do nothing");
            var scrips = Call("NonEligibleScrips", "tnProductcode", 96, "tdTransactiondate", Day);
            Assert.Equal("X6", scrips.Unzip<DataTable>("NonEligibleScripsResult").Rows[0]["scripname"]);
            Assert.Contains("E6C,E6X,X6,10", File.ReadAllText(Site.DownloadFile(scrips.Value("tcOutputfile"))));
            Assert.Equal(10m, Call("mtfstockmovement", "tdStartdate", Day, "tdEnddate", Day, "tnAngleselection", 1, "tcClientfilter", "E6C").Unzip<DataTable>("mtfstockmovementResult").Rows[0]["opening"]);
            Assert.Equal("Not funded", Call("GetSebiMtfEnrichmentStatus", "dTransactionDate", Day, "dTminus1Date", Day, "cExchangeOperation", "").Unzip<DataTable>("GetSebiMtfEnrichmentStatusResult").Rows[0]["status"]);
        }
    }
}
