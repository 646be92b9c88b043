/*
 * Returns net-income data from the ledger. getNetIncomeDetails supplies firm and branch lists, and
 * getBranchIncome totals postings on setup accounts per branch. The firm, branch and group filters
 * arrive as strings, are turned into comma-separated code lists by bllRelRiskFact.Codes, and an
 * empty list means no restriction.
 */
using System;
using Model;

namespace BLL
{
    public class BLLNetIncome : bllBase
    {
        public BLLNetIncome(modUser user) : base(user)
        {
        }

        public clsZipFile getNetIncomeDetails()
        {
            // Two result sets in one DataSet: every firm in multicompany unfiltered, then only the
            // user firm's branches.
            return ToZipFile(GetDataSet("select firmnumber, firmname from multicompany order by 1; select branchcode, branchname from branchmaster where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Per branch of main, the credits less debits of the dates on the firm's own accounts (setupaccounts, of the groups in sub); firms of the filter (else the user's).</summary>
        public clsZipFile getBranchIncome(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcFirmfilter)
        {
            string firms = bllRelRiskFact.Codes(tcFirmfilter);
            // Income is the negated sum, so credits (negative amounts) count as positive: a credit
            // of -500 and a debit of 200 give 300. With tnIgnorefirmnumber 1 all firms are
            // included; otherwise the filter's firms are used, or the user's firm when the filter
            // yields none. Branch and group lists that come back empty leave those filters off.
            return ToZipFile(GetDataTable("select l.branchcode, b.branchname, -sum(l.amount) income from ledger l join setupaccounts a on a.firmnumber = l.firmnumber and a.accountcode = l.clientcode " +
                "left join branchmaster b on b.firmnumber = l.firmnumber and b.branchcode = l.branchcode where l.voucherdate between :d1 and :d2 and (:firms = '' or l.firmnumber = any(string_to_array(:firms, ','))) " +
                "and (:branches = '' or l.branchcode = any(string_to_array(:branches, ','))) and (:groups = '' or a.groupcode = any(string_to_array(:groups, ','))) group by 1, 2 order by 1",
                Param(":d1", tdStartdate.Date), Param(":d2", tdEnddate.Date), Param(":firms", tnIgnorefirmnumber == 1 ? "" : firms == "" ? User.FirmNumber : firms),
                Param(":branches", bllRelRiskFact.Codes(tcMainstring)), Param(":groups", bllRelRiskFact.Codes(tcSubstring))));
        }
    }
}
