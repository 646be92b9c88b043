/*
 * Builds reports for the user's firm from branchmaster and trades: the branch list, each branch's
 * count of weekdays without trades, and turnover with brokerage per branch and exchange. Each
 * method runs one parameterised query and wraps the table with ToZipFile. Comma-separated filters
 * go through bllTransactionDeletion.Keys first.
 */
using System;
using Model;

namespace BLL
{
    public class bllCWNonTradeDays : bllBase
    {
        public bllCWNonTradeDays(modUser user) : base(user)
        {
        }

        public clsZipFile getBranchCodeDetails()
        {
            return ToZipFile(GetDataTable("select branchcode, branchname from branchmaster where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Per branch (and exchange, unless tnAcrosssegment) the weekdays without its trades; entire period: 1 April to ldTodaydate.</summary>
        public clsZipFile GetNonTradeDays(int lnEntiredate, DateTime ldStartdate, DateTime ldEnddate, int lnEntirebranch, string lcBranchcode, DateTime ldTodaydate, int tnAcrosssegment)
        {
            // The entire period starts on 1 April of the year three months back. With today in
            // February that is the previous calendar year's April; with today in May it is this
            // year's.
            DateTime from = lnEntiredate == 1 ? new DateTime(ldTodaydate.AddMonths(-3).Year, 4, 1) : ldStartdate;
            // s holds each exchange the firm traded, or a single '' row when across is 1, so all
            // exchanges pool. Branches are crossed with s and with each day, and weekends are
            // dropped by isodow < 6. A day counts when that branch has no trade on it. A firm with
            // no trades gets no rows at all.
            return ToZipFile(GetDataTable(@"with s as (select distinct case when :across = 1 then '' else exchangecode end ex from trades where firmnumber = :firm)
 select branchcode, ex, count(*) filter (where not exists (select 1 from trades t where firmnumber = :firm and t.branchcode = b.branchcode
 and tradedate = d and (ex = '' or exchangecode = ex))) nontradedays
 from branchmaster b, s, generate_series(cast(:sd as date), cast(:ed as date), interval '1 day') d where b.firmnumber = :firm and extract(isodow from d) < 6
 and (:allb = 1 or branchcode = any(string_to_array(:br, ','))) group by 1, 2 order by 1, 2",
                Param(":sd", from.Date), Param(":ed", (lnEntiredate == 1 ? ldTodaydate : ldEnddate).Date), Param(":across", tnAcrosssegment), Param(":firm", User.FirmNumber),
                Param(":allb", lnEntirebranch), Param(":br", bllTransactionDeletion.Keys(lcBranchcode))));
        }

        public clsZipFile GetFranchiseeTurnover(int lnEntiredate, DateTime ldStartdate, DateTime ldEnddate, string lcExchangefilter, int lnIncludePrevYear)
        {
            return ToZipFile(GetDataTable(@"select branchcode, exchangecode, sum(abs(quantity * rate)) turnover, sum(brokerage) brokerage from trades
 where firmnumber = :firm and (:alld = 1 or tradedate between :sd and :ed) and (:ex = '' or exchangecode = any(string_to_array(:ex, ',')))
 and (:prev = 1 or coalesce(financialyear, :fy) = :fy) group by 1, 2 order by 1, 2",
                Param(":firm", User.FirmNumber), Param(":alld", lnEntiredate), Param(":sd", ldStartdate.Date), Param(":ed", ldEnddate.Date),
                Param(":ex", bllTransactionDeletion.Keys(lcExchangefilter)), Param(":prev", lnIncludePrevYear), Param(":fy", User.FinancialYear ?? "")));
        }
    }
}
