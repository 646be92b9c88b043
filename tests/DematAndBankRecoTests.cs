/*
 * Tests demat and physical share deletion, demat in/out editing, auto demat modification and bank
 * reconciliation through the day-to-day service. Upload writes the given lines into the file
 * Site.DownloadFile returns for a name, and hands the name to the operation. Demat inserts one
 * inward row for client D3A and scrip D3S on Day and returns its transid. Clear removes D3A's
 * demat rows before running any extra SQL. Filters builds the name/value list covering Day alone.
 */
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
    public class DematAndBankRecoTests
    {
        /// <summary>
        /// Day is used as both the start and the end of every date range, and it matches the
        /// transaction date that Demat inserts.
        /// </summary>
        static readonly DateTime Day = new DateTime(2026, 12, 5);

        static System.Xml.Linq.XElement Call(string operation, params object[] args)
        {
            return Site.Call("Service/DayToDayService.svc", operation, Site.Login(), args);
        }

        static string Said(string operation, params object[] args)
        {
            return Call(operation, args).Value(operation + "Result");
        }

        static DataTable Rows(string operation, params object[] args)
        {
            return Call(operation, args).Unzip<DataTable>(operation + "Result");
        }

        static string Upload(string name, params object[] lines)
        {
            // Each argument is turned into one line with Convert.ToString, so ids and
            // pipe-separated strings can be mixed.
            File.WriteAllLines(Site.DownloadFile(name), lines.Select(Convert.ToString));
            return name;
        }

        static int Demat(string kind, int settlement, decimal qty)
        {
            // The tests pass kind "D" for demat rows and "P" for physical ones. The transaction
            // type is always "I" here.
            return (int)Site.Sql("insert into dematinout (firmnumber, kind, exchangecode, booktypecode, settlementno, transdate, clientcode, scripcode, trantype, quantity) " +
                "values ('01', :k, 'D3X', 'N', :s, '2026-12-05', 'D3A', 'D3S', 'I', :q) returning transid", ":k", kind, ":s", settlement, ":q", qty).Rows[0][0];
        }

        static void Clear(string more)
        {
            // The extra SQL runs after D3A's demat rows are deleted; an empty string leaves only
            // the delete.
            Site.Sql("delete from dematinout where clientcode = 'D3A'; " + more);
        }

        static object[] Filters(string lockCheck)
        {
            // The lock-check value is passed as tchecklockstatus, and these tests pass "".
            return new object[] { "tdStartdate", Day, "tdEnddate", Day, "tcClientfilter", "D3A", "tchecklockstatus", lockCheck };
        }

        [Fact]
        public void DematShareDeletion()
        {
            // Settlement 301 is inserted locked, while 302 gets no master row.
            Clear("delete from settlementmaster where exchangecode = 'D3X'; insert into settlementmaster (firmnumber, exchangecode, booktypecode, settlementno, startdate, enddate, locked) values ('01', 'D3X', 'N', 301, '2026-12-05', '2026-12-05', true)");
            int first = Demat("D", 301, 10);
            int second = Demat("D", 302, 20);
            var picked = new[] { 301, 302 }.Select(n => new getSettlementMaster { ExchangeCode = "D3X", BookTypeCode = "N", SettlementNo = n }).ToList();
            // Only the locked 301 is reported, even though both settlements were picked.
            Assert.Equal("Locked: D3X/N/301", Said("CheckSettleLock", "tcSettlementfilter", picked));
            // The file lists both ids, but only one row is deleted.
            Assert.Equal("1 demat row(s) deleted", Said("DeleteDematShareDeltionFile", "lcFileName", Upload("d3del", first, second), "tcClientCode", "D3A"));
            // The 301 row is the one still listed after the deletion.
            Assert.Equal(first, Rows("GetDematTransactionforDelete", Filters("")).Rows.Cast<DataRow>().Single()["transid"]);
        }

        [Fact]
        public void PhysicalShareDeletion()
        {
            Clear("");
            int physical = Demat("P", 303, 5);
            // This lookup takes no lock-check argument, unlike the demat one.
            var rows = Rows("getPhysicalSharesForDelete", "tdStartdate", Day, "tdEnddate", Day, "tcClientfilter", "D3A");
            Assert.Equal(physical, rows.Rows.Cast<DataRow>().Single()["transid"]);
            Assert.Equal("1 physical row(s) deleted", Said("setPhysicaltradesfordelete", "tcXmlFilename", Upload("d3phy", physical)));
        }

        [Fact]
        public void DematInOutEdit()
        {
            Clear("");
            Demat("D", 301, 10);
            // Both rows share client, scrip, date and type, so they fall into the same edit group.
            Demat("D", 301, 20);
            var filter = new modDematshareInOutEdit { FromDate = Day, ToDate = Day, ClientCode = "D3A" };
            var group = new DematshareInOutEditDet { ClientCode = "D3A", ScripCode = "D3S", TransDate = Day, TranType = "I" };
            // The zoom lists the group's individual rows.
            var zoom = Call("getDematShareEditionDetZoom", "listDematEditition", group).Unzip<List<DematshareInOutEditDetZoom>>("getDematShareEditionDetZoomResult");
            zoom[0].Quantity = 15;
            // The first row is saved with quantity 15 and the second is passed as deleted, which
            // yields "1 saved, 1 deleted".
            Assert.Equal("1 row(s) saved, 1 deleted", Said("SaveDematShareEditionDet", "listDematEdititionparam", group, "listDematEditition", zoom.Take(1).ToList(), "listdeleteditems", zoom.Skip(1).ToList()));
            Assert.Equal(15m, Rows("getDematShareEditionDet", "param", filter).Rows[0]["quantity"]);
        }

        [Fact]
        public void AutoDematModification()
        {
            // The DP master and the client DP account use "on conflict do nothing" so reruns do
            // not fail on rows already there.
            Clear("insert into dpmaster values ('01', 'D', 'D3DP', 'DP', 'NSDL', 'IN303') " +
                "on conflict do nothing; insert into clientdpaccount values ('01', 'D3A', 'IN303', '3030') on conflict do nothing");
            int id = Demat("D", 301, 10);
            Demat("D", 302, 10);
            // Of the rows in 301 and 302, excluding 302 leaves 1.
            Assert.Equal(1, Rows("GetAutoDematTransModification", "tdStartdate", Day, "tdEnddate", Day, "tcDematsettlementfilter", "301,302", "tcExcashsettlementfilter", "302").Rows.Count);
            Assert.Equal("D3DP", Rows("getDpCodeIDDep", "tcClientCode", "D3A").Rows[0]["dpcode"]);
            // The modification line has the form transid|dpid|beneficiaryid.
            Assert.Equal("1 demat row(s) modified", Said("setClientradesforModi", "lcFileName", Upload("d3mod", id + "|IN303|3030"), "lcDematOptionType", "Demat"));
            DataRow row = Rows("GetAutoDematTransModification", Filters("")).Rows[0];
            // The depository is reported with the DP id and beneficiary id set by the
            // modification.
            Assert.Equal("IN303 3030 NSDL", string.Join(" ", row["dpid"], row["beneficiaryid"], row["depository"]));
        }

        static void Bank(string bank)
        {
            // The bank gets two ledger entries of 500 each, with cheques 11 and 12, and any
            // earlier statement rows are cleared.
            Site.Sql("delete from ledger where clientcode = :b; delete from bankstatement where bankcode = :b; insert into ledger (firmnumber, voucherdate, clientcode, amount, chequeno) " +
                "values ('01', '2026-12-01', :b, 500, '11'), ('01', '2026-12-02', :b, 500, '12')", ":b", bank);
        }

        [Fact]
        public void AutoBankReconciliation()
        {
            Bank("D3B");
            // The statement lines have the form date|cheque|amount|narration. Only the first
            // matches a ledger cheque (12 for 500); the second has no cheque and an amount of 300.
            Assert.Equal("1 of 2 statement line(s) reconciled", Said("InsertReconcileRecords", "fileName", Upload("d3stmt", "2026-12-05|12|500|chq", "2026-12-06||300|cash"), "bankCode", "D3B", "tnIgnorecheck", 0));
            // Type "R" lists the reconciled entries, which is only cheque 12.
            Assert.Equal("12", Rows("GetBankRecoDetails", "autoBankParam", new AutoBankRecoParam { BankCode = "D3B", FromDate = Day.AddDays(-9), ToDate = Day }, "bankRecoType", "R").Rows.Cast<DataRow>().Single()["chequeno"]);
            Call("createReceiptImportFile", "fileName", "d3r.csv", "bankCode", "D3B", "shortDate", Day, "workingDate", Day.AddDays(1));
            // The 300 statement line with no cheque appears in the receipt import file with an
            // empty cheque field.
            Assert.Contains("D3B,,300", File.ReadAllText(Site.DownloadFile("d3r.csv")));
            // The JV lines have the form account|amount; -25 and 25 balance, and two rows come
            // back.
            Assert.Equal(2, Rows("JvSaveDetails", "FileName", Upload("d3jv", "D3B|-25", "D3M|25"), "JvSeries", "JD3", "JvDate", Day, "JvNumber", "1").Rows.Count);
        }

        [Fact]
        public void ManualBankReconciliation()
        {
            Bank("D3M");
            var param = new MannualBankRecoParam { FromDate = Day.AddDays(-9), ToDate = Day };
            // The entryid of the first unreconciled row is uploaded and cleared as of Day.
            Assert.Equal("1 row(s) reconciled", Said("SaveMannualRecoDetails", "tcBankrecoxmlfile", Upload("d3man", Rows("GetMannualRecoDetails", "MannualBankParam", param, "tcBankcode", "D3M").Rows[0]["entryid"]), "vBankCode", "D3M", "vClearenceDate", Day));
            // After the clearing, only cheque 12 is still listed as unreconciled.
            Assert.Equal("12", Rows("GetMannualRecoDetails", "MannualBankParam", param, "tcBankcode", "D3M").Rows.Cast<DataRow>().Single()["chequeno"]);
            DataTable months = Rows("getMonthYearDetails", "tnStartYear", 2026, "tnEndYear", 2027);
            // Two start years give 24 months, starting with January.
            Assert.Equal("24 January", months.Rows.Count + " " + months.Rows[0]["monthname"]);
        }
    }
}
