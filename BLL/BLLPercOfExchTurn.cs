/*
 * Gives, for each exchange with turnover in the dates, the firm's turnover (absolute quantity
 * times rate over its trades) beside the exchange's, with the firm's share in per cent.
 */
using System;
using Model;

namespace BLL
{
    /// <summary>
    /// The left join keeps exchanges where the firm did not trade, with firm turnover 0. An
    /// exchange turnover of 0 gives a null share through NULLIF.
    /// </summary>
    public class BLLPercOfExchTurn : bllBase
    {
        public BLLPercOfExchTurn(modUser user) : base(user) { }

        /// <summary>The firm's share of each exchange's turnover, in per cent.</summary>
        public clsZipFile getPercOfExchTurn(DateTime ldStartDate, DateTime ldEndDate, string OptionName)
            => ToZipFile(GetDataTable(@"SELECT e.exchangecode, COALESCE(f.turnover, 0) AS firmturnover, e.turnover AS exchangeturnover,
 ROUND(COALESCE(f.turnover, 0) * 100 / NULLIF(e.turnover, 0), 4) AS percentage
 FROM (SELECT exchangecode, SUM(turnover) AS turnover FROM exchangeturnover WHERE tradedate BETWEEN :d1 AND :d2 GROUP BY 1) e
 LEFT JOIN (SELECT exchangecode, SUM(abs(quantity) * rate) AS turnover FROM trades WHERE firmnumber = :firm AND tradedate BETWEEN :d1 AND :d2 GROUP BY 1) f
 ON f.exchangecode = e.exchangecode ORDER BY 1", Param(":d1", ldStartDate.Date), Param(":d2", ldEndDate.Date), Param(":firm", User?.FirmNumber)));
    }
}
