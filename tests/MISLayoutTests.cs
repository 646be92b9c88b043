/*
 * Checks MISReportsService operations for settlement details, the MIS dashboard, grid layouts,
 * menu hit counts and the e-mail register. Each test seeds rows whose codes start with M1, calls
 * an operation through Rows or Text and compares the outcome. Every result is read from the
 * element named after the operation with "Result" appended.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    /// <summary>MISReportsService: settlement details, MIS dashboard, layouts, menu hits, e-mail log register.</summary>
    public class MISLayoutTests
    {
        const string Svc = "Services/MISReportsService.svc";
        /// <summary>
        /// Every seeded date is placed on or around this day.
        /// </summary>
        static readonly DateTime Day = new DateTime(2026, 5, 6);

        /// <summary>
        /// Unpacks the operation's result element as a DataTable; Text below reads the same element
        /// as plain text.
        /// </summary>
        static DataTable Rows(string op, params object[] args) => Site.Call(Svc, op, Site.Login(), args).Unzip<DataTable>(op + "Result");

        static string Text(string op, params object[] args) => Site.Call(Svc, op, Site.Login(), args).Value(op + "Result");

        [Fact]
        public void SettlementDetailsTakeTheSettlementOfTheDate()
        {
            // Exchange M1A belongs to segment M1S. The settlementmaster rows are inserted by
            // position with two trailing nulls. Settlement 1 ends May 5 and settlement 2 starts on
            // Day, May 6.
            Site.Sql("delete from settlementmaster where exchangecode = 'M1A'; delete from exchangemaster where exchangecode = 'M1A'; " +
                "insert into exchangemaster (exchangecode, exchangename, segment) values ('M1A', 'M1A', 'M1S'); " +
                "insert into settlementmaster values ('01', 'M1A', 'N', 1, '2026-05-04', '2026-05-05', null, null), ('01', 'M1A', 'N', 2, '2026-05-06', '2026-05-07', null, null)");
            DataTable rows = Rows("getSettlementDetails", "tcDateCategory", "T", "tdTransactionDate", Day, "tcSegment", "M1S");
            // Only settlement 2 may be listed for May 6 in segment M1S.
            Assert.Equal(new[] { 2 }, rows.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["settlementno"])));
        }

        [Fact]
        public void MISDashGivesTheDaysTurnoverAndBrokerage()
        {
            // On May 6, M1C1 trades 10 at 100 and -20 at 50, so turnover is 1000 + 1000 = 2000
            // when sales count by absolute value, and brokerage is 5 + 3 = 8. The May 7 trade and
            // client M1C2 must not add to either figure.
            Site.Sql("delete from trades where clientcode like 'M1%'; insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate, brokerage) values " +
                "('01', 'M1D', '2026-05-06', 'M1C1', 'S', 10, 100, 5), ('01', 'M1D', '2026-05-06', 'M1C1', 'S', -20, 50, 3), ('01', 'M1D', '2026-05-07', 'M1C1', 'S', 1, 9, 9), " +
                "('01', 'M1D', '2026-05-06', 'M1C2', 'S', 1, 9, 9)");
            DataRow row = Rows("fnMISDash", "tdTransactiondate", Day, "lcSelection", "M1C1").Rows[0];
            Assert.Equal(2000m, Convert.ToDecimal(row["turnover"]));
            Assert.Equal(8m, Convert.ToDecimal(row["brokerage"]));
        }

        [Fact]
        public void GridLayoutIsSavedStreamedAndDeleted()
        {
            Site.Sql("delete from layoutfile where reportcode = 'M1R'");
            // The uploaded file name joins the report code, report name and software type by
            // underscores, the same three values that GetLayoutStreamGrid is given below.
            Assert.Equal("Layout M1R Grid saved", Text("SaveLayoutGrid", "fileName", Site.Upload("M1R_Grid_BO.lay", "<layout m1/>")));
            string bytes = Text("GetLayoutStreamGrid", "reportCode", "M1R", "reportName", "Grid", "cSoftwaretype", "BO");
            // The streamed layout comes back as base64 and must decode to exactly the bytes of the
            // saved file.
            Assert.Equal(System.IO.File.ReadAllBytes(Site.DownloadFile("M1R_Grid_BO.lay")), Convert.FromBase64String(bytes));
            Assert.Equal("Layout deleted", Text("DeleteLayoutGrid", "fileName", "M1R_Grid_BO.lay"));
            // Deleting by file name must also remove the layoutfile row.
            Assert.Equal(0, Site.Sql("select * from layoutfile where reportcode = 'M1R'").Rows.Count);
        }

        [Fact]
        public void DailyHitCountsMenusPerOperator()
        {
            // On May 6, operator M1OA has two menu hits and M1OB has one. M1OB's May 9 hit lies
            // outside the one-day range.
            Site.Sql("delete from auditmenu where operator like 'M1%'; insert into auditmenu (auditdate, firmnumber, operator, menuname, softwaretype) values " +
                "('2026-05-06 10:00', '01', 'M1OA', 'A', 'M1'), ('2026-05-06 11:00', '01', 'M1OA', 'B', 'M1'), ('2026-05-06 12:00', '01', 'M1OB', 'A', 'M1'), ('2026-05-09', '01', 'M1OB', 'A', 'M1')");
            var param = new modDailyHitParam { FromDate = Day, ToDate = Day, SoftwareType = "M1" };
            DataTable rows = Rows("getDailyHitData", "DailyHitParam", param);
            // Checks both the counts and the order of operators.
            Assert.Equal(new[] { "M1OA:2", "M1OB:1" }, rows.Rows.Cast<DataRow>().Select(r => r["operator"] + ":" + r["hits"]));
        }

        [Fact]
        public void EmailRegisterListsTheClientsMailsOfThePeriod()
        {
            // Mails are tied to a client through the clientmaster email address. R1 and R2 belong
            // to M1E1 on May 6, R3 falls on June 1 and R4 belongs to M1E2.
            Site.Sql("delete from emaillog where toaddress like 'm1%'; delete from clientmaster where clientcode like 'M1E%'; " +
                "insert into clientmaster (firmnumber, clientcode, clientname, email) values ('01', 'M1E1', 'M1E1', 'm1e1@x.in'), ('01', 'M1E2', 'M1E2', 'm1e2@x.in'); " +
                "insert into emaillog (firmnumber, reportcode, toaddress, sendstatus, sentat) values ('01', 'R1', 'm1e1@x.in', 'Y', '2026-05-06 09:00'), " +
                "('01', 'R2', 'm1e1@x.in', 'N', '2026-05-06 10:00'), ('01', 'R3', 'm1e1@x.in', 'Y', '2026-06-01'), ('01', 'R4', 'm1e2@x.in', 'Y', '2026-05-06')");
            var param = new modSMSDetailReportparam { FromDate = Day, ToDate = Day, ClientFilter = "M1E1", BranchCode = "" };
            DataTable rows = Rows("getEmailregister", "vmodSMSDetailReportparam", param);
            // R2 has send status N and is still listed, so the register shows failed mails as well
            // as sent ones.
            Assert.Equal(new[] { "R1", "R2" }, rows.Rows.Cast<DataRow>().Select(r => (string)r["reportcode"]));
        }
    }
}
