using System;
using System.Data;
using System.Globalization;
using Model;

namespace BLL
{
    /// <summary>Payment determination: the pay-in dates that payments are determined against.</summary>
    public class bllPaymentDeterminationReport : bllBase
    {
        public bllPaymentDeterminationReport(modUser user) : base(user)
        {
        }

        /// <summary>
        /// The pay-in dates (dd/MM/yyyy, empty when there is none) of the settlements whose period covers the date, for the
        /// user's firm: the cash market's (CM) and the F&amp;O segment's (FO). settlementmaster has no segment column, so a
        /// settlement is F&amp;O when its exchange or book type code ends with "FO" (FO, NFO, BFO, NSEFO ...), cash market
        /// otherwise; where several settlements of a segment cover the date, the earliest pay-in date counts.
        /// </summary>
        public void GetDate(DateTime tdTransactiondate, out string CMPayindate, out string FOPayindate)
        {
            CMPayindate = string.Empty;
            FOPayindate = string.Empty;
            DataTable table = GetDataTable(
                "select case when upper(exchangecode) like '%FO' or upper(booktypecode) like '%FO' then 'FO' else 'CM' end as segment, " +
                "min(payindate) as payindate " +
                "from settlementmaster " +
                "where cast(:trandate as date) between startdate and enddate and payindate is not null " +
                "and (:firm = '' or firmnumber = :firm) " +
                "group by 1",
                Param(":trandate", tdTransactiondate.Date),
                Param(":firm", User?.FirmNumber ?? ""));
            foreach (DataRow row in table.Rows)
            {
                string date = Convert.ToDateTime(row["payindate"]).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                if (Convert.ToString(row["segment"]) == "FO")
                    FOPayindate = date;
                else
                    CMPayindate = date;
            }
        }
    }
}
