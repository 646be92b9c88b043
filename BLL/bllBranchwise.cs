/*
 * Builds branch-wise account reports from the ledger joined to setupaccounts: an expense
 * comparison against the same dates a year earlier, zipped or printed through Expense, and journal
 * totals per group and account. Firm, branch and group lists pass through bllRelRiskFact.Codes and
 * are matched as comma-separated text, an empty list taking all; the journal report's single group
 * is only trimmed. Firms are all when the ignore flag is 1, else the listed ones, else the user's
 * own.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllBranchwise : bllBase
    {
        public bllBranchwise(modUser user) : base(user)
        {
        }

        /// <summary>Per branch and account (setupaccounts, of the groups in sub when given) the postings between the dates, and beside them those
        /// of the same dates a year before (of PreFinancialYear when given); the firms filtered (the user's unless ignored), the branches in main.</summary>
        DataTable Expense(DateTime from, DateTime to, int ignoreFirm, string main, string sub, string firms, string previousYear)
        {
            string firmList = bllRelRiskFact.Codes(firms);
            // The where clause reads from the earlier start (p1) to the current end (d2) in one
            // pass, and the two filtered sums split those rows into this period and last year's.
            // The financial-year test applies only to the previous-year sum. With no posting in
            // the current dates, amount is null while previousamount is coalesced to 0.
            return GetDataTable("select l.branchcode, l.clientcode accountcode, a.accountname, a.groupcode, " +
                "sum(l.amount) filter (where l.voucherdate between :d1 and :d2) amount, " +
                "coalesce(sum(l.amount) filter (where l.voucherdate between :p1 and :p2 and (:py = '' or l.financialyear = :py)), 0) previousamount " +
                "from ledger l join setupaccounts a on a.firmnumber = l.firmnumber and a.accountcode = l.clientcode " +
                "where l.voucherdate between :p1 and :d2 and (:firms = '' or l.firmnumber = any(string_to_array(:firms, ','))) " +
                "and (:branches = '' or l.branchcode = any(string_to_array(:branches, ','))) and (:groups = '' or a.groupcode = any(string_to_array(:groups, ','))) " +
                "group by 1, 2, 3, 4 order by 1, 2",
                Param(":d1", from.Date), Param(":d2", to.Date), Param(":p1", from.Date.AddYears(-1)), Param(":p2", to.Date.AddYears(-1)), Param(":py", previousYear ?? ""),
                Param(":firms", ignoreFirm == 1 ? "" : firmList == "" ? User?.FirmNumber ?? "" : firmList),
                Param(":branches", bllRelRiskFact.Codes(main)), Param(":groups", bllRelRiskFact.Codes(sub)));
        }

        public clsZipFile getBranchExpense(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcFirmfilter, string tcoptnname, string PreFinancialYear)
        {
            return ToZipFile(Expense(tdStartdate, tdEnddate, tnIgnorefirmnumber, tcMainstring, tcSubstring, tcFirmfilter, PreFinancialYear));
        }

        public clsZipFile getDosBranchExpnFile(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcFirmfilter, string ctxtFileName, int tnCopies, string gcCompanyName, bool gcSetupDate, bool gcSetupTime, string lcReportType, string PreFinancialYear)
        {
            string outputType;
            // Same rows as getBranchExpense, handed to PrintFile under the BranchExpense name with
            // the copy count; the output type it reports is discarded.
            return PrintFile(Expense(tdStartdate, tdEnddate, tnIgnorefirmnumber, tcMainstring, tcSubstring, tcFirmfilter, PreFinancialYear), ctxtFileName, 1, "BranchExpense", null, out outputType,
                gcCompanyName, tnCopies);
        }

        /// <summary>The firm's account groups.</summary>
        public clsZipFile getExpenDetails()
        {
            return ToZipFile(GetDataTable("select groupcode, groupname, parentgroup from accountgroup where firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)));
        }

        /// <summary>The journal (JV) postings between the dates per account group and account, of the group given (all when blank) and the branches in main.</summary>
        public clsZipFile getJournalacctbifur(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, string tcMainstring, string tcFirmfilter, string tcGroupcode)
        {
            string firms = bllRelRiskFact.Codes(tcFirmfilter);
            // Only vouchers of type JV count. A blank or whitespace group code is trimmed to ''
            // and takes all groups.
            return ToZipFile(GetDataTable("select a.groupcode, l.clientcode accountcode, a.accountname, sum(l.amount) amount from ledger l join setupaccounts a on a.firmnumber = l.firmnumber " +
                "and a.accountcode = l.clientcode where l.vouchertype = 'JV' and l.voucherdate between :d1 and :d2 and (:firms = '' or l.firmnumber = any(string_to_array(:firms, ','))) " +
                "and (:grp = '' or a.groupcode = :grp) and (:branches = '' or l.branchcode = any(string_to_array(:branches, ','))) group by 1, 2, 3 order by 1, 2",
                Param(":d1", tdStartdate.Date), Param(":d2", tdEnddate.Date), Param(":firms", tnIgnorefirmnumber == 1 ? "" : firms == "" ? User?.FirmNumber ?? "" : firms),
                Param(":grp", (tcGroupcode ?? "").Trim()), Param(":branches", bllRelRiskFact.Codes(tcMainstring))));
        }
    }
}
