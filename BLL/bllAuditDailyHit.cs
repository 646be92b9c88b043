/*
 * Reports menu use recorded in auditmenu for the user's firm: the software types, the operators or
 * menus with hits in a date range, and daily hit counts.
 */
using System;
using Model;

namespace BLL
{
    public class bllAuditDailyHit : bllBase
    {
        public bllAuditDailyHit(modUser user) : base(user)
        {
        }

        public clsZipFile SoftwareType()
        {
            return ToZipFile(GetDataTable("select distinct softwaretype from auditmenu where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>The operators (cFiredFrom "M": the menus) with menu hits between the dates for the software type ('' all).</summary>
        public clsZipFile EntireMenuOperatorLoaded(DateTime dtFromDate, DateTime dtToDate, string cSoftwareType, string cFiredFrom)
        {
            // Only these two fixed column names reach the SQL text. "m" or "M" after trimming
            // picks menus; anything else, including null, picks operators.
            string column = (cFiredFrom ?? "").Trim().ToUpperInvariant().StartsWith("M") ? "menuname" : "operator";
            // The upper bound is the day after the to date, exclusive, so hits at any time on the
            // last day count. Equal from and to dates give exactly one day.
            return ToZipFile(GetDataTable("select distinct " + column + " from auditmenu where firmnumber = :firm and auditdate >= :f and auditdate < :t + interval '1 day' " +
                "and (:sw = '' or softwaretype = :sw) order by 1",
                Param(":firm", User.FirmNumber), Param(":f", dtFromDate.Date), Param(":t", dtToDate.Date), Param(":sw", cSoftwareType ?? "")));
        }

        /// <summary>Menus opened per operator and day between the dates, by software type, operator and menu filters (comma lists, '' all).</summary>
        public clsZipFile DailyHit(modDailyHitParam DailyHitParam)
        {
            // hits counts every opening, and menus counts distinct menu names. An operator opening
            // one menu three times in a day gets hits 3 and menus 1.
            return ToZipFile(GetDataTable(@"select operator, auditdate::date as hitdate, count(*) as hits, count(distinct menuname) as menus from auditmenu
where firmnumber = :firm and auditdate >= :f and auditdate < :t + interval '1 day' and (:sw = '' or softwaretype = :sw)
and (:op = '' or operator = any(string_to_array(:op, ','))) and (:mn = '' or menuname = any(string_to_array(:mn, ',')))
group by operator, auditdate::date order by operator, hitdate",
                Param(":firm", User.FirmNumber), Param(":f", DailyHitParam.FromDate.Date), Param(":t", DailyHitParam.ToDate.Date), Param(":sw", DailyHitParam.SoftwareType ?? ""),
                Param(":op", DailyHitParam.OperatorFilter ?? ""), Param(":mn", DailyHitParam.MenuFilter ?? "")));
        }
    }
}
