/*
 * Builds client, NAV and margin reports for the user's firm, each bounded by date-only values and
 * returned zipped, and saves NAV rates. Status appends an active filter followed by "order by 1"
 * to two client queries. It must therefore come last in their SQL and needs :st bound.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllClientOpeningDate : bllBase
    {
        public bllClientOpeningDate(modUser user) : base(user)
        {
        }

        /// <summary>Status A: active clients, I: inactive, else all.</summary>
        const string Status = " and case upper(:st) when 'A' then c.active when 'I' then not c.active else true end order by 1";

        /// <summary>Clients opened in the dates; tlWebService: as an SMS file.</summary>
        public clsZipFile GetClientOpeningDate(DateTime ldStartDate, DateTime ldEndDate, string lcStatus, bool tlWebService)
        {
            // A null lcStatus binds '' and matches no case branch, so all clients are kept.
            // between includes both the start date and the end date.
            DataTable rows = GetDataTable("select clientcode, clientname, branchcode, createddate, active from clientmaster c where firmnumber = :firm and createddate between :sd and :ed" + Status,
                Param(":firm", User.FirmNumber), Param(":sd", ldStartDate.Date), Param(":ed", ldEndDate.Date), Param(":st", lcStatus ?? ""));
            return tlWebService ? SmsFile(rows) : ToZipFile(rows);
        }

        /// <summary>NAV rates of the period; with tnOnlyTdaybalance only those of its last day.</summary>
        public clsZipFile GetNavDetails(DateTime tdStartDate, DateTime tdEndDate, int tnOnlyTdaybalance, string OptionName)
        {
            // With :only 0 the whole period is returned; any other value keeps only rows dated on
            // the end date, so 1 over 1–5 Jan returns 5 Jan's rates alone.
            return ToZipFile(GetList<NAVRateUpdateSC>("select * from navrate where firmnumber = :firm and navdate between :sd and :ed and (:only = 0 or navdate = :ed) order by 2, 3",
                Param(":firm", User.FirmNumber), Param(":sd", tdStartDate.Date), Param(":ed", tdEndDate.Date), Param(":only", tnOnlyTdaybalance)));
        }

        public string InsertNavDetails(List<NAVRateUpdateSC> lstNav)
        {
            // Each NAV rate gets its own upsert and the affected row counts are summed into the
            // message. The values list has no column names, so it binds in the table's column
            // order: firm, date, scheme code, name, rate.
            return lstNav.Sum(n => ExecuteNonQuery(@"insert into navrate values (:firm, :dt, :sc, :sn, :rate)
 on conflict (firmnumber, navdate, schemecode) do update set schemename = :sn, navrate = :rate",
                Param(":firm", User.FirmNumber), Param(":dt", n.NAVDATE.Date), Param(":sc", n.SCHEMECODE), Param(":sn", n.SCHEMENAME), Param(":rate", n.NAVRATE))) + " NAV rate(s) saved";
        }

        /// <summary>The clients the file lists, with their RMs.</summary>
        public clsZipFile GetRMClientDetails(string tcStatus, string fileName)
        {
            // Takes the trimmed first field of every upload line, joins the fields with commas and
            // splits them back into an array in SQL. The left join keeps clients who have no RM,
            // with rmname null.
            return ToZipFile(GetDataTable(@"select c.clientcode, clientname, c.branchcode, c.rmcode, rmname from clientmaster c left join relationshipmaster r
 on r.firmnumber = c.firmnumber and r.rmcode = c.rmcode where c.firmnumber = :firm and clientcode = any(string_to_array(:codes, ','))" + Status,
                Param(":firm", User.FirmNumber), Param(":codes", string.Join(",", ReadUpload(fileName).Select(f => f[0].Trim()))), Param(":st", tcStatus ?? "")));
        }

        public clsZipFile GetProbablespanDetails(DateTime tdStartdate, DateTime tdEndDate)
        {
            // For each client over the dates, probablespan is the highest margin and averagespan
            // the mean rounded to 2 places; margins 100 and 150 give 150 and 125.
            return ToZipFile(GetDataTable(@"select clientcode, max(marginamount) probablespan, round(avg(marginamount), 2) averagespan from clientmargin
 where firmnumber = :firm and margindate between :sd and :ed group by 1 order by 1", Param(":firm", User.FirmNumber), Param(":sd", tdStartdate.Date), Param(":ed", tdEndDate.Date)));
        }

        /// <summary>Clients made inactive in the period.</summary>
        public clsZipFile getDormantSuspensionDetail(DormantSuspensionDetail DormantSuspansionParam)
        {
            DormantSuspensionDetail p = DormantSuspansionParam;
            // A null BranchCode binds '', which matches every branch through "in ('',
            // branchcode)".
            return ToZipFile(GetDataTable(@"select clientcode, clientname, branchcode, modifieddate from clientmaster where firmnumber = :firm and not active
 and modifieddate between :sd and :ed and :br in ('', branchcode) order by 1", Param(":firm", User.FirmNumber), Param(":sd", p.FromDate.Date), Param(":ed", p.ToDate.Date), Param(":br", p.BranchCode ?? "")));
        }
    }
}
