/*
 * Finds, for each client margin record in a date range, whether the margin exceeded what the
 * client had available in the ledger on that date.
 */
using System;
using Model;

namespace BLL
{
    public class BLLShortMarginClient : bllBase
    {
        public BLLShortMarginClient(modUser user) : base(user)
        {
        }

        /// <summary>Clients whose margin on a date between exceeded their ledger credit (available).</summary>
        public clsZipFile getShortMarginCli(DateTime ldStartDate, DateTime ldEndDate)
        {
            // Ledger postings up to and including the margin date are summed and negated, so a
            // credit balance of -5000 becomes 5000 available and a margin of 8000 then qualifies.
            // A client with no postings has 0 available.
            return ToZipFile(GetDataTable(@"select m.clientcode, m.margindate, m.marginamount, -coalesce(sum(l.amount), 0) as available from clientmargin m
  left join ledger l on l.firmnumber = m.firmnumber and l.clientcode = m.clientcode and l.voucherdate <= m.margindate
 where m.firmnumber = :firm and m.margindate between :sd and :ed group by 1, 2, 3 having m.marginamount > -coalesce(sum(l.amount), 0) order by 2, 1",
                Param(":firm", User?.FirmNumber), Param(":sd", ldStartDate.Date), Param(":ed", ldEndDate.Date)));
        }
    }
}
