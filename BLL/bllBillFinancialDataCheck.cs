/*
 * Lists the clients whose bill, computed from their trades, differs from what the ledger holds for
 * the same settlement.
 */
using System;
using Model;

namespace BLL
{
    public class bllBillFinancialDataCheck : bllBase
    {
        public bllBillFinancialDataCheck(modUser user) : base(user)
        {
        }

        /// <summary>
        /// The bill value for each group is the trade value plus brokerage and the four charges. It
        /// is internal, so it can be used across the assembly.
        /// </summary>
        internal const string Bill = "sum(quantity * rate + brokerage + servicetax + trxcharges + sebifees + stampduty)";

        /// <summary>Per client and settlement traded in the dates, the bill (value and charges) where the ledger's postings differ.</summary>
        public clsZipFile billplusfinance(DateTime dtStartDate, DateTime dtEndDate)
        {
            // Bills cover only trades dated in the range, while ledger sums cover every date and
            // voucher type of the settlement. A settlement with no postings counts as zero posted.
            // For example, a bill of 1000 against postings of 950 shows a difference of 50.
            return ToZipFile(GetDataTable("select b.*, coalesce(l.posted, 0) posted, b.billamount - coalesce(l.posted, 0) difference from (select clientcode, exchangecode, booktypecode, settlementno, " +
                Bill + " billamount from trades where firmnumber = :firm and tradedate between :d1 and :d2 group by 1, 2, 3, 4) b " +
                "left join (select clientcode, exchangecode, booktypecode, settlementno, sum(amount) posted from ledger where firmnumber = :firm group by 1, 2, 3, 4) l using (clientcode, exchangecode, booktypecode, settlementno) " +
                "where b.billamount <> coalesce(l.posted, 0) order by 1, 2, 3, 4", Param(":firm", User.FirmNumber), Param(":d1", dtStartDate.Date), Param(":d2", dtEndDate.Date)));
        }
    }
}
