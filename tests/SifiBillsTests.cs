/*
 * Tests LDSifiService's Bill operation for bill type 0 on 17 March 2031. The test seeds four
 * settlements, trades for three of them, a bill option for SF8A group N and a firm licence dated
 * that day. It then checks the reply, the single ledger posting, contract numbering, the
 * licence-expiry message and a day with no settlement.
 */
using System;
using Xunit;

namespace Tests
{
    public class SifiBillsTests
    {
        const string Svc = "Services/LDSifiService.svc";
        static readonly DateTime Day = new DateTime(2031, 3, 17);

        /// <summary>
        /// Every call bills exchanges SF8A and SF8C for year 2030-2031, firm 01 and bill type 0.
        /// Only the date varies.
        /// </summary>
        static string Bill(string date) =>
            Site.Call(Svc, "http://tempuri.org/ILDSifiService/Bill", null, "ex", "SF8A,SF8C", "dt", date, "fy", "2030-2031", "fn", "01", "bt", 0).Value("{http://tempuri.org/}BillResult");

        /// <summary>
        /// Binds :d to Day and returns the first cell of the first row, so each query must return a
        /// row.
        /// </summary>
        static object Sql(string sql) => Site.Sql(sql, ":d", Day).Rows[0][0];

        /// <summary>Bill type 0 (group N) on exchanges SF8A, SF8C: SF8A N 81 is billed and numbered, N 84 (no trades) refused; SF8A O 82 and SF8B N 83 left out.</summary>
        [Fact]
        public void Bills()
        {
            Site.Sql("delete from trades where exchangecode like 'SF8%'; delete from ledger where exchangecode like 'SF8%'; delete from settlementmaster where exchangecode like 'SF8%';" +
                "delete from billoption where exchangename like 'SF8%'; insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'SF8C', 'C8') on conflict do nothing;" +
                "insert into settlementmaster (firmnumber, exchangecode, booktypecode, settlementno, startdate, enddate) values ('01', 'SF8A', 'N', 81, :d, :d), " +
                "('01', 'SF8A', 'O', 82, :d, :d), ('01', 'SF8B', 'N', 83, :d, :d), ('01', 'SF8A', 'N', 84, :d, :d); insert into trades (firmnumber, exchangecode, booktypecode, " +
                "settlementno, tradedate, clientcode, scripcode, quantity, rate, brokerage) select '01', e, b, n, :d, 'SF8C', 'SF8S', 10, 100, 1 from (values ('SF8A', 'N', 81), " +
                "('SF8A', 'O', 82), ('SF8B', 'N', 83)) v (e, b, n); insert into billoption (firmnumber, exchangename, groupcode, gencomcontno) values ('01', 'SF8A', 'N', true);" +
                "delete from firmlicence where firmnumber = '01'; insert into firmlicence values ('01', :d)", ":d", Day);
            // The reply joins the SF8A-N success text with the note that settlement 84 has no
            // trades.
            Assert.Equal("Bill Is Created Successfuly !(SF8A-N)Settlement SF8A N 84 has no trades", Bill("2031-03-17"));
            // One ledger row, for settlement 81. Its 1001 equals the trade value 10 × 100 plus
            // brokerage 1.
            Assert.Equal("81 1001.0000 2031-03-17", Sql("select string_agg(concat(settlementno, ' ', amount, ' ', voucherdate), ',') from ledger where exchangecode like 'SF8%'"));
            // Exactly one SF8 trade got a contract number, and none in settlement 81 is left
            // without one.
            Assert.Equal("1 0", Sql("select count(contractno) || ' ' || count(*) filter (where contractno is null and settlementno = 81) from trades where exchangecode like 'SF8%'"));
            // Moves the licence to the day before Day. "returning 1" gives Sql a row to read.
            Sql("update firmlicence set licencedate = :d::date - 1 where firmnumber = '01' returning 1");
            // The expiry date is shown as dd/MM/yyyy.
            Assert.Contains("(SF8A-N)Licence expired on 16/03/2031", Bill("2031-03-17"));
            // No settlement covers 18 March, so the message ends after the colon.
            Assert.Equal("No Settlement Exchange found for date :", Bill("2031-03-18"));
        }
    }
}
