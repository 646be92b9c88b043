/*
 * Checks delivery-side operations of the add-on service against rows seeded with an AD7 prefix.
 * Each test clears and re-inserts its rows through Site.Sql, calls an operation through Rows and
 * checks the returned table, filtered to those prefixed rows. Rows also stores the full reply in
 * the static R, so a test can read further values from it, such as a second table.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class AddonDeliveryTests
    {
        const string Svc = "Services/AddonService.svc";
        /// <summary>
        /// DataTable.Select filters that keep only this file's seeded client and branch rows, so
        /// other data in the shared database cannot upset the Single() checks.
        /// </summary>
        const string C = "clientcode like 'AD7%'", B = "branchcode like 'AD7%'";
        static System.Xml.Linq.XElement R;

        /// <summary>
        /// Calls op with a fresh login, passing alternating parameter names and values, then unzips
        /// the table named op + "Result" and filters it. R keeps the reply of the last call made.
        /// </summary>
        static DataRow[] Rows(string op, string filter, params object[] args) => (R = Site.Call(Svc, op, Site.Login(), args)).Unzip<DataTable>(op + "Result").Select(filter);

        [Fact]
        public void BasketBreakupAndBranches()
        {
            // The deletes let the test run again: without them a second run would find duplicate
            // AD7 rows and Single() would throw.
            Site.Sql(@"delete from trades where clientcode like 'AD7%'; delete from branchmaster where branchcode like 'AD7%';
insert into branchmaster values ('01', 'AD7B', 'B'), ('02', 'AD7C', 'x');
insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate) values
('01', 'X', 'N', 7, '2026-06-10', 'AD7C', 'S', 10, 100), ('01', 'X', 'N', 7, '2026-06-10', 'AD7C', 'S', -4, 110), ('01', 'X', 'N', 8, '2026-06-10', 'AD7C', 'S', 5, 1)");
            // Selects only exchange X, group N and settlement 7, so the settlement-8 trade is left
            // out of the breakup.
            var list = new[] { new ExchSpanMarginSC { Nselect = true, EXCHCODE = "X", GROUPCODE = "N", VALLAN = 7 } };
            var row = Rows("getBasketBreakup", C, "lstBasketBreakUp", list, "OptionName", new DateTime(2026, 6, 10)).Single();
            // Columns 5 to 8 must read 10 bought, 4 sold, net 6 and 102.8571. That last value is
            // (10×100 + 4×110) / 14, the rate weighted over the gross 14 shares. Counting the
            // settlement-8 row would have made the bought figure 15.
            Assert.Equal("10,4,6,102.8571", string.Join(",", new[] { 5, 6, 7, 8 }.Select(c => ((decimal)row[c]).ToString("0.####"))));
            // Column 1 must hold the value seeded as the third branchmaster column for AD7B.
            Assert.Equal("B", Rows("GetBranchDetails", B).Single()[1]);
        }

        [Fact]
        public void ClientMasterImportAddsBoth()
        {
            Site.Sql("delete from clientdpaccount where clientcode like 'AD7%'; delete from clientmaster where clientcode like 'AD7%'; insert into clientmaster values ('01', 'AD7K0', 'Old')");
            Site.Upload("AD7cm.txt", "AD7K0|Again", "AD7K1|K1|B|k@x.in|P|1201", "AD7K2|K2");
            var rows = Rows("getImportClientMaster", C, "tcFilename", "AD7cm.txt", "tnEmailstatus", 1, "tcBendpid", "IN30");
            Assert.Equal("K1k@x.in,K2", string.Join(",", rows.Select(c => c[1] + "" + c["email"])));
            Assert.Equal("IN30", Site.Sql("select dpid from clientdpaccount where clientcode = 'AD7K1'").Rows[0][0]);
        }

        [Fact]
        public void DpMasterListsDpWithCount()
        {
            Site.Sql("delete from dpmaster where dpcode like 'AD7%'; insert into dpmaster values ('01', 'D', 'AD7D', 'P', '', '1207'), ('02', 'D', 'AD7E', 'x', '', '')");
            Assert.Equal("1207", Rows("GetDpMaster", "dpcode like 'AD7%'", "vRecordnumber", 1, "AllRecords", true, "tcOptiontype", "DP Master").Single()["dpid"]);
            Assert.Equal(Site.Sql("select count(*) from dpmaster where firmnumber = '01' and kind = 'D'").Rows[0][0] + "", R.Value("vCount"));
        }

        [Fact]
        public void NorkomMasterHoldsBranchClient()
        {
            Site.Sql(@"delete from clientmaster where clientcode like 'AD7%'; insert into clientmaster (firmnumber, clientcode, clientname, branchcode) values ('01', 'AD7N1', 'N1', 'AD7NB'), ('01', 'AD7N2', 'N2', 'HO')");
            Assert.Equal("N1", Rows("LD_GetNorkomMast", C, "tnEntireDate", 1, "tdFromDate", DateTime.Today, "tdToDate", DateTime.Today,
                "tnEntireBranch", 0, "tcBrcode", "AD7NB", "tnEntireRegion", 1).Single()["clientname"]);
        }

        [Fact]
        public void FirmMasterListsSeededFirm()
        {
            Site.Sql("delete from scripmaster where scripcode like 'AD7%'; insert into scripmaster values ('AD7S1', 'S1'), ('AD7S2', 'S2')");
            Assert.Equal("Fenra Securities", Rows("GetFirmMaster", "firmnumber = '01'", "lcException", "AD7S1").Single()[1]);
            Assert.Equal("S1", R.Unzip<DataTable>("ScripExcep").Select("scripcode like 'AD7%'").Single()[1]);
        }
    }
}
