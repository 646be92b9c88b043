/*
 * Lists, for one date, the clients of the user's firm that have trading turnover or ledger entries
 * on that day.
 */
using System;
using Model;

namespace BLL
{
    public class bllAntiMoneyLaundering : bllBase
    {
        public bllAntiMoneyLaundering(modUser user) : base(user)
        {
        }

        /// <summary>Per client active on the date: turnover, money received and paid, turnover over receipts.</summary>
        public clsZipFile getAntiMoneyLaundering(DateTime tdTransactionDate)
        {
            // Negative ledger amounts count as received and positive ones as paid, so −500 and 200
            // give received 500 and paid 200. Any ledger row that day makes received non-null, so
            // such a client appears. Turnover 10000 over received 2500 gives a ratio of 4; the
            // ratio is null when nothing was received.
            return ToZipFile(GetDataTable("select c.clientcode, c.clientname, c.pan, coalesce(t.turnover, 0) turnover, coalesce(l.received, 0) received, coalesce(l.paid, 0) paid, " +
                "round(t.turnover / nullif(l.received, 0), 4) turnoverratio from clientmaster c left join (select clientcode, sum(abs(quantity) * rate) turnover from trades " +
                "where firmnumber = :firm and tradedate = :dt group by 1) t using (clientcode) left join (select clientcode, -sum(least(amount, 0)) received, sum(greatest(amount, 0)) paid from ledger " +
                "where firmnumber = :firm and voucherdate = :dt group by 1) l using (clientcode) where c.firmnumber = :firm and (t.turnover is not null or l.received is not null) order by 1",
                Param(":firm", User.FirmNumber), Param(":dt", tdTransactionDate.Date)));
        }
    }
}
