/*
 * Exports a firm's ledger postings or trades between two dates as text, one pipe-separated line
 * per row, from a single query chosen by a case-insensitive option.
 */
using System;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllDalbedor : bllBase
    {
        public bllDalbedor(modUser user) : base(user)
        {
        }

        /// <summary>The firm's ledger postings (option LEDGER) or trades (TRADES) over the dates, a line each, fields split by '|'; empty for another option.</summary>
        public string bllGetData(DateTime startdate, DateTime enddate, string option)
        {
            // concat_ws skips null fields, so a null client code shifts the later fields one place
            // left. trim_scale drops trailing zeros, so 12.500 becomes 12.5.
            string sql = (option ?? "").ToUpper() == "LEDGER" ? "select concat_ws('|', to_char(voucherdate, 'YYYY-MM-DD'), clientcode, voucherno, trim_scale(amount)) from ledger where firmnumber = :firm and voucherdate between :sd and :ed order by voucherdate, entryid"
                : (option ?? "").ToUpper() == "TRADES" ? "select concat_ws('|', to_char(tradedate, 'YYYY-MM-DD'), clientcode, scripcode, trim_scale(quantity), trim_scale(rate)) from trades where firmnumber = :firm and tradedate between :sd and :ed order by tradedate, tradeid"
                : null;
            // Both dates lose their time part before binding. An unknown or null option returns an
            // empty string without running any query.
            return sql == null ? "" : string.Join("\n", GetDataTable(sql, Param(":firm", User.FirmNumber), Param(":sd", startdate.Date), Param(":ed", enddate.Date)).Rows.Cast<DataRow>().Select(r => r[0]));
        }
    }
}
