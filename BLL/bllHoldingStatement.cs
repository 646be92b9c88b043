using System;
using Model;

namespace BLL
{
    public class bllHoldingStatement : bllBase
    {
        public bllHoldingStatement(modUser user) : base(user)
        {
        }

        /// <summary>Per client and scrip: the opening (opening stock and movements before the start), demat in and out of the dates, and the closing quantity;
        /// of the beneficiaries, scrips and clients listed (all when none); physical and transfer entries only with notional entries included;
        /// with tnchkIncomplete only demat rows without a beneficiary; by name with angle selection 1.</summary>
        public clsZipFile GetHoldingStatementDetails(DateTime tdStartdate, DateTime tdEnddate, string tcBeneficiaryfilter, string tcScripfilter, int tnIncludenotionalentries, int tnAngleSelection, string tcClientfilter, int tnchkIncomplete, string lcOptionType)
        {
            return ToZipFile(GetDataTable(@"select h.clientcode, c.clientname, h.scripcode, sum(case when d < :sd then q else 0 end) opening, sum(case when d >= :sd and q > 0 then q else 0 end) inqty,
 sum(case when d >= :sd and q < 0 then -q else 0 end) outqty, sum(q) closing
 from (select clientcode, scripcode, null ben, date '0001-01-01' d, quantity q, 'O' kind from openingstock where firmnumber = :firm
 union all select clientcode, scripcode, beneficiaryid, transdate, case trantype when 'I' then quantity else -quantity end, kind from dematinout where firmnumber = :firm and transdate <= :ed) h
 left join clientmaster c on c.firmnumber = :firm and c.clientcode = h.clientcode
 where (cardinality(:ben) = 0 or ben = any(:ben)) and (cardinality(:sc) = 0 or scripcode = any(:sc)) and (cardinality(:cl) = 0 or h.clientcode = any(:cl))
 and (:notional = 1 or kind in ('O', 'D')) and (:inc = 0 or kind <> 'O' and ben is null) group by 1, 2, 3 order by " + (tnAngleSelection == 1 ? "2, 3" : "1, 3"),
                Param(":firm", User.FirmNumber), Param(":sd", tdStartdate.Date), Param(":ed", tdEnddate.Date), Param(":ben", bllBeneficiaryHolding.Codes(tcBeneficiaryfilter)),
                Param(":sc", bllBeneficiaryHolding.Codes(tcScripfilter)), Param(":cl", bllBeneficiaryHolding.Codes(tcClientfilter)), Param(":notional", tnIncludenotionalentries), Param(":inc", tnchkIncomplete)));
        }

        /// <summary>Per client and scrip of the dates: net quantity bought (trades) against net demat in, which a delivery meets with the opposite sign;
        /// difference their sum. Demat rows of the depository (tcDematfilter) and beneficiaries listed; Option U only the unmatched.</summary>
        public clsZipFile DematTransactionReconciliation(DateTime tdStartdate, DateTime tdEnddate, string tcBeneficiaryfilter, string tcScripfilter, string tcDematfilter, string Option)
        {
            return ToZipFile(GetDataTable(@"select clientcode, scripcode, sum(t) tradedqty, sum(m) dematqty, sum(t + m) difference from (
 select clientcode, scripcode, quantity t, 0 m from trades where firmnumber = :firm and tradedate between :sd and :ed
 union all select clientcode, scripcode, 0, case trantype when 'I' then quantity else -quantity end from dematinout where firmnumber = :firm and transdate between :sd and :ed
 and :dep in ('', upper(depository)) and (cardinality(:ben) = 0 or beneficiaryid = any(:ben))) x
 where cardinality(:sc) = 0 or scripcode = any(:sc) group by 1, 2 having :opt <> 'U' or sum(t + m) <> 0 order by 1, 2",
                Param(":firm", User.FirmNumber), Param(":sd", tdStartdate.Date), Param(":ed", tdEnddate.Date), Param(":dep", (tcDematfilter ?? "").Trim().ToUpper()),
                Param(":ben", bllBeneficiaryHolding.Codes(tcBeneficiaryfilter)), Param(":sc", bllBeneficiaryHolding.Codes(tcScripfilter)), Param(":opt", (Option ?? "").Trim().ToUpper().PadRight(1).Substring(0, 1))));
        }
    }
}
