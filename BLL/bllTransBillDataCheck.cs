/*
 * Compares, per settlement traded in a date range, the value of its trades with the sum of ledger
 * amounts posted against it. It returns every such settlement, or only those where the two differ.
 */
using System;
using Model;

namespace BLL
{
    public class bllTransBillDataCheck : bllBase
    {
        public bllTransBillDataCheck(modUser user) : base(user)
        {
        }

        /// <summary>Per settlement of the filter traded in the dates, the trades' bill value against the ledger's postings (OnlyDifference: where they differ).</summary>
        public clsZipFile getTransBillDataCheckDetails(modTrnasBillDataCheckparam param)
        {
            // Ledger sums take every date, not just the range, and a settlement with no ledger
            // rows counts as billed 0. An unset EndDate (DateTime.MinValue) becomes the latest
            // date, so the range is open-ended.
            return ToZipFile(GetDataTable("select * from (select exchangecode, booktypecode, settlementno, count(*) trades, " + bllBillFinancialDataCheck.Bill + " tradevalue from trades t where firmnumber = :firm and " +
                bllTransactionDeletion.SettlementIn + " and tradedate between :d1 and :d2 group by 1, 2, 3) t left join (select exchangecode, booktypecode, settlementno, sum(amount) billed from ledger " +
                "where firmnumber = :firm group by 1, 2, 3) l using (exchangecode, booktypecode, settlementno) where :only = 0 or tradevalue <> coalesce(billed, 0) order by 1, 2, 3",
                Param(":firm", User.FirmNumber), Param(":setl", bllTransactionDeletion.Keys(param.SettlementFilter)), Param(":d1", param.StartDate.Date),
                Param(":d2", param.EndDate == DateTime.MinValue ? DateTime.MaxValue.Date : param.EndDate.Date), Param(":only", param.OnlyDifference ? 1 : 0)));
        }
    }
}
