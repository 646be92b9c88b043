using System;
using Model;

namespace BLL
{
    public class bllJournalVoucher : bllBase
    {
        public bllJournalVoucher(modUser user) : base(user)
        {
        }

        /// <summary>Renumbers the year's vouchers of the type by date as the type and a number from tnReInitilization (1 when none); old and new numbers.</summary>
        public clsZipFile ReinitializeJournalVoucher(string VoucherType, string tnReInitilization)
        {
            int.TryParse(tnReInitilization, out int start);
            return ToZipFile(GetDataTable(@"with n as (select voucherno, :vt || (:start + row_number() over (order by min(voucherdate), min(entryid)) - 1) nv from ledger
 where firmnumber = :firm and financialyear = :year and vouchertype = :vt and voucherno is not null group by 1),
u as (update ledger l set voucherno = n.nv from n where l.firmnumber = :firm and l.financialyear = :year and l.vouchertype = :vt and l.voucherno = n.voucherno
 returning n.voucherno as oldno, n.nv) select distinct oldno, nv as voucherno from u order by 2",
                Param(":firm", User?.FirmNumber), Param(":year", User?.FinancialYear), Param(":vt", VoucherType ?? ""), Param(":start", Math.Max(start, 1))));
        }

        /// <summary>The number of journal vouchers in the login's year.</summary>
        public int FillTotalParam()
        {
            return Convert.ToInt32(ExecuteScalar("select count(distinct voucherno) from ledger where firmnumber = :firm and financialyear = :year and vouchertype = 'JV'",
                Param(":firm", User?.FirmNumber), Param(":year", User?.FinancialYear)));
        }
    }
}
