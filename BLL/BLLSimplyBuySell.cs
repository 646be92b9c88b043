/*
 * Reports per client the quantities and values bought and sold in a date range, with the ledger
 * balance at a separate date, optionally for buyers only or sellers only.
 */
using System;
using Model;

namespace BLL
{
    public class BLLSimplyBuySell : bllBase
    {
        public BLLSimplyBuySell(modUser user) : base(user)
        {
        }

        /// <summary>Per client: bought and sold in the dates, the balance at the ledger date; Option B: clients who bought, S: who sold.</summary>
        public clsZipFile getBuySell(DateTime tdStartdate, DateTime tdEnddate, DateTime tdLedgerdate, string Option)
        {
            // Positive quantities are buys and negative ones sells, split by greatest and least.
            // Option is trimmed, upper-cased and cut to its first character, and PadRight turns an
            // empty one into a space. "buy" gives B, which keeps clients with at least one
            // positive quantity, while any other letter lists all clients. The ledger balance
            // ignores the trade dates.
            return ToZipFile(GetDataTable("select t.clientcode, c.clientname, sum(greatest(t.quantity, 0)) buyqty, sum(greatest(t.quantity, 0) * t.rate) buyvalue, -sum(least(t.quantity, 0)) sellqty, " +
                "-sum(least(t.quantity, 0) * t.rate) sellvalue, (select coalesce(sum(amount), 0) from ledger l where l.firmnumber = t.firmnumber and l.clientcode = t.clientcode and l.voucherdate <= :ld) ledgerbalance " +
                "from trades t join clientmaster c using (firmnumber, clientcode) where t.firmnumber = :firm and t.tradedate between :d1 and :d2 group by t.firmnumber, 1, 2 " +
                "having :opt not in ('B', 'S') or (:opt = 'B' and max(t.quantity) > 0) or (:opt = 'S' and min(t.quantity) < 0) order by 1", Param(":firm", User.FirmNumber), Param(":d1", tdStartdate.Date),
                Param(":d2", tdEnddate.Date), Param(":ld", tdLedgerdate.Date), Param(":opt", (Option ?? "").Trim().ToUpper().PadRight(1).Substring(0, 1))));
        }
    }
}
