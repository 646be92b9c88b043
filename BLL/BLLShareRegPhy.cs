/*
 * Lists the firm's physical share entries in a date range with the certificates and
 * distinctive-number ranges recorded for them.
 */
using System;
using Model;

namespace BLL
{
    public class BLLShareRegPhy : bllBase
    {
        public BLLShareRegPhy(modUser user) : base(user)
        {
        }

        /// <summary>Physical share entries (dematinout kind P) of the dates with their certificates and distinctive-number ranges.</summary>
        public clsZipFile getPhysicalregister(DateTime tdStartDate, DateTime tdEndDate)
        {
            // The left join keeps entries that have no range, with null certificate fields, and
            // repeats an entry once per range. Rows sort by date, entry id and range start.
            return ToZipFile(GetDataTable(@"select d.transid, d.transdate, d.clientcode, d.scripcode, d.trantype, d.quantity, r.certificateno, r.distfrom, r.distto
  from dematinout d left join physicalrange r using (transid) where d.firmnumber = :firm and d.kind = 'P' and d.transdate between :sd and :ed order by 2, 1, 8",
                Param(":firm", User.FirmNumber), Param(":sd", tdStartDate.Date), Param(":ed", tdEndDate.Date)));
        }
    }
}
