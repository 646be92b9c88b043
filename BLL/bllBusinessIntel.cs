using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllBusinessIntel : bllBase
    {
        public bllBusinessIntel(modUser user) : base(user)
        {
        }

        static bool On(string flag)
        {
            return new[] { "1", "Y", "YES", "TRUE" }.Contains((flag ?? "").Trim().ToUpperInvariant());
        }

        /// <summary>Stock still pledged to the pledgee; empty client or scrip means any; margin-account rows only when asked, and
        /// with clear set only rows with quantity left.</summary>
        DataTable Pledged(string pledge, string client, string scrip, bool margin, bool clear)
        {
            return GetDataTable("select pledgeid, pledgecode, clientcode, scripcode, quantity, marginaccount from pledgestock where firmnumber = :firm and not unmarked " +
                "and pledgecode = :pledge and (clientcode = :client or :client = '') and (scripcode = :scrip or :scrip = '') and (:margin or not marginaccount) " +
                "and (quantity > 0 or not :clear) order by pledgeid", Param(":firm", User?.FirmNumber), Param(":pledge", pledge), Param(":client", client ?? ""),
                Param(":scrip", scrip ?? ""), Param(":margin", margin), Param(":clear", clear));
        }

        /// <summary>Moves each row (PledgeId) to its NewPledgeCode.</summary>
        public string SaveModifyPledgeeCode(List<modUnMkPledgeStk> lstUnMkPledgeStk)
        {
            int rows = lstUnMkPledgeStk.Sum(row => ExecuteNonQuery("update pledgestock set pledgecode = :newcode where firmnumber = :firm and pledgeid = :id",
                Param(":newcode", row.NewPledgeCode), Param(":firm", User?.FirmNumber), Param(":id", row.PledgeId)));
            return rows + " pledge row(s) moved";
        }

        public string SaveUnMarkPledgeStock(List<modUnMkPledgeStk> lstUnMkPledgeStk)
        {
            int rows = lstUnMkPledgeStk.Sum(row => ExecuteNonQuery("update pledgestock set unmarked = true where firmnumber = :firm and pledgeid = :id and not unmarked",
                Param(":firm", User?.FirmNumber), Param(":id", row.PledgeId)));
            return rows + " pledge row(s) unmarked";
        }

        public clsZipFile getUnMarkPledgeStock(string tcPledgeCode, string tcScripCode, string tcincludemarginacc, string tcclearbalance)
        {
            return ToZipFile(Pledged(tcPledgeCode, "", tcScripCode, On(tcincludemarginacc), On(tcclearbalance)));
        }

        /// <summary>The pledged rows of each pledgee (and client and scrip, where given) the list names.</summary>
        public clsZipFile submodifyPledge(List<modUnMkPledgeStk> lstsubmodifypledge)
        {
            var rows = new DataTable();
            foreach (modUnMkPledgeStk row in lstsubmodifypledge)
                rows.Merge(Pledged(row.PledgeCode, row.ClientCode, row.ScripCode, true, false));
            return ToZipFile(rows);
        }

        /// <summary>Per client, scrip and pledgee the pledges (kind P) less unpledges (U) up to the date, at the last rate.</summary>
        DataTable Pledges(DateTime upTo, DateTime marketDate, string pledgees, int entireBranch, string branches, int entireRegion, string regions, int entireZone, string zones)
        {
            Func<int, string, string> list = (entire, filter) => entire == 1 ? "" : bllTransactionDeletion.Keys(filter);
            return GetDataTable(HoldingsSql + @"SELECT i.clientcode, c.clientname, c.branchcode, i.pledgecode, i.scripcode, SUM(CASE kind WHEN 'P' THEN quantity ELSE -quantity END) AS quantity,
 COALESCE(lastrate, 0) AS rate, ROUND(SUM(CASE kind WHEN 'P' THEN quantity ELSE -quantity END) * COALESCE(lastrate, 0), 2) AS value
 FROM dpinstruction i JOIN clientmaster c USING (firmnumber, clientcode) LEFT JOIN px USING (scripcode) LEFT JOIN branchmaster b ON b.firmnumber = c.firmnumber AND b.branchcode = c.branchcode
 LEFT JOIN regionmaster r ON r.firmnumber = b.firmnumber AND r.regioncode = b.regioncode WHERE i.firmnumber = :firms AND kind IN ('P', 'U') AND status <> 'J'
 AND COALESCE(executiondate, requestdate) <= :upto AND (:pledgees = '' OR i.pledgecode = ANY(string_to_array(:pledgees, ','))) AND (:branches = '' OR c.branchcode = ANY(string_to_array(:branches, ',')))
 AND (:regions = '' OR b.regioncode = ANY(string_to_array(:regions, ','))) AND (:zones = '' OR r.zonecode = ANY(string_to_array(:zones, ',')))
 GROUP BY 1, 2, 3, 4, 5, 7 HAVING SUM(CASE kind WHEN 'P' THEN quantity ELSE -quantity END) > 0 ORDER BY 1, 4, 5",
                Param(":asof", marketDate.Date), Param(":firms", User.FirmNumber), Param(":exchanges", ""), Param(":clients", ""), Param(":upto", upTo.Date), Param(":pledgees", list(0, pledgees)),
                Param(":branches", list(entireBranch, branches)), Param(":regions", list(entireRegion, regions)), Param(":zones", list(entireZone, zones)));
        }

        public clsZipFile GetPledgeDetails(DateTime tdHoldingupto, DateTime tdMarketdate, string tcPledgefilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter)
        {
            return ToZipFile(Pledges(tdHoldingupto, tdMarketdate, tcPledgefilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter));
        }

        public clsZipFile getPledgeDtlsDosfile(DateTime tdHoldingupto, DateTime tdMarketdate, string tcPledgefilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, string tcFileName, int tnCopies, string p_OutputType)
        {
            string outputType;
            return PrintFile(Pledges(tdHoldingupto, tdMarketdate, tcPledgefilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter),
                tcFileName, p_OutputType == "XML" ? 2 : 1, "PledgeDetails", null, out outputType, null, tnCopies);
        }
    }
}
