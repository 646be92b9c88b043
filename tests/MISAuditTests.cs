/*
 * Checks the audit-trail reports by inserting rows straight into auditdatabase and asking the
 * reports service for a slice of them. Each test clears its A0 prefix and then seeds matching
 * rows. Beside them it seeds rows that differ in just one filter: date, account, table, operator
 * or voucher. The expected result then shows each of those filters is applied.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>MISReportsService: the audit trail of masters and vouchers.</summary>
    public class MISAuditTests
    {
        const string Svc = "Services/MISReportsService.svc";

        /// <summary>
        /// Every row is stored as an EDIT by firm 01, with the audit date reused as the voucher
        /// date.
        /// </summary>
        static void Audit(string table, string account, string voucher, string op, DateTime when, string oldValue, string newValue)
        {
            Site.Sql(@"insert into auditdatabase (auditdate, firmnumber, operator, tablename, accountcode, voucherno, voucherdate, operation, oldvalue, newvalue)
 values (:d, '01', :o, :t, :a, :v, :d, 'EDIT', :ov, :nv)", ":d", when, ":o", op, ":t", table, ":a", account, ":v", voucher, ":ov", oldValue, ":nv", newValue);
        }

        [Fact]
        public void ClientMasterChangesOfTheDatesAreListed()
        {
            Site.Sql("delete from auditdatabase where accountcode like 'A0%'");
            Audit("clientmaster", "A0CL1", "", "fenra", new DateTime(2026, 5, 3, 10, 0, 0), "Old name", "New name");
            Audit("clientmaster", "A0CL1", "", "fenra", new DateTime(2026, 5, 4, 11, 0, 0), "Mumbai", "Pune");
            // Lies after the end of the requested range, so it must be excluded.
            Audit("clientmaster", "A0CL1", "", "fenra", new DateTime(2026, 6, 9), "Pune", "Delhi");
            // Other account, excluded by tcAccountcode.
            Audit("clientmaster", "A0CL2", "", "fenra", new DateTime(2026, 5, 3), "x", "y");
            // Same account in another table; it must not appear in the client-master report.
            Audit("clientdpaccount", "A0CL1", "", "fenra", new DateTime(2026, 5, 3), "dp1", "dp2");
            var rows = Site.Call(Svc, "getAuditClientMaster", Site.Login(), "tdAuditstartdate", new DateTime(2026, 5, 1), "tdAuditenddate", new DateTime(2026, 5, 31),
                "tnAcctorOperator", 0, "tcAccountcode", "A0CL1", "tnIgnoreacctopname", 0).Unzip<DataTable>("getAuditClientMasterResult").Rows.Cast<DataRow>().ToList();
            // The two in-range changes come back in time order.
            Assert.Equal(new[] { "New name", "Pune" }, rows.Select(r => r["newvalue"].ToString()));
            Assert.All(rows, r => Assert.Equal("A0CL1", r["accountcode"]));
        }

        [Fact]
        public void ChangedJournalVoucherIsListed()
        {
            Site.Sql("delete from auditdatabase where voucherno like 'A0%'");
            Audit("journal", "A0JC", "A0V5", "A0OP", new DateTime(2026, 7, 2), "amount 100", "amount 150");
            // A0V12 sorts between A0V1 and A0V9 as text, yet the single expected row shows it is
            // left out.
            Audit("journal", "A0JC", "A0V12", "A0OP", new DateTime(2026, 7, 2), "amount 1", "amount 2");
            // In the voucher range but entered by operator A0OQ, so tcOperatorCode removes it.
            Audit("journal", "A0JC", "A0V6", "A0OQ", new DateTime(2026, 7, 2), "amount 3", "amount 4");
            // Same operator but the cashbank table, outside the journal report.
            Audit("cashbank", "A0JC", "A0V7", "A0OP", new DateTime(2026, 7, 2), "amount 5", "amount 6");
            // tcOperation is passed as Edit while the rows hold EDIT.
            var rows = Site.Call(Svc, "getAuditJournal", Site.Login(), "tdAuditstartdate", new DateTime(2026, 7, 1), "tdAuditenddate", new DateTime(2026, 7, 3),
                "tnOperator", 1, "tcOperatorCode", "A0OP", "tnVoucher", 1, "tcVoucherFrom", "A0V1", "tcVoucherTo", "A0V9", "tnVoucherDate", 0, "tnSortingFilter", 1,
                "tcOperation", "Edit").Unzip<DataTable>("getAuditJournalResult").Rows.Cast<DataRow>().ToList();
            var row = Assert.Single(rows);
            Assert.Equal("A0V5", row["voucherno"]);
            Assert.Equal("amount 100", row["oldvalue"]);
            Assert.Equal("amount 150", row["newvalue"]);
        }
    }
}
