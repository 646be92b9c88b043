/*
 * Computes the firm's cash-segment exposure per scrip. Exposure collects bind parameters, lets
 * BLLClientwiseBrokerage.Area add the zone, region and branch filter, and runs one query.
 * getDosFile sends that table to PrintFile as the NbfcExposure report, while getNbfcscripDetails
 * returns the same table zipped. getNbfcDetails separately lists branches with their region and
 * zone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class BLLNbfcExpo : bllBase
    {
        public BLLNbfcExpo(modUser user) : base(user)
        {
        }

        /// <summary>Per scrip the net quantity the firm's clients (filtered as BLLClientwiseBrokerage.Area) bought between the dates,
        /// valued at its last cash-segment rate up to the market date.</summary>
        DataTable Exposure(DateTime from, DateTime to, DateTime market, int entireZone, string zones, int entireRegion, string regions, int entireBranch, string branches, string main, string sub)
        {
            // Area adds its own parameters to this list, so the list must be built before the call
            // and turned into an array only afterwards. User?.FirmNumber binds null when there is
            // no user.
            var binds = new List<OracleParameter> { Param(":firm", User?.FirmNumber), Param(":d1", from.Date), Param(":d2", to.Date), Param(":md", market.Date) };
            // The returned fragment is pasted between "and" and "group by" with no spaces added,
            // so it has to carry its own leading and trailing whitespace.
            string where = BLLClientwiseBrokerage.Area(binds, entireZone, zones, entireRegion, regions, entireBranch, branches, 0, main, sub);
            // The inner query nets each client's quantity per scrip and drops clients whose net is
            // not positive, and the outer query then sums per scrip. Example: client A nets 70 and
            // client B nets -50, so the scrip gets 70. The rate is the latest CM trade on or
            // before the market date, and a missing rate leaves rate null with exposure 0; 70 at
            // 12.5 gives 875.00.
            return GetDataTable("with q as (select scripcode, sum(netqty) netqty from (select t.clientcode, t.scripcode, sum(t.quantity) netqty from trades t join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode " +
                "where t.firmnumber = :firm and t.segment = 'CM' and t.tradedate between :d1 and :d2 and" + where + "group by 1, 2 having sum(t.quantity) > 0) p group by 1) " +
                "select q.scripcode, s.scripname, q.netqty, r.rate, round(q.netqty * coalesce(r.rate, 0), 2) exposure from q left join scripmaster s on s.scripcode = q.scripcode " +
                "left join lateral (select rate from trades where scripcode = q.scripcode and segment = 'CM' and tradedate <= :md order by tradedate desc, tradeid desc limit 1) r on true order by 1", binds.ToArray());
        }

        public clsZipFile getDosFile(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcMainstring, string tcSubstring, string p_XmlFileName, string ctxtFileName, int tnCopies, string gcCompanyName, bool gcSetupDate, bool gcSetupTime)
        {
            // PrintFile's out parameter has to be supplied; its value is not read afterwards.
            string outputType;
            return PrintFile(Exposure(tdStartdate, tdEnddate, tdMarketdate, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcMainstring, tcSubstring),
                ctxtFileName, 1, "NbfcExposure", null, out outputType, gcCompanyName, tnCopies);
        }

        /// <summary>The firm's branches with their regions and zones.</summary>
        public clsZipFile getNbfcDetails()
        {
            // The left join keeps branches that have no matching region; their regioncode or
            // zonecode then come back null.
            return ToZipFile(GetDataTable("select b.branchcode, b.branchname, b.regioncode, r.zonecode from branchmaster b left join regionmaster r on r.firmnumber = b.firmnumber " +
                "and r.regioncode = b.regioncode where b.firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)));
        }

        public clsZipFile getNbfcscripDetails(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcMainstring, string tcSubstring)
        {
            return ToZipFile(Exposure(tdStartdate, tdEnddate, tdMarketdate, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcMainstring, tcSubstring));
        }
    }
}
