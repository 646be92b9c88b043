/*
 * Compares the exchange's trade records with the firm's own. It sums quantity and value per client
 * and scrip from exchangetrade and from trades under the same filters. It also lists the exchange
 * and book type pairs of the firm's settlements, from which those filters are chosen.
 */
using Model;

namespace BLL
{
    public class bllExchOurComparision : bllBase
    {
        public bllExchOurComparision(modUser user) : base(user)
        {
        }

        public clsZipFile getExchOurCompareDetails()
        {
            return ToZipFile(GetDataTable("select distinct s.exchangecode, e.exchangename, s.booktypecode, b.booktypename from settlementmaster s left join exchangemaster e using (exchangecode) " +
                "left join booktypemaster b using (exchangecode, booktypecode) where s.firmnumber = :firm order by 1, 3", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Per client and scrip, the exchange's trades against the firm's, where they differ.</summary>
        public clsZipFile ExchCompareDetails(ExchOurComparisionParam p)
        {
            // The same filter text goes into both subqueries so both sides sum matching rows. A
            // blank book type, settlement 0 or a TradeDate of DateTime.MinValue (sent as :any 1)
            // turns that filter off.
            const string part = " where firmnumber = :firm and exchangecode = :ex and (:bt = '' or booktypecode = :bt) and (:st = 0 or settlementno = :st) and (:any = 1 or tradedate = :dt) group by 1, 2";
            string sums = "select clientcode, scripcode, sum(quantity) q, sum(quantity * rate) v from ";
            // The full join keeps pairs found on one side only and reads the missing side as 0,
            // e.g. exchange 100 and none of ours give exchqty 100, ourqty 0, diffqty 100. is
            // distinct from drops pairs whose quantity and value both agree.
            return ToZipFile(GetDataTable("select clientcode, scripcode, coalesce(x.q, 0) exchqty, coalesce(o.q, 0) ourqty, coalesce(x.q, 0) - coalesce(o.q, 0) diffqty, coalesce(x.v, 0) - coalesce(o.v, 0) diffvalue " +
                "from (" + sums + "trades" + part + ") o full join (" + sums + "exchangetrade" + part + ") x using (clientcode, scripcode) where o.q is distinct from x.q or o.v is distinct from x.v order by 1, 2",
                Param(":firm", User.FirmNumber), Param(":ex", p.ExchangeCode ?? ""), Param(":bt", p.BookTypeCode ?? ""), Param(":st", p.SettlementNo),
                Param(":any", p.TradeDate == System.DateTime.MinValue ? 1 : 0), Param(":dt", p.TradeDate.Date)));
        }
    }
}
