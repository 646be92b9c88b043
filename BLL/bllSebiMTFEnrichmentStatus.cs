/*
 * Reports each client's MTF stock value, funding up to T-1 and up to the transaction date, and
 * whether the client's PAN is on record.
 */
using System;
using Model;

namespace BLL.DayToDay.General_Deductions
{
    public class bllSebiMTFEnrichmentStatus : bllBase
    {
        public bllSebiMTFEnrichmentStatus(modUser user) : base(user)
        {
        }

        public clsZipFile GetSebiMtfEnrichmentStatus(DateTime dTransactionDate, DateTime dTminus1Date, string cExchangeOperation)
        {
            // Rewrites MtfSql's product test to cover every product of option type MTF and the
            // segment ('' matches all), then appends a CTE, so MtfSql must leave an open WITH list
            // that defines pos and px. fundedt1 sums ledger amounts up to :t1, funded up to :asof.
            return ToZipFile(GetDataTable(bllNBFCValuation.MtfSql.Replace("= :product", "in (select productcode || '' from productmaster where optiontype = 'MTF') and :seg in ('', segment)") +
                @", f as (select clientcode, sum(netqty * rate) stockvalue from pos join px using (scripcode) group by 1)
select clientcode, clientname, stockvalue, fundedt1, funded, case when coalesce(pan, '') = '' then 'PAN missing' else 'Enriched' end status from f join clientmaster using (clientcode) left join lateral (select sum(amount) filter (where voucherdate <= :t1) fundedt1, sum(amount) funded
    from ledger where firmnumber = :firm and clientcode = f.clientcode and voucherdate <= :asof) b on true where firmnumber = :firm order by 1",
                Param(":firm", User.FirmNumber), Param(":asof", dTransactionDate.Date), Param(":t1", dTminus1Date.Date), Param(":seg", cExchangeOperation ?? "")));
        }
    }
}
