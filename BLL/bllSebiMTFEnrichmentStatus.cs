using System;
using System.Collections.Generic;
using Model;

namespace BLL.DayToDay.General_Deductions
{
    public class bllSebiMTFEnrichmentStatus : bllBase
    {
        public bllSebiMTFEnrichmentStatus(modUser user) : base(user)
        {
        }

        /// <summary>Each client holding margin-funded stock (products of option type MTF; segment cExchangeOperation, empty for all) on the date:
        /// funded amount (ledger debit) on T-1 and on the date, stock value, and status: PAN missing, Enriched (funded) or Not funded.</summary>
        public clsZipFile GetSebiMtfEnrichmentStatus(DateTime dTransactionDate, DateTime dTminus1Date, string cExchangeOperation)
        {
            return ToZipFile(GetDataTable(bllNBFCValuation.MtfSql.Replace("productcode = :product", "productcode IN (SELECT CAST(productcode AS varchar) FROM productmaster WHERE optiontype = 'MTF') AND (:seg = '' OR segment = :seg)") + @", f AS (SELECT p.clientcode, SUM(p.netqty * px.rate) AS stockvalue,
    (SELECT GREATEST(COALESCE(SUM(amount), 0), 0) FROM ledger l WHERE l.firmnumber = :firm AND l.clientcode = p.clientcode AND l.voucherdate <= :t1) AS fundedt1,
    (SELECT GREATEST(COALESCE(SUM(amount), 0), 0) FROM ledger l WHERE l.firmnumber = :firm AND l.clientcode = p.clientcode AND l.voucherdate <= :asof) AS funded
    FROM pos p JOIN px USING (scripcode) GROUP BY p.clientcode)
SELECT f.clientcode, c.clientname, c.pan, f.fundedt1, f.funded, f.stockvalue,
       CASE WHEN COALESCE(c.pan, '') = '' THEN 'PAN missing' WHEN f.funded > 0 THEN 'Enriched' ELSE 'Not funded' END AS status
  FROM f JOIN clientmaster c ON c.firmnumber = :firm AND c.clientcode = f.clientcode ORDER BY 1", Param(":firm", User.FirmNumber), Param(":asof", dTransactionDate.Date),
                Param(":t1", dTminus1Date.Date), Param(":seg", cExchangeOperation ?? "")));
        }
    }
}
