/*
 * Checks the security-related operations of the system-support service: firm rights, master
 * labels, internet trading volume, operator branch and IE user settings, login sessions,
 * financial-year rollover and connection tests. Each test first calls Rows, which deletes the z1
 * and Z1 rows from the listed tables and runs the test's own inserts in the same SQL batch. Col
 * keeps the result rows whose first column starts with Z1 in any case and projects one column from
 * them. Is then compares those values in order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Model;
using Xunit;

namespace Tests
{
    public class SystemSupportSecurityTests
    {
        const string Svc = "Services/SystemSupport.svc";
        /// <summary>
        /// Passed as the params array, it expands to the two arguments lcOperator and z1op. Op[0]
        /// alone supplies the key name when a different operator value is needed.
        /// </summary>
        static readonly object[] Op = { "lcOperator", "z1op" };

        static string Val(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a).Value(op + "Result");

        static IEnumerable<object> Col(string c, string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a).Unzip<DataTable>(op + "Result").Rows.Cast<DataRow>()
            .Where(r => $"{r[0]}".ToUpper().StartsWith("Z1")).Select(r => r[c]);

        static void Is(IEnumerable<object> actual, params object[] expected) => Assert.Equal(expected, actual);

        /// <summary>
        /// The regex turns each "table.column " pair into "delete from table where column ilike
        /// 'z1%'; ". Each pair needs its trailing space, including the last one. ilike matches both
        /// z1op and Z1A.
        /// </summary>
        static void Rows(string inserts) => Site.Sql(Regex.Replace("firmrights.username multicompany.firmnumber labelidentifier.labelid trades.clientcode userbranchmaster.operator " +
            "usermaster.username branchoperator.operator branchmaster.branchcode softwaremaster.mastername ieusermaster.operator brokeragerate.code loginsession.username ledger.firmnumber ",
            @"(\w+)\.(\w+) ", "delete from $1 where $2 ilike 'z1%'; ") + inserts);

        [Fact]
        public void FirmRights()
        {
            Rows("insert into multicompany values ('Z1A', 'A'), ('Z1B', 'B')");
            Is(Col("firmname", "getFirmLvlSecDetails"), "A", "B");
            // Only Z1A gets AllowEdit on menu M, so getFirmrights returns true for Z1A and false
            // for Z1B.
            Val("FirmLvlSecuritySave", "listSave", new[] { new getFirmSecuritySC { FirmNumber = "Z1A", MenuName = "M", AllowEdit = true } }.ToList(), Op[0], "z1op");
            Is(Col("allowedit", "getFirmrights", "tcOperator", "z1op", "tcCalledFor", "M"), true, false);
        }

        [Fact]
        public void MasterLabels()
        {
            Rows("insert into labelidentifier values ('02', 'Z1L', 'x')");
            Site.Upload("z1.xml", "<a><t><labelid>Z1L</labelid><caption>N</caption></t></a>");
            Val("updateMasterlabel", "tcMstLblxmlfile", "z1.xml");
            Is(Col("caption", "getMasterLabelidentifier"), "N");
        }

        [Fact]
        public void InternetVolume()
        {
            // online is set from q > 0, so the −3 NSE row is the only offline trade.
            Rows(@"insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate, strikeprice, online)
 select '01', e, ('2026-5-' || d)::date, 'Z1C', 'S', q, 100, 5, q > 0 from (values ('NSE', 4, 10), ('NSE', 5, 5), ('BSE', 4, 7), ('NSE', 4, -3)) v (e, d, q)");
            // Only the day-4 NSE online trade passes the end-date, exchange and client filters:
            // (100 rate + 5 strike) × 10 = 1050.
            Is(Col("volume", "getInternetTradingvolume", "tdEnddate", new DateTime(2026, 5, 4), "tcExchangefilter", "NSE", "tnStrikepriceplusprem", 1, "tcClientCode", "Z1C"), 1050m);
            Val("getDosInternetTradingvolume", "tnEntiredates", 1, "tcExchangefilter", "NSE", "tncopies", 2, "tcfilename", "z1.csv");
            // Across all dates the two online NSE trades give 10 + 5 = 15 at rate 100, which is
            // 1500 without the strike. tncopies 2 writes that line twice.
            Assert.Equal(2, System.IO.File.ReadAllLines(Site.DownloadFile("z1.csv")).Count(l => l == "Z1C,NSE,15.0000,1500.00"));
        }

        [Fact]
        public void OperatorBranchSettings()
        {
            Rows("insert into usermaster values ('z1op', '01'), ('z1oq', '01'); insert into firmrights values ('01', 'z1op', 'Z1S'); insert into branchmaster values ('01', 'Z1B');" +
                "insert into softwaremaster values ('Z1', 'Z1C'), ('Z1', 'Z1S'), ('Z2', 'Z1O')");
            Val("UpdateUserBranchMaster", "tcOperator", "z1op", "tcVpnLogin", "z1v");
            Is(Col("vpnuser", "GetDBAUserDetails", "tcfirmnumber", "01", "tcOperator", "z1op"), "z1v");
            // z1op is the only user holding a right on Z1S.
            Is(Col("username", "GetDBAUsers", "tcCalledFor", "Z1S"), "z1op");
            Val("UpdateIeSubBranchMaster", "lcOperator", "z1op", "lcBranchcode", "Z1B", "lcAllowldlogin", "Y");
            Is(Col("allowldlogin", "GetSubCodesDetails", Op), "Y");
            // The Z2 software entry is excluded. The two Z1 entries give false and then true.
            Is(Col("allowview", "GetMasterDetails", "tcSoftwareType", "Z1", "tcOperator", "z1op"), false, true);
        }

        [Fact]
        public void IeUsersAndMachines()
        {
            Rows("insert into brokeragerate values ('01', 'N', 'Z1B', 'N', 1, 0.25), ('01', 'N', 'Z1C', 'N', 1, 0.5)");
            // Each string packs the operator (first four characters), the IE user (next four), the
            // IP suffix (character 7) and the brokerage code (the rest). For example, z1opZ1U1Z1B
            // gives z1op, Z1U1, ip1 and Z1B, while z1opZ1U2 gets an empty brokerage code.
            foreach (string u in new[] { "z1opZ1U1Z1B", "z1opZ1U2", "z1oqZ1U3Z1C" })
                Val("UpdateIeuserMaster", "o", new Machconfigure { IeUser = u.Substring(4, 4), IpAddress = "ip" + u[7], BrokCode = u.Substring(8) }, Op[0], u.Remove(4));
            // Only Z1B is assigned to z1op, so 0.25 is its one brokerage; Z1C went to z1oq.
            Is(Col("brokerage", "GetIeBrok", Op), 0.25m);
            Is(Col("assigned", "GetBrokMast", Op), true, false);
            // Z1U3 and its address belong to z1oq and are not returned for z1op.
            Is(Col("ieuser", "GetIeuser", Op).Concat(Col("ipaddress", "GetMachconfigureDetails", Op)), "Z1U1", "Z1U2", "ip1", "ip2");
        }

        [Fact]
        public void ResetSession()
        {
            Rows("insert into loginsession values ('01', 'z1op', 'P1'), ('01', 'z1oq', 'P2'), ('02', 'z1op', 'P3')");
            // Both z1op sessions, in firms 01 and 02, are removed, and z1oq's P2 remains.
            Val("saveResetSession", "tcOperator", "z1op");
            Is(Col("computername", "GetDetail"), "P2");
        }

        [Fact]
        public void NewFinancialYear()
        {
            Rows(@"insert into multicompany values ('Z1Y', 'Y', null, '2025-2026'); insert into ledger (firmnumber, financialyear,
 voucherdate, clientcode, amount) select 'Z1Y', y, now(), 'C', a from (values ('2025-2026', 100), ('2025-2026', -30), ('2024-2025', 9)) v (y, a)");
            var year = Site.Call(Svc, "GetCreateNewFinancialYear", Site.Login()).Unzip<List<modCreateNewFinancialYear>>("GetCreateNewFinancialYearResult").Single(y => y.FirmNumber == "Z1Y");
            year.Password = "Fenra#2026";
            Val("SetNewFinancialYear", "vFile", new[] { year }.ToList());
            // Only the current-year lines roll forward: 100 − 30 = 70. The 9 from the earlier year
            // is ignored.
            Assert.Equal(70m, Site.Sql("select amount from ledger where voucherno = 'OPENING' and firmnumber = 'Z1Y' and financialyear = '2026-2027'").Rows[0][0]);
        }

        [Fact]
        public void TestConnection()
        {
            Func<string, string> test = pw => Val("GetTestConnection", "vUserName", "fenra", "vPassword", pw);
            // A wrong password returns the string false and the valid one returns true.
            Assert.Equal("false true", test("bad") + " " + test("Fenra#2026"));
        }
    }
}
