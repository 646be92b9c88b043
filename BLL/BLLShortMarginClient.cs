using System;
using Model;

namespace BLL
{
    public class BLLShortMarginClient : bllBase
    {
        public BLLShortMarginClient(modUser user) : base(user)
        {
        }

        /// <summary>Each margin date between the dates on which a client's margin exceeded its ledger credit, with the shortfall.</summary>
        public clsZipFile getShortMarginCli(DateTime ldStartDate, DateTime ldEndDate)
        {
            return ToZipFile(GetDataTable(@"select * from (select m.clientcode, c.clientname, m.margindate, m.marginamount,
  -(select coalesce(sum(l.amount), 0) from ledger l where l.firmnumber = m.firmnumber and l.clientcode = m.clientcode and l.voucherdate <= m.margindate) as available
  from clientmargin m join clientmaster c on c.firmnumber = m.firmnumber and c.clientcode = m.clientcode
 where m.firmnumber = :firm and m.margindate between :sd and :ed) x
 where marginamount > available order by margindate, clientcode",
                Param(":firm", User?.FirmNumber), Param(":sd", ldStartDate.Date), Param(":ed", ldEndDate.Date)));
        }
    }
}
