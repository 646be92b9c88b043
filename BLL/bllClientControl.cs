/*
 * Produces the client control report. Per client it shows the ledger balance, up to four
 * per-exchange balances, the latest margin and held stock valued at the last rate, filtered by
 * organisational hierarchy and by code or name patterns. Controls builds this query on top of
 * HoldingsSql, whose pos and px relations supply net quantities and last rates. List, Firms and In
 * turn comma filters into SQL, where an empty string means no restriction. ClientControl returns
 * the grid. GetDosClientControl renames the exchange columns, filters debit or credit balances,
 * sorts and prints. Clientcontrolbreakup lists the holdings behind the stock value.
 */
using System;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllClientControl : bllBase
    {
        public bllClientControl(modUser user) : base(user)
        {
        }

        /// <summary>
        /// An entire flag of 1 returns "", which In treats as no filter.
        /// </summary>
        static string List(string filter, int entire = 0)
        {
            return entire == 1 ? "" : bllTransactionDeletion.Keys(filter);
        }

        /// <summary>
        /// With no firm filter, the report is limited to the user's own firm rather than all firms.
        /// </summary>
        string Firms(string filter)
        {
            return List(filter) == "" ? User.FirmNumber : List(filter);
        }

        /// <summary>
        /// For column c.branchcode and bind :branches this yields " AND (:branches = '' OR
        /// c.branchcode = ANY(string_to_array(:branches, ',')))". Both arguments are spliced into
        /// the SQL text, so only fixed names may be passed.
        /// </summary>
        static string In(string column, string bind)
        {
            return " AND (" + bind + " = '' OR " + column + " = ANY(string_to_array(" + bind + ", ',')))";
        }

        /// <summary>Per client with a balance or stock (any with complete 1) whose code (angle 1: name) starts with main and holds sub: the ledger balance, of four exchanges too (ex1..ex4), the latest margin and the stock at the last rate.</summary>
        DataTable Controls(DateTime start, DateTime end, int upToDate, DateTime spanDate, DateTime marketDate, string firms, string zones, string regions, string branches,
            string families, string dealers, string subgroups, string teamleaders, string introducers, string rms, int noSub, int complete, int angle, string main, string sub, params string[] exchanges)
        {
            // Angle selection 1 matches main and sub against the client name; any other value
            // matches them against the code.
            string col = angle == 1 ? "c.clientname" : "c.clientcode";
            // Builds ex1..ex4, each the ledger sum for one of :e1..:e4. The parameters below pad
            // the exchanges to four with "" and ignore any beyond four, so an unused slot is a
            // null column.
            string ex = string.Concat(Enumerable.Range(1, 4).Select(i => ", SUM(amount) FILTER (WHERE exchangecode = :e" + i + ") AS ex" + i));
            // stock values only positive net quantities, counting a missing rate as 0. bal sums
            // ledger amounts up to end, and from start onward unless upto is set. Margin is the
            // latest clientmargin on or before the span date, else 0. Without complete, only
            // clients with ledger rows or positive stock appear. main is a case-insensitive prefix
            // and sub a substring, where % or _ act as wildcards. A client whose branch has no
            // region fails any zone filter. Zones, regions and branches arrive already passed
            // through List; the other hierarchy filters go through List here.
            return GetDataTable(HoldingsSql + @", stock AS (SELECT firmnumber, clientcode, SUM(netqty * COALESCE(lastrate, 0)) AS stockvalue FROM pos LEFT JOIN px USING (scripcode) WHERE netqty > 0 GROUP BY 1, 2),
bal AS (SELECT firmnumber, clientcode, SUM(amount) AS ledgerbalance" + ex + @" FROM ledger WHERE voucherdate <= :end AND (:upto OR voucherdate >= :start) GROUP BY 1, 2)
SELECT c.firmnumber, c.clientcode, c.clientname, c.branchcode, c.familycode, COALESCE(ledgerbalance, 0) AS ledgerbalance, ex1, ex2, ex3, ex4,
 COALESCE((SELECT marginamount FROM clientmargin m WHERE (m.firmnumber, m.clientcode) = (c.firmnumber, c.clientcode) AND margindate <= :span ORDER BY margindate DESC LIMIT 1), 0) AS margin,
 ROUND(COALESCE(stockvalue, 0), 2) AS stockvalue FROM clientmaster c LEFT JOIN bal b USING (firmnumber, clientcode) LEFT JOIN stock s USING (firmnumber, clientcode)
 LEFT JOIN branchmaster br ON br.firmnumber = c.firmnumber AND br.branchcode = c.branchcode LEFT JOIN regionmaster r ON r.firmnumber = c.firmnumber AND r.regioncode = br.regioncode
 WHERE (:all OR b.clientcode IS NOT NULL OR s.clientcode IS NOT NULL) AND " + col + " ILIKE :main || '%' AND " + col + " ILIKE '%' || :sub || '%'" + In("c.firmnumber", ":firms") + In("r.zonecode", ":zones") + In("br.regioncode", ":regions") + In("c.branchcode", ":branches") +
 In("c.familycode", ":families") + In("c.dealercode", ":dealers") + In("c.subgroupcode", ":subgroups") + In("c.teamleadercode", ":teamleaders") + In("c.introducercode", ":introducers") +
 In("c.rmcode", ":rms") + " AND NOT (:nosub AND c.clientcode IN (SELECT clientcode FROM subbrokvariation v WHERE v.firmnumber = c.firmnumber)) ORDER BY 1, 2",
                new[] { Param(":asof", marketDate.Date), Param(":firms", Firms(firms)), Param(":exchanges", ""), Param(":clients", ""),
                    Param(":end", end == DateTime.MinValue ? DateTime.MaxValue.Date : end.Date), Param(":upto", upToDate == 1), Param(":start", start.Date), Param(":span", spanDate.Date),
                    Param(":zones", zones), Param(":regions", regions), Param(":branches", branches), Param(":families", List(families)), Param(":dealers", List(dealers)),
                    Param(":subgroups", List(subgroups)), Param(":teamleaders", List(teamleaders)), Param(":introducers", List(introducers)), Param(":rms", List(rms)), Param(":nosub", noSub == 1),
                    Param(":all", complete == 1), Param(":main", main ?? ""), Param(":sub", sub ?? "") }
                    .Concat(Enumerable.Range(0, 4).Select(i => Param(":e" + (i + 1), i < exchanges.Length ? exchanges[i] ?? "" : ""))).ToArray());
        }

        public clsZipFile ClientControl(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnorefirmnumber, int tnIgnoresubbroker, DateTime tdSpandate, int tnApplycredit, int tnIncludebenbalance, DateTime tdPoadate, string tcFirmfilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcFamilyfilter, string tcSubgroupfilter, string tcTeamleaderfilter, string tcIntroducerfilter, string tcRelmanagerfilter, string tcDealerfilter, DateTime tdMarketdate, int tnUptodate, string PreFinancialYear, out string p_OutputType, int tnApprovedscrips, bool tlWebService, int tnIgnoreCuspastocks, int tnIncludecashmargin, int tnCompletemaster)
        {
            // No exchanges are passed, so ex1..ex4 are bound to blank.
            DataTable rows = Controls(tdStartdate, tdEnddate, tnUptodate, tdSpandate, tdMarketdate, tcFirmfilter, List(tcZoneFilter, tnEntireZone), List(tcRegionfilter, tnEntireRegion),
                List(tcBranchfilter, tnEntirebranch), tcFamilyfilter, tcDealerfilter, tcSubgroupfilter, tcTeamleaderfilter, tcIntroducerfilter, tcRelmanagerfilter, tnIgnoresubbroker, tnCompletemaster, tnAngleselection, tcMainstring, tcSubstring);
            // "GRID" signals that there are rows to show; an empty result reports no output type.
            p_OutputType = rows.Rows.Count == 0 ? "" : "GRID";
            return tlWebService ? SmsList(rows) : ToZipFile(rows);
        }

        /// <summary>The branches with their region and zone.</summary>
        public clsZipFile ClientControlDetails()
        {
            // The left join keeps branches without a region, with null region and zone.
            return ToZipFile(GetDataTable("select branchcode, branchname, regioncode, zonecode from branchmaster left join regionmaster using (firmnumber, regioncode) where firmnumber = :firm order by 1",
                Param(":firm", User.FirmNumber)));
        }

        public clsZipFile ClientControlExchPref()
        {
            // Not filtered by firm: every exchange in exchangemaster is listed.
            return ToZipFile(GetDataTable("select exchangecode, exchangename, segment from exchangemaster order by exchangecode"));
        }

        /// <summary>The client's (or branch's) holdings at the last rate.</summary>
        public clsZipFile Clientcontrolbreakup(int tnAngleselection, string tcMainstring, string tcSubstring, string tcFirmFilter, DateTime tdPoadate, int tnProductgroup, string tcClientcode, string tcBranchcode, int tnIgnorecusaaccount, double tnAboveage, DateTime tdMarketdate, DateTime tdSpandate)
        {
            // Reuses HoldingsSql with :clients set to the single client (blank means all) and no
            // exchange restriction. Only positive net quantities are listed. value counts a
            // missing rate as 0, while lastrate itself stays null.
            return ToZipFile(GetDataTable(HoldingsSql + @"SELECT clientcode, clientname, branchcode, scripcode, scripname, netqty, lastrate, ROUND(netqty * COALESCE(lastrate, 0), 2) AS value
 FROM pos JOIN clientmaster USING (firmnumber, clientcode) LEFT JOIN px USING (scripcode) LEFT JOIN scripmaster USING (scripcode) WHERE netqty > 0 AND (:branch = '' OR branchcode = :branch) ORDER BY 1, 4",
                Param(":asof", tdMarketdate.Date), Param(":firms", Firms(tcFirmFilter)), Param(":exchanges", ""), Param(":clients", tcClientcode ?? ""),
                Param(":branch", tcBranchcode ?? "")));
        }

        public EmailParameter GetClientEmailDetails(string cClientCode)
        {
            // Null when the firm has no such client.
            return GetList<EmailParameter>("select email as toaddress, ccemail as ccaddress, bccemail as bccaddress from clientmaster where firmnumber = :firm and clientcode = :code", Param(":firm", User.FirmNumber), Param(":code", cClientCode ?? "")).FirstOrDefault();
        }

        /// <summary>The exchanges' balances as columns named by them; debits (filter D) or credits (C) only when asked.</summary>
        public clsZipFile GetDosClientControl(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnorefirmnumber, int tnIgnoresubbroker, DateTime tdSpandate, int tnApplycredit, int tnIncludebenbalance, DateTime tdPoadate, string tcFirmfilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcFirstExch, string tcSecondExch, string tcThirdExch, string tcFourthExch, string tnOrderBy, int tnAscending, string tcFilterBy, string tcfilename, int tncopies, int tnFileType, string tcFirmname, string tcFamilyfilter, string tcSubgroupfilter, string tcTeamleaderfilter, string tcIntroducerfilter, string tcRelmanagerfilter, string tcDealerfilter, DateTime tdMarketdate, int tnUptodate, string PreFinancialYear, out string p_OutputType, int tnApprovedscrips, int tnIgnoreCuspastocks, int tnIncludecashmargin, int tnCompletemaster)
        {
            string[] exchanges = { tcFirstExch, tcSecondExch, tcThirdExch, tcFourthExch };
            DataTable rows = Controls(tdStartdate, tdEnddate, tnUptodate, tdSpandate, tdMarketdate, tcFirmfilter, List(tcZoneFilter, tnEntireZone), List(tcRegionfilter, tnEntireRegion),
                List(tcBranchfilter, tnEntirebranch), tcFamilyfilter, tcDealerfilter, tcSubgroupfilter, tcTeamleaderfilter, tcIntroducerfilter, tcRelmanagerfilter, tnIgnoresubbroker, tnCompletemaster, tnAngleselection, tcMainstring, tcSubstring, exchanges);
            // Runs from the fourth column down. A blank exchange, or one already present as a
            // column, drops its column. For the same code given fourth and second, ex4 is renamed
            // to it and ex2 is then removed, so the later slot keeps the name.
            for (int i = 3; i >= 0; i--)
                if (string.IsNullOrWhiteSpace(exchanges[i]) || rows.Columns.Contains(exchanges[i]))
                    rows.Columns.Remove("ex" + (i + 1));
                else
                    rows.Columns["ex" + (i + 1)].ColumnName = exchanges[i];
            // D keeps debit balances (ledgerbalance above 0), C keeps credit balances (below 0),
            // and anything else keeps all rows.
            string filter = (tcFilterBy ?? "").Trim().ToUpper();
            // Sorting applies only when tnOrderBy names an existing column, including a renamed
            // exchange column. Brackets allow names with spaces, and any tnAscending other than 1
            // sorts descending.
            var view = new DataView(rows, filter == "D" ? "ledgerbalance > 0" : filter == "C" ? "ledgerbalance < 0" : "",
                rows.Columns.Contains(tnOrderBy ?? "") ? "[" + tnOrderBy + "]" + (tnAscending == 1 ? "" : " DESC") : "", DataViewRowState.CurrentRows);
            // The view's filtered, sorted rows are copied into a new table for printing, and
            // PrintFile sets p_OutputType.
            return PrintFile(view.ToTable(), tcfilename, tnFileType, "ClientControl", null, out p_OutputType, tcFirmname, tncopies);
        }
    }
}
