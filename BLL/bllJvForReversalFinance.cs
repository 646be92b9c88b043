/*
 * Posts reversing journal entries for a range of JV numbers. One insert copies every line of each
 * matching voucher with its amount negated, under the tag plus the old number, on the given date
 * and in the login's financial year. The inserted rows come back both as a CSV report file and as
 * zipped rows.
 */
using System;
using System.Data;
using Model;

namespace BLL.DayToDay.Demat_Stock_Transfer
{
    public class bllJvForReversalFinance : bllBase
    {
        public bllJvForReversalFinance(modUser user) : base(user)
        {
        }

        /// <summary>The JVs start to end (by length, then text) posted again, negated, on the date as tag + number.</summary>
        public clsZipFile GetJvForReversalFinance(string tcStartJvnumber, string tcEndJvnumber, DateTime tdTransactiondate, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, out clsZipFile vFileDetail)
        {
            // Ranges compare length first and then text, so numeric numbers order as numbers:
            // start "9" and end "12" take 9, 10, 11 and 12. A voucher that already has a ledger
            // row numbered tag plus its number is skipped, so running the same range twice adds
            // nothing. An empty exchange keeps each line's own exchange. The tag defaults to "R",
            // and the four narration lines are joined with spaces and trimmed.
            DataTable rows = GetDataTable(@"insert into ledger (firmnumber, financialyear, voucherno, vouchertype, voucherdate, clientcode, exchangecode, amount, narration, seriescode)
select firmnumber, :year, :tag || voucherno, 'JV', :d, clientcode, coalesce(nullif(:ex, ''), exchangecode), -amount, :nar, seriescode from ledger l
 where firmnumber = :firm and vouchertype = 'JV' and :sr in ('', seriescode) and (length(voucherno), voucherno) between (length(:s), :s) and (length(:e), :e)
   and not exists (select 1 from ledger r where r.firmnumber = l.firmnumber and r.voucherno = :tag || l.voucherno)
returning voucherno, clientcode, amount, narration", Param(":year", User?.FinancialYear), Param(":tag", string.IsNullOrWhiteSpace(tcSeriestag) ? "R" : tcSeriestag),
                Param(":d", tdTransactiondate.Date), Param(":ex", tcExchcode ?? ""), Param(":nar", string.Join(" ", tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4).Trim()),
                Param(":firm", User?.FirmNumber), Param(":sr", tcSeriescode ?? ""), Param(":s", tcStartJvnumber), Param(":e", tcEndJvnumber));
            // The report file name carries the transaction date as yyyyMMdd.
            vFileDetail = WriteReportFile(rows, "JVReversal_" + tdTransactiondate.ToString("yyyyMMdd") + ".csv", "JVReversal.csv", null);
            return ToZipFile(rows);
        }
    }
}
