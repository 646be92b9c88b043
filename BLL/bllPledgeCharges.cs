using System;
using Model;

namespace BLL
{
    /// <summary>Charges for the pledge and unpledge instructions the depository accepted (dpinstruction kinds P, U), each charged once.</summary>
    public class bllPledgeCharges : bllBase
    {
        public bllPledgeCharges(modUser user) : base(user)
        {
        }

        /// <summary>One journal: each client of the filter (all when empty) debited ChargeRate for each accepted instruction executed in the period, AccountCode credited the total; its rows.</summary>
        public clsZipFile ExProcPldgeeCharges(WriteOffExProcParam vGetWriteOffExProcExeParm)
        {
            WriteOffExProcParam p = vGetWriteOffExProcExeParm;
            return ToZipFile(GetDataTable(@"with c as (update dpinstruction set charged = true where firmnumber = :firm and kind in ('P', 'U') and status = 'A' and not charged
    and coalesce(executiondate, requestdate) between :fd and :td and (:cl = '' or clientcode = :cl) returning clientcode),
d as (select clientcode, count(*) * cast(:rate as numeric) as amount from c group by clientcode),
v as (select 'PC' || (select coalesce(max(entryid), 0) + 1 from ledger) as no)
insert into ledger (firmnumber, financialyear, voucherno, vouchertype, voucherdate, clientcode, amount, narration)
select :firm, :year, v.no, 'JV', :vd, d.clientcode, d.amount, :nar from d, v
union all select :firm, :year, v.no, 'JV', :vd, :acc, -sum(d.amount), :nar from d, v group by v.no
returning voucherno, clientcode, amount",
                Param(":firm", User?.FirmNumber), Param(":year", User?.FinancialYear), Param(":fd", p.FromDate.Date), Param(":td", p.ToDate.Date), Param(":cl", (p.ClientCode ?? "").Trim()),
                Param(":rate", p.ChargeRate), Param(":vd", p.VoucherDate.Date), Param(":acc", p.AccountCode), Param(":nar", p.Narration ?? "Pledge charges")));
        }

        /// <summary>Each client's accepted pledge and unpledge instructions not yet charged.</summary>
        public clsZipFile getPledgeChargesDetail(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Pledge Charges");
            return ToZipFile(GetDataTable("select clientcode, count(*) as instructions, min(coalesce(executiondate, requestdate)) as fromdate from dpinstruction " +
                "where firmnumber = :firm and kind in ('P', 'U') and status = 'A' and not charged group by clientcode order by clientcode", Param(":firm", User?.FirmNumber)));
        }
    }
}
