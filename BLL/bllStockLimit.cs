using System;
using System.Collections.Generic;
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
  LEFT JOIN (select scripcode, sum(netqty) holdqty from pos where netqty > 0 group by 1) h ON h.scripcode = l.scripcode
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

        /// <summary>Per voucher type the period's entries, debits and credits of this year and the previous one named.</summary>
        public clsZipFile getInspBookofAccounts(DateTime tdStartDate, DateTime tdEndDate, string PreFinancialYear)
        {
            return ToZipFile(GetList<InspBookofAcctsSC>(@"select coalesce(vouchertype, '') vouchertype, count(*) entries, sum(greatest(amount, 0)) debit,
 sum(greatest(-amount, 0)) credit from ledger where firmnumber = :firm and voucherdate between :sd and :ed
 and coalesce(financialyear, :fy) in (:fy, :pfy) group by 1 order by 1",
                Param(":firm", User.FirmNumber), Param(":sd", tdStartDate.Date), Param(":ed", tdEndDate.Date), Param(":fy", User.FinancialYear ?? ""), Param(":pfy", PreFinancialYear ?? "")));
        }

        public clsZipFile ExportInspBookofAccounts(List<InspBookofAcctsSC> _listBookAc, out string tcBookAcfile, out clsZipFile vFileDetail)
        {
            var table = new DataTable();
            foreach (string c in "VOUCHERTYPE ENTRIES DEBIT CREDIT".Split(' '))
                table.Columns.Add(c, c == "VOUCHERTYPE" ? typeof(string) : typeof(double));
            _listBookAc.ForEach(b => table.Rows.Add(b.VOUCHERTYPE, b.ENTRIES, b.DEBIT, b.CREDIT));
            vFileDetail = WriteReportFile(table, "InspBookofAccounts" + DateTime.Now.Ticks + ".csv", "", null);
            tcBookAcfile = vFileDetail?.ZipName ?? "";
            return ToZipFile(_listBookAc);
        }
    }
}
