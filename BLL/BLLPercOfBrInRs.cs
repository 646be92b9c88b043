/*
 * Ranks clients by their share of total brokerage over the trades that the zone, region, branch
 * and date filters admit, and lists the firm's zones, regions and branches those filters pick
 * from. Clientpiecomparision gathers its binds in b and lets TradeFilter build the where clause on
 * the same list. It then appends the option, client and settlement-date conditions before
 * grouping.
 */
using System;
using System.Linq;
using Model;

namespace BLL
{
    public class BLLPercOfBrInRs : BLLFranchiseeMISRpt
    {
        public BLLPercOfBrInRs(modUser user) : base(user) { }

        /// <summary>onlyPremium 1: option trades (scrips ending CE/PE) only.</summary>
        public clsZipFile Clientpiecomparision(DateTime from, DateTime to, int onlyPremium, int allBranch, string branches, int allRegion, string regions, int allZone,
            string zones, DateTime settleFrom, DateTime settleTo, string option, int topClients, string clientFile)
        {
            // Takes the first field of each uploaded line, trimmed and comma-joined: lines "A01,x"
            // and " B02" give "A01,B02". With no file the string stays empty, and the query's :cf
            // = '' test then admits every client.
            string clients = string.IsNullOrWhiteSpace(clientFile) ? "" : string.Join(",", ReadUpload(clientFile).Select(l => l[0].Trim()));
            // A settleFrom with year 1900 or earlier, such as default(DateTime), sets :anys to 1,
            // so the settlement end-date test is skipped.
            var b = Binds(Param(":prem", onlyPremium), Param(":cf", clients), Param(":top", topClients),
                Param(":anys", settleFrom.Year > 1900 ? 0 : 1), Param(":sd1", settleFrom.Date), Param(":sd2", settleTo.Date));
            string where = TradeFilter(b, from, to, 0, 0, "", 0, 0, "", "", All(allZone, zones), All(allRegion, regions), All(allBranch, branches));
            // The windowed SUM adds the per-client sums across all groups, and window functions
            // run before LIMIT, so shares stay against the full total even with topClients:
            // brokerages 30 and 10 give 75 and 25. NULLIF gives a null share when the total is 0.
            // A null LIMIT (topClients 0 or less) returns all clients, highest brokerage first,
            // ties by code.
            return ToZipFile(GetDataTable("SELECT t.clientcode, MAX(c.clientname) AS clientname, SUM(t.brokerage) AS brokerage, ROUND(SUM(t.brokerage) * 100 / NULLIF(SUM(SUM(t.brokerage)) OVER (), 0), 4) AS percentage" +
                where + " AND (:prem <> 1 OR t.scripcode ~ '(CE|PE)$') AND (:cf = '' OR t.clientcode = ANY(string_to_array(:cf, ',')))" +
                " AND (:anys = 1 OR EXISTS (SELECT 1 FROM settlementmaster s WHERE (s.firmnumber, s.exchangecode, s.booktypecode, s.settlementno) = (t.firmnumber, t.exchangecode, t.booktypecode, t.settlementno) AND s.enddate BETWEEN :sd1 AND :sd2))" +
                " GROUP BY 1 ORDER BY 3 DESC, 1 LIMIT CASE WHEN :top > 0 THEN :top END", b.ToArray()));
        }

        /// <summary>
        /// The tagged rows sort by the kind text, so BRANCH rows come first, then REGION, then
        /// ZONE, each by code.
        /// </summary>
        public clsZipFile getAllCriDetails()
            => ToZipFile(GetDataTable(@"SELECT 'ZONE' AS kind, zonecode AS code, zonename AS name FROM zonemaster WHERE firmnumber = :firm
 UNION ALL SELECT 'REGION', regioncode, regionname FROM regionmaster WHERE firmnumber = :firm
 UNION ALL SELECT 'BRANCH', branchcode, branchname FROM branchmaster WHERE firmnumber = :firm ORDER BY 1, 2", Param(":firm", User?.FirmNumber)));
    }
}
