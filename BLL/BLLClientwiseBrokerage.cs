/*
 * Produces a client-wise brokerage report from trades joined to clientmaster. Brokerage builds one
 * aggregated query in which every filter is a bind that, when empty or 0, turns its condition off.
 * Area supplies the zone, region, branch and client-text part of the where-clause and appends its
 * binds to the caller's list. getBrokerage zips the result, and getDosFile sends the same result
 * to PrintFile. The remaining methods serve pick lists and the settlement ranges of each exchange
 * and book type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class BLLClientwiseBrokerage : bllBase
    {
        public BLLClientwiseBrokerage(modUser user) : base(user)
        {
        }

        /// <summary>The where-clause of the zone, region and branch filters (each a comma list, unless its entire flag is 1) on clientmaster c
        /// and of the client code (angle 1: name) starting with main and holding sub; its binds added.</summary>
        internal static string Area(List<OracleParameter> binds, int entireZone, string zones, int entireRegion, string regions, int entireBranch, string branches, int angle, string main, string sub)
        {
            // In every SQL test an empty string means "no filter", so an entire flag of 1 forces
            // "". These binds are added to the caller's list, so the caller must pass the same
            // list it later uses to run the query, and it must not use the names :zones, :regions,
            // :branches, :main or :sub for anything else.
            binds.AddRange(new[] { Param(":zones", entireZone == 1 ? "" : bllRelRiskFact.Codes(zones)), Param(":regions", entireRegion == 1 ? "" : bllRelRiskFact.Codes(regions)),
                Param(":branches", entireBranch == 1 ? "" : bllRelRiskFact.Codes(branches)), Param(":main", main ?? ""), Param(":sub", sub ?? "") });
            string column = angle == 1 ? "c.clientname" : "c.clientcode";
            // A zone is resolved through regionmaster, so it matches clients whose region belongs
            // to that zone within their own firm. main is a prefix and sub a substring; with both
            // empty, any non-null value matches. The clause starts and ends with a space because
            // Brokerage joins it between "and" and "group by" without adding any.
            return " (:zones = '' or c.regioncode in (select regioncode from regionmaster where firmnumber = c.firmnumber and zonecode = any(string_to_array(:zones, ','))))" +
                " and (:regions = '' or c.regioncode = any(string_to_array(:regions, ','))) and (:branches = '' or c.branchcode = any(string_to_array(:branches, ',')))" +
                " and " + column + " ilike :main || '%' and " + column + " ilike '%' || :sub || '%' ";
        }

        /// <summary>Brokerage, turnover and trade count per client from the trades filtered; names from nameFrom to nameTo when given.</summary>
        DataTable Brokerage(int entireExchange, string exchanges, int entireBook, string books, int fromSettlement, int toSettlement, DateTime from, DateTime to, int ignoreFirm, int angle,
            string main, string sub, string transactionType, int entireZone, string zones, int entireRegion, string regions, int entireBranch, string branches, string firms, int entireProduct,
            string products, string nameFrom, string nameTo)
        {
            // When ignoreFirm is not 1, a firm list that comes out empty falls back to the login's
            // firm rather than all firms. A transaction type of 'B' keeps only positive quantities
            // and 'S' only negative ones. Any other value, including blank, keeps every trade.
            var binds = new List<OracleParameter> { Param(":firms", ignoreFirm == 1 ? "" : Codes(firms, User?.FirmNumber)), Param(":exchanges", entireExchange == 1 ? "" : bllRelRiskFact.Codes(exchanges)),
                Param(":books", entireBook == 1 ? "" : bllRelRiskFact.Codes(books)), Param(":products", entireProduct == 1 ? "" : bllRelRiskFact.Codes(products)),
                Param(":s1", fromSettlement), Param(":s2", toSettlement), Param(":d1", from.Date), Param(":d2", to.Date), Param(":type", (transactionType ?? "").Trim().ToUpperInvariant()),
                Param(":n1", nameFrom ?? ""), Param(":n2", nameTo ?? "") };
            // Area appends to binds, so it has to run before binds.ToArray() is called for the
            // query.
            string where = Area(binds, entireZone, zones, entireRegion, regions, entireBranch, branches, angle, main, sub);
            // A settlement start of 0 turns off the settlement range. Turnover is the sum of
            // |quantity| × rate rounded to 2 places, so trades of -10 at 101.5 and 5 at 100 give
            // 1015 + 500 = 1515.00. nameFrom compares the whole name, while nameTo compares only
            // its own length, so "SH" still includes "SHAH" and "SHARMA". A zero quantity has sign
            // 0, so it is dropped when the type is B or S. Rows are sorted by name and code when
            // angle is 1, and otherwise by code and firm.
            return GetDataTable("select t.firmnumber, t.clientcode, c.clientname, c.branchcode, count(*) trades, round(sum(abs(t.quantity) * t.rate), 2) turnover, sum(t.brokerage) brokerage " +
                "from trades t join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode where t.tradedate between :d1 and :d2 " +
                "and (:firms = '' or t.firmnumber = any(string_to_array(:firms, ','))) and (:exchanges = '' or t.exchangecode = any(string_to_array(:exchanges, ','))) " +
                "and (:books = '' or t.booktypecode = any(string_to_array(:books, ','))) and (:products = '' or t.productcode = any(string_to_array(:products, ','))) " +
                "and (:s1 = 0 or t.settlementno between :s1 and :s2) and (:type not in ('B', 'S') or sign(t.quantity) = case :type when 'B' then 1 else -1 end) " +
                "and (:n1 = '' or upper(c.clientname) >= upper(:n1)) and (:n2 = '' or upper(left(c.clientname, length(:n2))) <= upper(:n2)) and" + where +
                "group by 1, 2, 3, 4 order by " + (angle == 1 ? "3, 2" : "2, 1"), binds.ToArray());
        }

        static string Codes(string list, string fallback)
        {
            string codes = bllRelRiskFact.Codes(list);
            // Falls back only when the parsed list is empty; a null fallback becomes "".
            return codes == "" ? fallback ?? "" : codes;
        }

        public clsZipFile getBrokerage(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcTransactiontype, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string lcFirmFilter, int tnEntireproduct, string tcProductfilter, string lcReportOutput, string OptionType, string tcFilter1, string tcFilter2)
        {
            // tcFilter1 and tcFilter2 serve as the client-name range.
            return ToZipFile(Brokerage(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection,
                tcMainstring, tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, lcFirmFilter, tnEntireproduct, tcProductfilter, tcFilter1, tcFilter2));
        }

        /// <summary>The firm's exchanges and book types with their first and last settlements and dates.</summary>
        public clsZipFile getBrokerageDetails()
        {
            // Covers only the login's firm. The first and last settlements and dates are taken
            // over all settlements of each exchange and book type pair.
            return ToZipFile(GetDataTable("select exchangecode, booktypecode, min(settlementno) firstsettlement, max(settlementno) lastsettlement, min(startdate) startdate, max(enddate) enddate " +
                "from settlementmaster where firmnumber = :firm group by 1, 2 order by 1, 2", Param(":firm", User?.FirmNumber)));
        }

        public clsZipFile getClientlisttable(int tnAngleselection, string lcFilter)
        {
            return ToZipFile(ClientPickList(tnAngleselection, lcFilter, ""));
        }

        public clsZipFile getDosFile(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcTransactiontype, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string lcFirmFilter, string lcProductFilter, string ctxtFileName, int tnCopies, string gcCompanyName, string lcReportOutput, bool gcSetupDate, bool gcSetupTime, string lcReportNo, string lcReportSelect, int tnEntireproduct, string tcProductfilter, string OptionType, string tcStartclientname, string tcEndclientname)
        {
            string outputType;
            // A non-blank tcProductfilter wins over lcProductFilter. The start and end client
            // names become the name range, and the output type that PrintFile reports is thrown
            // away.
            return PrintFile(Brokerage(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection,
                tcMainstring, tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, lcFirmFilter, tnEntireproduct,
                string.IsNullOrWhiteSpace(tcProductfilter) ? lcProductFilter : tcProductfilter, tcStartclientname, tcEndclientname), ctxtFileName, 1, "ClientwiseBrokerage", null, out outputType, gcCompanyName, tnCopies);
        }

        public clsZipFile getcompanylisttable(int tnAngleselection, string lcFilter)
        {
            return ToZipFile(CompanyPickList(tnAngleselection, lcFilter, ""));
        }
    }
}
