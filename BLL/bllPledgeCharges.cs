/*
 * Charges clients for pledge instructions. A listing shows the active P and U instructions not yet
 * charged, counted per client. A charge run marks those up to a date as charged and posts one
 * journal voucher in the ledger for them. Both methods share the Due filter, so the listing shows
 * what a run would pick up, before its date and client limits.
 */
using Model;

namespace BLL
{
    public class bllPledgeCharges : bllBase
    {
        public bllPledgeCharges(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Both queries must bind :firm for this filter.
        /// </summary>
        const string Due = "firmnumber = :firm and kind in ('P', 'U') and status = 'A' and not charged";

        /// <summary>A journal: each client debited ChargeRate an instruction, AccountCode credited.</summary>
        public clsZipFile ExProcPldgeeCharges(WriteOffExProcParam vGetWriteOffExProcExeParm)
        {
            WriteOffExProcParam p = vGetWriteOffExProcExeParm;
            // The update both marks the instructions and yields their clients, so an instruction
            // is charged only once. For example, 3 instructions at rate 25 debit 75. The credit
            // row to :acc carries minus the total. An empty :cl takes all clients. If no
            // instruction is due, nothing is posted.
            return ToZipFile(GetDataTable(@"with c as (update dpinstruction set charged = true where " + Due + @"
    and coalesce(executiondate, requestdate) <= :td and :cl in ('', clientcode) returning clientcode),
d as (select clientcode, count(*) * :rate::numeric as amount, 'PC' || (select coalesce(max(entryid), 0) + 1 from ledger) as no from c group by 1)
insert into ledger (firmnumber, financialyear, voucherno, vouchertype, voucherdate, clientcode, amount, narration)
select :firm, :year, no, 'JV', :vd, clientcode, amount, 'Pledge charges' from d union all select :firm, :year, no, 'JV', :vd, :acc, -sum(amount), 'Pledge charges' from d group by no
returning voucherno, clientcode, amount", Param(":firm", User?.FirmNumber), Param(":year", User?.FinancialYear), Param(":td", p.ToDate.Date),
                Param(":cl", p.ClientCode ?? ""), Param(":rate", p.ChargeRate), Param(":vd", p.VoucherDate.Date), Param(":acc", p.AccountCode)));
        }

        public clsZipFile getPledgeChargesDetail(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Pledge Charges");
            // There is no date limit here, so a later-dated instruction is listed even though a
            // run up to an earlier date skips it.
            return ToZipFile(GetDataTable("select clientcode, count(*) as instructions from dpinstruction where " + Due + " group by 1 order by 1",
                Param(":firm", User?.FirmNumber)));
        }
    }
}
