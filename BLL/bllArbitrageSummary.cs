/*
 * Reports the user's firm's trading results per client or per branch for a main period and a
 * profit period. Market rates are taken from the trades themselves. One private query feeds both
 * the zipped result and the printed file. GetDates gives the latest trade date on or before a
 * chosen date.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllArbitrageSummary : bllBase
    {
        public bllArbitrageSummary(modUser user) : base(user)
        {
        }

        public clsZipFile GetDates(DateTime tdTransactiondate)
        {
            // The having clause returns no row at all, rather than a row holding null, when the
            // firm has no trade on or before the date.
            return ToZipFile(GetDataTable("select max(tradedate) as lasttradedate from trades where firmnumber = :firm and tradedate <= :dt having max(tradedate) is not null",
                Param(":firm", User.FirmNumber), Param(":dt", tdTransactiondate.Date)));
        }

        public clsZipFile getArbitrageSummary(DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, DateTime tdProfitStartdate, DateTime tdProfitEnddate, DateTime tdProfitmarketdate, int tnAngleselection)
        {
            return ToZipFile(Summary(tdStartdate, tdEnddate, tdMarketdate, tdProfitStartdate, tdProfitEnddate, tdProfitmarketdate, tnAngleselection));
        }

        public clsZipFile getDosArbitrageSmry(DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, DateTime tdProfitStartdate, DateTime tdProfitEnddate, DateTime tdProfitmarketdate, int tnAngleselection, int tnFileType, int tncopies, string tcfilename, string OptionType, out string p_OutputType)
        {
            // The same rows as getArbitrageSummary are handed to PrintFile under the report name
            // ArbitrageSummary, and the output type comes back through p_OutputType.
            return PrintFile(Summary(tdStartdate, tdEnddate, tdMarketdate, tdProfitStartdate, tdProfitEnddate, tdProfitmarketdate, tnAngleselection), tcfilename, tnFileType, "ArbitrageSummary", "", out p_OutputType, null, tncopies);
        }

        /// <summary>Per client (angle selection 1: per branch) the trades' buys, sales and profit (sales less buys, open quantity at the last rate
        /// of its segment on the market date) for the period and for the profit period.</summary>
        DataTable Summary(DateTime start, DateTime end, DateTime market, DateTime profitStart, DateTime profitEnd, DateTime profitMarket, int angle)
        {
            // These two column names are the only text spliced into the query. When grouping by
            // branch, max(c.clientname) keeps one name per branch.
            string key = angle == 1 ? "c.branchcode" : "t.clientcode";
            // Each trade gets mrate and pmrate: the latest rate of the same scrip, segment and
            // strike on or before :mkt or :pmkt, with ties going to the highest tradeid. Profit
            // sums quantity * (market rate - rate). Buying 100 at 10 and selling 100 at 11 gives
            // 100*(m-10) - 100*(m-11) = 100 for any m, while an open 100 bought at 10 with m at 12
            // gives 200. The outer where only narrows rows to the span of both periods; each
            // column applies its own dates.
            return GetDataTable(@"with p as (select t.*, (select rate from trades x where x.scripcode = t.scripcode and x.segment = t.segment and x.strikeprice is not distinct from t.strikeprice and x.tradedate <= :mkt order by x.tradedate desc, x.tradeid desc limit 1) as mrate,
             (select rate from trades x where x.scripcode = t.scripcode and x.segment = t.segment and x.strikeprice is not distinct from t.strikeprice and x.tradedate <= :pmkt order by x.tradedate desc, x.tradeid desc limit 1) as pmrate
        from trades t where t.firmnumber = :firm)
select " + key + @" as code, max(c.clientname) as clientname,
       sum(case when t.quantity > 0 and t.tradedate between :sd and :ed then t.quantity * t.rate else 0 end) as buyvalue,
       sum(case when t.quantity < 0 and t.tradedate between :sd and :ed then -t.quantity * t.rate else 0 end) as sellvalue,
       round(sum(case when t.tradedate between :sd and :ed then t.quantity * (t.mrate - t.rate) else 0 end), 2) as profit,
       round(sum(case when t.tradedate between :psd and :ped then t.quantity * (t.pmrate - t.rate) else 0 end), 2) as periodprofit
  from p t join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode
 where t.tradedate between least(:sd, :psd) and greatest(:ed, :ped)
 group by " + key + " order by 1",
                Param(":firm", User.FirmNumber), Param(":sd", start.Date), Param(":ed", end.Date), Param(":mkt", market.Date), Param(":psd", profitStart.Date), Param(":ped", profitEnd.Date), Param(":pmkt", profitMarket.Date));
        }
    }
}
