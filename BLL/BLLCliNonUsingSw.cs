/*
 * Finds clients who do not trade online. It gives lists of branches, zones and regions to choose
 * from, and a per-client count of trades and online trades filtered by those choices and a date
 * range.
 */
using System;
using Model;

namespace BLL
{
    public class BLLCliNonUsingSw : bllBase
    {
        public BLLCliNonUsingSw(modUser user) : base(user)
        {
        }

        /// <summary>The branches (B), zones (Z) and regions (R) to choose from.</summary>
        public clsZipFile getCriteriaDetails()
        {
            return ToZipFile(GetDataTable(@"select 'B' kind, branchcode code, branchname codename from branchmaster where firmnumber = :firm
 union all select 'Z', zonecode, zonename from zonemaster where firmnumber = :firm union all select 'R', regioncode, regionname from regionmaster where firmnumber = :firm", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Clients chosen with their (online) trades of the period; tcOptionType A: all, else those with no online trade.</summary>
        public clsZipFile getClientLevelnonusage(int lnEntireBranch, string lcBranchFilter, int lnEntireZone, string lcZoneFilter, int lnEntireRegion,
            string lcRegionFilter, int lnEntireDate, DateTime tdStartDate, DateTime tdEndDate, string tcOptionType)
        {
            // A filter marked entire (1) becomes empty, which turns it off in the query. Otherwise
            // it is passed through bllTransactionDeletion.Keys.
            Func<int, string, string> list = (entire, filter) => entire == 1 ? "" : bllTransactionDeletion.Keys(filter);
            // Trades are joined on the date test instead of filtered in WHERE, so clients without
            // trades keep a row with zero counts. The region comes from the branch, or from the
            // client when the branch has none. Option A keeps every client, and any other option
            // keeps only clients with no online trade.
            return ToZipFile(GetDataTable(@"select c.clientcode, c.branchcode, r.regioncode, zonecode, count(tradeid) trades, count(tradeid) filter (where online) onlinetrades
 from clientmaster c left join branchmaster b using (firmnumber, branchcode) left join regionmaster r on r.firmnumber = c.firmnumber and r.regioncode = coalesce(b.regioncode, c.regioncode)
 left join trades t on t.firmnumber = c.firmnumber and t.clientcode = c.clientcode and (:alld = 1 or tradedate between :sd and :ed)
 where c.firmnumber = :firm and (:br = '' or c.branchcode = any(string_to_array(:br, ','))) and (:zn = '' or zonecode = any(string_to_array(:zn, ',')))
 and (:rg = '' or r.regioncode = any(string_to_array(:rg, ','))) group by 1, 2, 3, 4 having (upper(:opt) = 'A' or count(tradeid) filter (where online) = 0) order by 1",
                Param(":alld", lnEntireDate), Param(":sd", tdStartDate.Date), Param(":ed", tdEndDate.Date), Param(":firm", User.FirmNumber), Param(":br", list(lnEntireBranch, lcBranchFilter)),
                Param(":zn", list(lnEntireZone, lcZoneFilter)), Param(":rg", list(lnEntireRegion, lcRegionFilter)), Param(":opt", tcOptionType ?? "")));
        }
    }
}
