using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Model.TransactionModel;
using Xunit;

namespace Tests
{
    public class DematAndBankRecoD3Tests
    {
        static readonly DateTime Day = new DateTime(2026, 12, 5);

        static System.Xml.Linq.XElement Call(string operation, params object[] args)
        {
            return Site.Call("Service/DayToDayService.svc", operation, Site.Login(), args);
        }

        static T Rows<T>(string operation, params object[] args) where T : class
        {
            return Call(operation, args).Unzip<T>(operation + "Result");
        }

        static string Upload(string name, params object[] lines)
        {
            File.WriteAllLines(Site.DownloadFile(name), lines.Select(Convert.ToString));
            return name;
        }

        static int Demat(string kind, int settlement, decimal qty)
        {
            return (int)Site.Sql("insert into dematinout (firmnumber, kind, exchangecode, booktypecode, settlementno, transdate, clientcode, scripcode, trantype, quantity, depository, dpid) " +
                "values ('01', :k, 'D3X', 'N', :s, '2026-12-05', 'D3A', 'D3S', 'I', :q, 'CDSL', '1201') returning transid", ":k", kind, ":s", settlement, ":q", qty).Rows[0][0];
        }

        static object[] Filters(params object[] more)
        {
            return new object[] { "tdStartdate", Day, "tdEnddate", Day, "tcClientfilter", "D3A", "tchecklockstatus" }.Concat(more).ToArray();
        }

        static void Clear()
        {
            Site.Sql("delete from dematinout where clientcode = 'D3A'; delete from settlementmaster where exchangecode = 'D3X'; " +
                "insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'D3A', 'Demat D3') on conflict do nothing");
        }

        [Fact]
        public void DematShareDeletion()
        {
            Clear();
            Site.Sql("insert into settlementmaster (firmnumber, exchangecode, booktypecode, settlementno, startdate, enddate, locked) values ('01', 'D3X', 'N', 301, '2026-12-05', '2026-12-05', true)");
            int first = Demat("D", 301, 10);
            Demat("D", 302, 20);
            Assert.Equal("D3A", Rows<DataTable>("GetDematShareClientList", "tcCashstring", "301", "lcFilter", "demat d3", "OptionType", "Demat").Rows[0]["clientcode"]);
            Assert.Equal(302, Rows<DataTable>("GetDematTransactionforDelete", Filters("Y", "Option", "Demat")).Rows.Cast<DataRow>().Single()["settlementno"]);
            var picked = new[] { 301, 302 }.Select(n => new getSettlementMaster { ExchangeCode = "D3X", BookTypeCode = "N", SettlementNo = n }).ToList();
            Assert.Equal("Locked: D3X/N/301", Call("CheckSettleLock", "tcSettlementfilter", picked).Value("CheckSettleLockResult"));
            Assert.Equal("1 demat row(s) deleted", Call("DeleteDematShareDeltionFile", "lcFileName", Upload("d3del.txt", first), "tcClientCode", "D3A").Value("DeleteDematShareDeltionFileResult"));
            Assert.Equal(1, Site.Sql("select * from dematinout where clientcode = 'D3A'").Rows.Count);
        }

        [Fact]
        public void PhysicalShareDeletion()
        {
            Clear();
            Demat("D", 301, 10);
            int physical = Demat("P", 301, 5);
            var rows = Rows<DataTable>("getPhysicalSharesForDelete", "tcPhysicalsettlementfilter", "301", "tdStartdate", Day, "tdEnddate", Day, "tcClientfilter", "D3A", "tcScripfilter", "D3S");
            Assert.Equal(physical, rows.Rows.Cast<DataRow>().Single()["transid"]);
            Assert.Equal("1 physical row(s) deleted", Call("setPhysicaltradesfordelete", "tcXmlFilename", Upload("d3phy.txt", physical)).Value("setPhysicaltradesfordeleteResult"));
        }

        [Fact]
        public void DematInOutEdit()
        {
            Clear();
            Demat("D", 301, 10);
            Demat("D", 301, 20);
            var filter = new modDematshareInOutEdit { FromDate = Day, ToDate = Day, ClientCode = "D3A" };
            Assert.Equal(30m, Rows<DataTable>("getDematShareEditionDet", "param", filter).Rows[0]["quantity"]);
            var group = new DematshareInOutEditDet { ClientCode = "D3A", ScripCode = "D3S", TransDate = Day, TranType = "I" };
            var zoom = Rows<List<DematshareInOutEditDetZoom>>("getDematShareEditionDetZoom", "listDematEditition", group);
            zoom[0].Quantity = 15;
            Assert.Equal("1 row(s) saved, 1 deleted", Call("SaveDematShareEditionDet", "listDematEdititionparam", group, "listDematEditition", zoom.Take(1).ToList(),
                "param", filter, "listdeleteditems", zoom.Skip(1).ToList()).Value("SaveDematShareEditionDetResult"));
            Assert.Equal(15m, Rows<DataTable>("getDematShareEditionDet", "param", filter).Rows[0]["quantity"]);
        }

        [Fact]
        public void AutoDematModification()
        {
            Clear();
            Site.Sql("delete from clientdpaccount where clientcode = 'D3A'; delete from dpmaster where dpcode = 'D3DP'; insert into dpmaster (firmnumber, kind, dpcode, dpname, depository, dpid) values ('01', 'D', 'D3DP', 'DP D3', 'NSDL', 'IN303'); " +
                "insert into clientdpaccount values ('01', 'D3A', 'IN303', '3030', true)");
            int id = Demat("D", 301, 10);
            DataRow dp = Rows<DataTable>("getDpCodeIDDep", "tcClientCode", "D3A", "tcDpid", " ").Rows[0];
            Assert.Equal("D3DP NSDL", dp["dpcode"] + " " + dp["depository"]);
            Assert.Equal("1 demat row(s) modified", Call("setClientradesforModi", "lcFileName", Upload("d3mod.txt", id + "|IN303|3030"), "lcDematOptionType", "Demat", "tcClientCode", "D3A", "tcScripCode", "D3S").Value("setClientradesforModiResult"));
            DataRow row = Rows<DataTable>("GetAutoDematTransModification", Filters("")).Rows[0];
            Assert.Equal("IN303 3030 NSDL", string.Join(" ", row["dpid"], row["beneficiaryid"], row["depository"]));
        }

        static void Bank(string bank)
        {
            Site.Sql("delete from ledger where clientcode in (:b, 'D3C'); delete from bankstatement where bankcode = :b; insert into bankmaster (firmnumber, bankcode, bankname) values ('01', :b, 'Bank D3') on conflict do nothing; " +
                "insert into ledger (firmnumber, voucherdate, clientcode, amount, chequeno) values ('01', '2026-12-01', :b, 500, '11'), ('01', '2026-12-02', :b, 500, '12')", ":b", bank);
        }

        [Fact]
        public void AutoBankReconciliation()
        {
            Bank("D3B");
            Assert.Equal("1 of 2 statement line(s) reconciled", Call("InsertReconcileRecords", "fileName", Upload("d3stmt.txt", "2026-12-05|12|500|chq", "2026-12-06||300|cash"),
                "bankCode", "D3B", "bankRecoType", "A", "tnIgnorecheck", 0, "naspuniqueid", 3).Value("InsertReconcileRecordsResult"));
            var reconciled = Rows<DataTable>("GetBankRecoDetails", "autoBankParam", new AutoBankRecoParam { BankCode = "D3B", FromDate = Day.AddDays(-9), ToDate = Day }, "bankRecoType", "R");
            Assert.Equal("12", reconciled.Rows.Cast<DataRow>().Single()["chequeno"]);
            string file = Call("createReceiptImportFile", "fileName", "d3receipt.csv", "bankCode", "D3B", "bankRecoType", "A", "shortDate", Day, "workingDate", Day.AddDays(1), "tnPurpose", 1)
                .Element("createReceiptImportFileResult").Elements().First().Value;
            Assert.Contains("D3B,,300", File.ReadAllText(Site.DownloadFile(file)));
            var jv = Rows<DataTable>("JvSaveDetails", "FileName", Upload("d3jv.txt", "D3B|-25|charges", "D3C|25|charges"), "JvSeries", "JD3", "JvDate", Day, "JvNumber", "1");
            Assert.Equal(0m, jv.Rows.Cast<DataRow>().Sum(r => (decimal)r["amount"]));
        }

        [Fact]
        public void ManualBankReconciliation()
        {
            Bank("D3M");
            var param = new MannualBankRecoParam { FromDate = Day.AddDays(-9), ToDate = Day };
            var open = Rows<DataTable>("GetMannualRecoDetails", "MannualBankParam", param, "tcBankcode", "D3M");
            Assert.Equal("1 row(s) reconciled", Call("SaveMannualRecoDetails", "tcBankrecoxmlfile", Upload("d3man.txt", open.Rows[0]["entryid"]), "vBankCode", "D3M", "vClearenceDate", Day).Value("SaveMannualRecoDetailsResult"));
            Assert.Equal("12", Rows<DataTable>("GetMannualRecoDetails", "MannualBankParam", param, "tcBankcode", "D3M").Rows.Cast<DataRow>().Single()["chequeno"]);
            Assert.Equal(24, Rows<DataTable>("getMonthYearDetails", "tnStartYear", 2026, "tnEndYear", 2027).Rows.Count);
        }
    }
}
