/*
 * Seeds clients, trades, ledger vouchers and cheque returns around a fixed day D, then checks that
 * each SMS event report of the LDSifi service returns exactly the seeded rows that fall on, or
 * qualify for, that day. Row calls one report with the fixed year and firm plus its own arguments,
 * downloads the returned file and picks its one pipe-split line carrying an SF7 value. Sql binds
 * :d to D moved back by a number of days and returns the first cell of the result.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class SifiSmsEventsTests
    {
        const string Svc = "Services/LDSifiService.svc";
        static readonly DateTime D = new DateTime(2031, 3, 17);

        /// <summary>
        /// Single fails on zero or several matching lines, so each report must give exactly one
        /// line holding an SF7-prefixed field; a voucher whose two legs both use SF7 codes must
        /// therefore come back on one line.
        /// </summary>
        static string[] Row(string op, params object[] args)
        {
            string file = Site.Call(Svc, "http://tempuri.org/ILDSifiService/" + op, null, new object[] { "tFinancialYear", "2030-2031", "tFirmNumber", "01" }.Concat(args).ToArray())
                .Value("{http://tempuri.org/}" + op + "Result");
            Assert.StartsWith("NDT", file);
            return File.ReadAllLines(Site.DownloadFile(file)).Select(l => l.Split('|')).Single(f => f.Any(v => v.StartsWith("SF7")));
        }

        /// <summary>
        /// Rows[0][0] needs at least one row, which is why every insert below ends with returning;
        /// for example back 60 binds :d to 2031-01-16.
        /// </summary>
        static object Sql(string sql, int back, params object[] binds) => Site.Sql(sql, new object[] { ":d", D.AddDays(-back) }.Concat(binds).ToArray()).Rows[0][0];

        [Fact]
        public void EventLists()
        {
            // Rows from earlier runs are removed so that the Single in Row sees only this run's
            // data.
            Site.Sql("delete from chequereturn where returncode like 'SF7%'; delete from ledger where clientcode like 'SF7%'; delete from trades where clientcode like 'SF7%'; delete from clientmaster where clientcode like 'SF7%'");
            // SF7A is created on D and SF7B the day before, which lets the two AccountsOpening
            // checks tell them apart.
            foreach (var c in new[] { "SF7A", "SF7B" })
                Sql("insert into clientmaster (firmnumber, clientcode, clientname, createddate) values ('01', :c, :c, :d) returning 1", c == "SF7A" ? 0 : 1, ":c", c);
            // SF7B trades on D and SF7A only 60 days earlier, so only SF7A is idle past the 30-day
            // window given to the dormant report, and 60 is the gap read back.
            foreach (int back in new[] { 0, 60 })
                Sql("insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate, stt) values ('01', 'NSE', :d, :c, 'SF7S', -10, 5, 1) returning 1", back, ":c", back == 0 ? "SF7B" : "SF7A");
            // Each voucher puts +a on the bank code SF7BK and -a on SF7A; SF7V0 (100) is dated D
            // and SF7V1 (99) the day before, so only SF7V0 belongs in the day's receipts.
            foreach (int back in new[] { 0, 1 })
                Sql("insert into ledger (firmnumber, voucherno, voucherdate, clientcode, amount, cashbank, makerpending) values ('01', :v, :d, 'SF7BK', :a, true, true), ('01', :v, :d, 'SF7A', -:a, false, true) returning 1",
                    back, ":v", "SF7V" + back, ":a", 100 - back);
            // The inner Sql runs first, inserting a cheque entry dated D-2 (-500 for SF7A, -501
            // for SF7B) and returning its entryid, which the outer insert links to a return dated
            // D (SF7R0) or D-1 (SF7R1).
            foreach (int back in new[] { 0, 1 })
                Sql("insert into chequereturn values ('01', :x, :d, :r) returning 1", back, ":r", "SF7R" + back,
                    ":x", Sql("insert into ledger (firmnumber, voucherdate, clientcode, amount, chequeno) values ('01', :d, :c, :a, 'SF7C') returning entryid", 2, ":c", back == 0 ? "SF7A" : "SF7B", ":a", -500 - back));
            string day = D.ToString("yyyy-MM-dd");
            var b = Row("SMS_BirthDate", "tdTransactiondate", day);
            // 50 matches SF7B's trade on D, 10 units at 5.
            Assert.Equal("SF7B 50", b[1] + " " + decimal.Parse(b[4]).ToString("0"));
            Assert.Equal("SF7A", Row("SMS_AccountsOpening", "tdAcOpeningdate", day)[0]);
            Assert.Equal("SF7B", Row("SMS_AccountsOpening", "tdAcOpeningdate", D.AddDays(-1).ToString("yyyy-MM-dd"))[0]);
            var d = Row("SMS_DormantAccounts", "tdTransactiondate", day, "tnTotaldays", 30, "tnIncludepreviousyear", 1, "tnoption", 0, "tnIncludeInstclient", 1);
            Assert.Equal("SF7A 60", d[0] + " " + d[3]);
            var r = Row("SMS_ReceiptPayment", "tdTransactiondate", day);
            Assert.Equal("SF7V0 SF7A 100", r[1] + " " + r[4] + " " + decimal.Parse(r[6]).ToString("0"));
            var q = Row("SMS_ChequeDishonour", "tdTransactiondate", day);
            // Only the return dated D is expected, with the cheque amount 500 shown without its
            // sign.
            Assert.Equal("SF7A 500 SF7R0", q[1] + " " + decimal.Parse(q[5]).ToString("0") + " " + q[6]);
        }
    }
}
