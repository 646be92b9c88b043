using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllStockLimit : bllBase
    {
        public bllStockLimit(modUser user) : base(user)
        {
        }

        /// <summary>limitFirm's stock limits against the net holding of each scrip up to asOf in the firms listed (blank: all), valued at the last rate,
        /// ordered by column (descending when not ascending).</summary>
        internal DataTable Limits(string limitFirm, string holdingFirms, DateTime asOf, string column = "scripcode", bool ascending = true)
        {
            DataTable rows = GetDataTable(HoldingsSql + @"SELECT l.scripcode, s.scripname, l.limitqty, coalesce(h.holdqty, 0) holdqty, coalesce(h.holdqty, 0) - l.limitqty excess,
       round(coalesce(h.holdqty, 0) * 100 / nullif(l.limitqty, 0), 2) utilised, coalesce(h.holdqty, 0) * coalesce(px.lastrate, 0) as value
  FROM (select distinct on (scripcode) scripcode, limitqty from stocklimit where firmnumber = :firm and startdate <= :asof order by scripcode, startdate desc) l
  LEFT JOIN scripmaster s ON s.scripcode = l.scripcode
  LEFT JOIN (select scripcode, sum(netqty) holdqty from pos group by 1) h ON h.scripcode = l.scripcode
  LEFT JOIN px ON px.scripcode = l.scripcode",
                Param(":firm", limitFirm ?? ""), Param(":firms", holdingFirms ?? ""), Param(":exchanges", ""), Param(":clients", ""), Param(":asof", asOf.Date));
            rows.DefaultView.Sort = column + (ascending ? "" : " DESC");
            return rows.DefaultView.ToTable();
        }

        /// <summary>The firm's limits and holdings on the date; tcXmlFileName the file they are written to (CSV when exporting, else XML).</summary>
        public clsZipFile getStockLimitDetails(DateTime tdTransactionDate, out string tcXmlFileName, bool tlExport)
        {
            DataTable rows = Limits(User.FirmNumber, User.FirmNumber, tdTransactionDate);
            tcXmlFileName = WriteReportFile(rows.Copy(), "StockLimit" + tdTransactionDate.ToString("ddMMyyyy") + (tlExport ? ".csv" : ".xml"), "StockLimit.csv", null)?.ZipName ?? "";
            return ToZipFile(rows);
        }
    }
}
