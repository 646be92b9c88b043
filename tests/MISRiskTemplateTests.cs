/*
 * Checks MISReportsService operations for client risk templates, terminal brokerage, order-assist
 * charges, payment request status and operator branches. The tests seed rows whose codes start
 * with M3, some of them through Trades, which builds trades from compact pipe-separated strings.
 * Calls go through Call, Say or Rows, and Mine keeps only the M3 rows so other data in the shared
 * database cannot change the counts.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class MISRiskTemplateTests
    {
        const string Svc = "Services/MISReportsService.svc";
        /// <summary>
        /// Report periods start here. Trade day offsets in Trades count from June 30, so an offset
        /// of 1 is this date.
        /// </summary>
        static readonly DateTime D = new DateTime(2026, 7, 1);

        static System.Xml.Linq.XElement Call(string op, params object[] args)
        {
            return Site.Call(Svc, op, Site.Login(), args);
        }

        static string Say(string op, params object[] args)
        {
            return Call(op, args).Value(op + "Result");
        }

        static DataTable Rows(string op, params object[] args)
        {
            return Call(op, args).Unzip<DataTable>(op + "Result");
        }

        static DataRow[] Mine(DataTable t, string column)
        {
            // Compares each row by prefix on the value's text, so the column may hold any type.
            return t.Rows.Cast<DataRow>().Where(r => r[column].ToString().StartsWith("M3")).ToArray();
        }

        /// <summary>Rows "day after June 30|terminal|qty|brokerage|online|order[|client]".</summary>
        static void Trades(params string[] rows)
        {
            // PostgreSQL arrays are 1-based, so f[1] is the day offset. A row without a seventh
            // field gives null there, and coalesce turns that into client M3C1. The rows are
            // joined with commas, so no field may contain one. Rate is fixed at 100, which makes
            // turnover equal to the absolute quantity times 100.
            Site.Sql("delete from trades where clientcode like 'M3%'; insert into trades (firmnumber, exchangecode, clientcode, branchcode, productcode, scripcode, rate, tradedate, terminalcode, " +
                "quantity, brokerage, online, orderno) select '01', 'NSE', coalesce(f[7], 'M3C1'), 'M3B1', 'M3P', 'X', 100, date '2026-06-30' + f[1]::int, f[2], f[3]::numeric, f[4]::numeric, f[5]::bool, f[6] " +
                "from (select string_to_array(unnest(string_to_array(:r, ',')), '|') f) x", ":r", string.Join(",", rows));
        }

        [Fact]
        public void RiskTemplateGivenToAClientIsListed()
        {
            // Client M3C1 is in branch M3B1 and client M3C2 is in branch M3B2. "on conflict do
            // nothing" lets reruns keep the existing clients.
            Site.Sql("delete from clientriskdetail where clientcode like 'M3%'; delete from clientrisktemplate where templatecode like 'M3%'; " +
                "insert into clientmaster (firmnumber, clientcode, clientname, branchcode) values ('01', 'M3C1', 'a', 'M3B1'), ('01', 'M3C2', 'b', 'M3B2') on conflict do nothing");
            Assert.Equal("Risk template M3T1 added", Say("SetClientRiskTemplate", "RiskTemplateID", 0, "Risktemplatecode", "M3T1",
                "RiskTemplateDetails", "VAR=20", "squareofftime", "15:10", "UserAction", "Add"));
            // The branch filter M3B1 should give the template only to M3C1; Single on the next
            // line fails if M3C2 also received it.
            Assert.Equal("Risk template of the clients added", Say("SetClientRiskDetails", "Risktemplatecode", "M3T1", "UserAction", "Add", "tcBranchfilter", "M3B1"));
            DataRow row = Mine(Rows("GetClientRiskDetails", "RecordNum", 1, "AllRecords", true, "RecAddClient", false), "clientcode").Single();
            Assert.Equal(new object[] { "M3C1", "M3T1", "VAR=20", "15:10" }, new[] { row["clientcode"], row["templatecode"], row["details"], row["squareofftime"] });
        }

        [Fact]
        public void TerminalsGetTheirBrokerage()
        {
            // Every trade is inserted under branch M3B1, even the one for client M3C2. Offset 34
            // is August 3, after the end date of July 31.
            Trades("2|M3TA|10|5|1|", "3|M3TA|-10|6|1||M3C2", "3|M3TB|5|2.5|1|", "34|M3TB|5|9|1|");
            DataRow[] rows = Mine(Rows("CTCLTerminalBrok", "tcFirmfilter", "01", "tdStartdate", D, "tdEnddate", D.AddDays(30), "tcBranchFilter", "M3B1"), "terminalcode");
            // M3TA: brokerage 5 + 6 = 11, turnover (10 + 10) × 100 = 2000. M3TB: only its July 3
            // trade counts, with brokerage 2.5 and turnover 5 × 100 = 500.
            Assert.Equal(new object[] { "M3TA", 11m, 2000m, "M3TB", 2.5m, 500m }, rows.SelectMany(r => new[] { r["terminalcode"], r["brokerage"], r["turnover"] }));
        }

        [Fact]
        public void AssistedOrdersAreCharged()
        {
            // Upserts a rate of 20 for firm 01 under an empty product code, so reruns only reset
            // the rate.
            Site.Sql("insert into orderassistcharge values ('01', '', 20) on conflict (firmnumber, productcode) do update set rate = 20");
            // O1 is split over two offline trades, O2 is offline, O3 is online and O4 falls on
            // August 3. That leaves two distinct offline orders in the period.
            Trades("2||10|5|0|O1", "2||5|5|0|O1", "3||5|5|0|O2", "3||5|5|1|O3", "34||5|5|0|O4");
            DataRow row = Mine(Rows("getOrderAssistcharges", "tcFirmfilter", "01", "tdStartdate", D, "tdEnddate", D.AddDays(30), 
                "tcProductFilter", "M3P"), "clientcode").Single();
            // Two orders at 20 give a charge of 40. The order count is compared as a long.
            Assert.Equal(new object[] { 2L, 40m }, new[] { row["orders"], row["charge"] });
        }

        [Fact]
        public void PaymentRequestStatusIsChanged()
        {
            Site.Sql("delete from paymentrequest where clientcode like 'M3%'; insert into paymentrequest (firmnumber, clientcode, amount, requestdate) values ('01', 'M3C1', 75, '2026-07-02'), ('01', 'M3C1', 9, '2026-07-09')");
            // Only the 75 request is targeted by id.
            object id = Site.Sql("select requestid from paymentrequest where clientcode = 'M3C1' and amount = 75").Rows[0][0];
            // The second input line "x|A" is malformed, and p_Error must name its line number and
            // text.
            Assert.Equal("Line 2 is wrong: x|A", Call("SaveChangePymtReqStatus", "p_Str", id + "|A\nx|A").Value("p_Error"));
            Assert.Equal("1 payment request(s) changed", Say("SaveChangePymtReqStatus", "p_Str", id + "|A"));
            // The July 1 to 2 range includes only the 75 request; the 9 request dated July 9 falls
            // outside it.
            DataRow row = Mine(Rows("getChangePymtReqStatus", "tdStartdate", D, "tdEnddate", D.AddDays(1)), "clientcode").Single();
            Assert.Equal("A", row["status"]);
        }

        [Fact]
        public void OperatorBranchesAreSaved()
        {
            Site.Sql("insert into usermaster (username, firmnumber) values ('M3OP', '01') on conflict do nothing; " +
                "insert into branchmaster (firmnumber, branchcode) values ('01', 'M3B1'), ('01', 'M3B2'), ('01', 'M3B3') on conflict do nothing");
            // BranchCodes is a comma-separated list, and the message must count the two branches
            // saved.
            Assert.Equal("2 branch(es) saved for operator M3OP", Say("BranchOptProfileUpdate", "vBranchOperatorProfileParam",
                new BranchOperatorProfileParam { Operator = "M3OP", BranchCodes = "M3B1,M3B3" }));
            DataTable rows = Rows("getBranchOptProfile", "tcOperator", "M3OP");
            // M3B2 must not be listed, and the two saved branches must come back in this order.
            Assert.Equal(new object[] { "M3B1", "M3B3" }, rows.Rows.Cast<DataRow>().Select(r => r["branchcode"]));
        }
    }
}
