/*
 * Builds a one-day summary per exchange for the user's firm from trades and ledger rows, filtered
 * by an optional list of branch or client codes.
 */
using System;
using Model;

namespace BLL
{
    public class bllMISDash : bllBase
    {
        public bllMISDash(modUser user) : base(user)
        {
        }

        /// <summary>The day's figures per exchange: trades, clients, turnover, brokerage, with the day's ledger debits and credits;
        /// lcSelection, a comma list of branch or client codes ('' all), picks the clients.</summary>
        public clsZipFile fnMISDash(DateTime tdTransactiondate, string lcSelection)
        {
            // Spaces are stripped from the selection and '' means no filter. Trades match on their
            // own branch or client, and ledger rows match on the client master's branch or their
            // own client. Exchanges come from either source, so one with only ledger rows shows 0
            // trades, and ledger rows without an exchange are left out. Debits sum positive
            // amounts and credits negate negative ones: 300, -200 and -50 give 300 and 250.
            return ToZipFile(GetDataTable(@"with sel as (select string_to_array(:sel, ',') as codes),
t as (select t.* from trades t, sel where t.firmnumber = :firm and t.tradedate = :d and (:sel = '' or t.branchcode = any(sel.codes) or t.clientcode = any(sel.codes))),
l as (select l.* from ledger l left join clientmaster c on c.firmnumber = l.firmnumber and c.clientcode = l.clientcode, sel
 where l.firmnumber = :firm and l.voucherdate = :d and (:sel = '' or c.branchcode = any(sel.codes) or l.clientcode = any(sel.codes)))
select x.exchangecode, count(t.tradeid) as trades, count(distinct t.clientcode) as clients, coalesce(sum(abs(t.quantity) * t.rate), 0) as turnover,
 coalesce(sum(t.brokerage), 0) as brokerage,
 (select coalesce(sum(amount), 0) from l where l.exchangecode = x.exchangecode and amount > 0) as debits,
 (select coalesce(-sum(amount), 0) from l where l.exchangecode = x.exchangecode and amount < 0) as credits
from (select exchangecode from t union select exchangecode from l where exchangecode is not null) x left join t on t.exchangecode = x.exchangecode
group by x.exchangecode order by x.exchangecode",
                Param(":firm", User.FirmNumber), Param(":d", tdTransactiondate.Date), Param(":sel", (lcSelection ?? "").Replace(" ", ""))));
        }
    }
}
