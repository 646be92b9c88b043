/*
 * Lists the exchanges that have settlements for the firm, with each exchange's name, segment,
 * latest settlement number and an OPEN or CLOSED status.
 */
using Model;

namespace BLL
{
    public class bllCashSegment : bllBase
    {
        public bllCashSegment(modUser user) : base(user)
        {
        }

        /// <summary>The exchanges (of the segment named) with their latest settlement, OPEN until it ends.</summary>
        public clsZipFile GetStatusAndExchange(string OptionName)
        {
            // An exchange missing from exchangemaster counts as CM. The status is OPEN while the
            // latest end date is today or later. A blank option lists every segment, and the
            // segment comparison ignores case.
            return ToZipFile(GetDataTable("select s.exchangecode, max(e.exchangename) exchangename, coalesce(max(e.segment), 'CM') segment, max(s.settlementno) settlementno, " +
                "case when max(s.enddate) >= current_date then 'OPEN' else 'CLOSED' end status from settlementmaster s left join exchangemaster e on e.exchangecode = s.exchangecode " +
                "where s.firmnumber = :firm and (:opt = '' or upper(coalesce(e.segment, 'CM')) = upper(:opt)) group by 1 order by 1", Param(":firm", User.FirmNumber), Param(":opt", (OptionName ?? "").Trim())));
        }
    }
}
