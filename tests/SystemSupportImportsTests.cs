/*
 * Exercises the import, close-out, pledge, product-code, carry-forward and report operations of
 * the SystemSupport service against a small seeded book for exchange Z4X, group Z4G and settlement
 * 7. The constructor, which xUnit runs before every test, clears all Z4 rows and seeds two
 * clients, one scrip, settlements 7 and 8 and six trades. Tests then upload pipe-separated files
 * through F or Site.Upload and pass their names to the operations. Call always sends the login,
 * and Read returns a downloaded file trimmed.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using Xunit;
using L = System.Collections.Generic.List<Model.ExchSpanMarginSC>;

namespace Tests
{
    public class SystemSupportImportsTests
    {
        const string Svc = "Services/SystemSupport.svc";
        static readonly DateTime D = new DateTime(2026, 6, 5);
        static System.Xml.Linq.XElement Call(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a);
        static string Read(string f) => System.IO.File.ReadAllText(Site.DownloadFile(f)).Trim();
        /// <summary>
        /// Every file made here is uploaded as Z4 plus the suffix, which is the name FileImpExpstat
        /// reports later, and it is wrapped as one selected entry for settlement 7 dated D.
        /// </summary>
        static L F(string f, params string[] l) => new L { new ExchSpanMarginSC { Nselect = true, EXCHCODE = "Z4X", GROUPCODE = "Z4G", VALLAN = 7, NEWFILENAME = Site.Upload("Z4" + f, l), DOPDATE = D } };

        public SystemSupportImportsTests()
        {
            // Each '|' group names a column first and then the tables cleaned on that column, so
            // the first group deletes clientcode like 'Z4%' from five tables.
            foreach (string t in ("clientcode dematinout closeout trades clientmaster receiptrequest|schemecode navrate|internalcode derivativemaster" +
                "|exchangecode exchangetrade illiquidscrip exposuremargin settlementmaster exchangeimport fileimpexp terminalmaster scripmaster").Split('|'))
                foreach (string x in t.Split(' ').Skip(1))
                    Site.Sql("delete from " + x + " where " + t.Split(' ')[0] + " like 'Z4%'");
            // Trade dates are 31 May plus d. Z4C1 buys 10 at 120 on 4 June, sells 4 at 125 on 5
            // June and buys 1 at 115 on 3 June, netting 7 in settlement 7. Z4C2 nets 0 there and
            // buys 5 in settlement 8 on 6 June.
            Site.Sql(@"insert into clientmaster (firmnumber, clientcode, clientname, branchcode) values ('01','Z4C1','Z4 One','Z4B'), ('01','Z4C2','','Z4Y');
insert into scripmaster values ('Z4S','Z4 Scrip','INEZ4','Z4X'); insert into settlementmaster values ('01','Z4X','Z4G',7,'2026-06-01','2026-06-05'), ('01','Z4X','Z4G',8,'2026-06-06','2026-06-09');
insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate) select '01', 'Z4X', 'Z4G', s, date '2026-05-31' + d, c, 'Z4S', q, r
 from (values (7,4,'Z4C1',10,120), (7,5,'Z4C1',-4,125), (7,3,'Z4C1',1,115), (7,4,'Z4C2',3,120), (7,4,'Z4C2',-3,120), (8,6,'Z4C2',5,130)) v(s,d,c,q,r)");
        }

        [Fact]
        public void ExchangeImports()
        {
            // Option Z4 names its file with a DDMMYYYY pattern, which the status check expects to
            // be filled from D as 05062026.
            Site.Sql("insert into exchangeimport values ('01','Z4','Z4X','Z4G','','Z4T_DDMMYYYY'), ('01','Z4N','Z4X','','','Z4N')");
            Assert.Single(Call("GetExchDet", "OptionName", "Z4").Unzip<DataTable>("GetExchDetResult").Rows);
            var f = Call("getImportExchangeTransdate", "tdTransactiondate", D, "OptionName", "Z4").Unzip<L>("getImportExchangeTransdateResult");
            // Two lines are written under the name the service chose, which matches the rowsread
            // of 2 for Z4T_05062026.
            Site.Upload(f[0].NEWFILENAME, "Z4C1|Z4S|1|1", "Z4C2|Z4S|1|1");
            Call("ImportExchange", "lstExch", f);
            Call("ImportBenTransction", "tdTransDate", D, "lstExch", F("b", "Z4C1|Z4S|C|25"));
            Call("ImportPoolTransction", "tdTransDate", D, "lstExch", F("p", "Z4C2|Z4S|D|5"));
            Call("ImportIlliquid", "lstExch", F("i", "Z4S"), "dtTransaction", D);
            Call("ImportNavDetails", "lstExch", F("n", "Z4N|F|1"));
            Call("ImportExposureMargin", "lstExch", F("e", "Z4S|3.5"), "tdTransactiondate", D);
            Call("getSettleMastImport", "lstExch", F("s", "Z4H|5|1/6/2026|9/6/2026||"));
            Call("TerminalUpdate", "lstExch", F("t", "Z4T|Z4C1|Z4B"));
            Call("MCXContractSC", "lstMCXContract", F("m", "Z4M|G|1|1/7/2026"));
            // Every other import got a one-line file, hence the count of 1 for each of the other
            // Z4-prefixed names.
            Assert.Equal("Z4b:1 Z4e:1 Z4i:1 Z4m:1 Z4n:1 Z4p:1 Z4s:1 Z4t:1 Z4T_05062026:2", string.Join(" ", Call("FileImpExpstat", "tnTrandatechk", 1, "tdStartdate", D, "tdEnddate", D).Unzip<DataTable>("FileImpExpstatResult").Select("filename like 'Z4%'").Select(r => r["filename"] + ":" + r["rowsread"])));
        }

        [Fact]
        public void FoCloseOut()
        {
            var r = Call("getCloseOutTranDate", "tdTransactiondate", D);
            // Only Z4C1 is expected, with a net of 10 − 4 + 1 = 7; Z4C2's buy and sell cancel out.
            Assert.Equal(7m, r.Unzip<DataTable>("getCloseOutTranDateResult").Select("clientcode like 'Z4%'").Single()["netqty"]);
            Assert.Contains(">7<", r.ToString());
            // A trade under firm 02 and one on exchange Z4Y, both for Z4C9, must stay out of the
            // close-out file, which is read as exactly one line.
            Site.Sql("insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate) values ('02','Z4X','Z4G',7,'2026-06-05','Z4C9','Z4S',1,555), ('01','Z4Y','Z4G',7,'2026-06-05','Z4C9','Z4S',1,555)");
            Call("focloseout", "_listFoclose", F("x"), "Dtransaction", D);
            // 125 is the rate of Z4C1's trade on 5 June.
            Assert.Equal("Z4C1|Z4S|-7.0000|125.0000", Read("CloseOut_Z4X_Z4G_7.txt"));
        }

        [Fact]
        public void ExpoDematAndPledge()
        {
            var f = F("pl", "Z4C1|Z4S|40", "Z4NO|Z4S|1");
            Assert.All(new[] { Call("getPledgeSetup", "_listExpoDem", f), Call("getExpoDemattrans", "_listExpoDem", f) }, r => Assert.Contains("Z4NO", r.Value("WarningMsg")));
            // Only the known client Z4C1 reaches the file, joined with its name and the scrip's
            // master values; Z4NO appears only in the warnings.
            Assert.Equal("Z4C1|Z4 One|Z4S|INEZ4|40", Read("PledgeSetup_Z4pl"));
        }

        [Fact]
        public void ProductCodesAndBfTrades()
        {
            // D minus one is 4 June, the date of Z4C1's only trade that day, hence one trade
            // updated.
            Assert.Equal("1 trade(s) updated", Call("prodCodeUpdate", "lcExch", "Z4X", "lcGroupCode", "Z4G", "lcVallan", "7", "lcOperation", "CM",
                "lcNewFile", Site.Upload("Z4pr", "Z4C1|Z4S|M"), "tdTranDate", D.AddDays(-1)).Value("prodCodeUpdateResult"));
            // The net 7 is carried into settlement 8 at (10 × 120 − 4 × 125 + 1 × 115) / 7 = 815 /
            // 7 = 116.4286.
            Assert.Equal("8|Z4C1|Z4S|7|116.4286", Call("BFTrans", "Exch", "Z4X", "GroupCode", "Z4G", "Vallan", 8, "PrevSett", 7).Value("BFTransResult"));
        }

        [Fact]
        public void RequestMis()
        {
            Site.Sql("insert into receiptrequest (firmnumber, clientcode, requestdate, amount) values ('01','Z4C1','2026-06-02',100), ('01','Z4C1','2026-07-03',9), ('01','Z4C2','2026-06-03',7)");
            // The June range and the client filter leave a single request, because the July
            // request and Z4C2's request fall outside them.
            Assert.Equal("R Z4C1 P 1 100.0000", string.Join(" ", Call("getRecReqMIS", "_RecMIS", Site.Packed("2026-06-01|2026-06-30|Z4C1"))
                .Unzip<DataTable>("getRecReqMISResult").Rows.Cast<DataRow>().Single().ItemArray));
        }

        [Fact]
        public void MasterFileAndDalbedorText()
        {
            Call("GetMasterFileTransmissionUpdate", "vMasterFileTransmissionPara", new MasterFileTransmissionPara { BranchCode = "Z4B", FromDate = D, ToDate = DateTime.Today, FileName = "Z4m.csv" });
            Assert.Equal(2, Read("Z4m.csv").Split('\n').Length);
            var text = Call("ServiceGetdatEdelwise", "startdate", D.AddDays(-1), "enddate", D, "option", "TRADES").Value("ServiceGetdatEdelwiseResult");
            // The range starts on 4 June, so the 4 June trade is included and the 3 June trade at
            // 115 is not.
            Assert.Contains("2026-06-04|Z4C1|Z4S|10|120", text);
            Assert.DoesNotContain("|115", text);
        }
    }
}
