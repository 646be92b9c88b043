using System;
using System.Linq;
using Model;

namespace BLL.DayToDay.Demat_Stock_Transfer
{
    public class bllJvForReversalFinance : bllBase
    {
        public bllJvForReversalFinance(modUser user) : base(user)
        {
        }

        /// <summary>Reverses the JVs of the series (all when empty) whose numbers (their digits) run from start to end: each row posted again on the date with the
        /// amount negated, as voucher series tag (R when empty) + number, the narration lines as its narration; a JV already reversed is left. Returns the rows
        /// posted; vFileDetail, the same written to a file.</summary>
        public clsZipFile GetJvForReversalFinance(string tcStartJvnumber, string tcEndJvnumber, DateTime tdTransactiondate, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, out clsZipFile vFileDetail)
        {
            string narration = string.Join(" ", new[] { tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4 }.Where(n => !string.IsNullOrWhiteSpace(n)).Select(n => n.Trim()));
            var rows = GetDataTable(@"insert into ledger (firmnumber, financialyear, voucherno, vouchertype, voucherdate, clientcode, exchangecode, amount, narration, seriescode)
select l.firmnumber, :year, :tag || l.voucherno, 'JV', :d, l.clientcode, coalesce(nullif(:ex, ''), l.exchangecode), -l.amount, coalesce(nullif(:nar, ''), 'Reversal of ' || l.voucherno), l.seriescode
  from ledger l where l.firmnumber = :firm and l.vouchertype = 'JV' and (:sr = '' or l.seriescode = :sr) and l.voucherno ~ '[0-9]' and l.voucherno not like :tag || '%'
   and regexp_replace(l.voucherno, '[^0-9]', '', 'g')::numeric between :s and :e
   and not exists (select 1 from ledger r where r.firmnumber = l.firmnumber and r.voucherno = :tag || l.voucherno)
returning voucherno, voucherdate, clientcode, amount, narration",
                Param(":year", User?.FinancialYear), Param(":tag", string.IsNullOrWhiteSpace(tcSeriestag) ? "R" : tcSeriestag.Trim()), Param(":d", tdTransactiondate.Date),
                Param(":ex", (tcExchcode ?? "").Trim()), Param(":nar", narration), Param(":firm", User?.FirmNumber), Param(":sr", (tcSeriescode ?? "").Trim()),
                Param(":s", Number(tcStartJvnumber)), Param(":e", Number(tcEndJvnumber)));
            clsZipFile result = ToZipFile(rows);
            vFileDetail = WriteReportFile(rows, "JVReversal_" + tdTransactiondate.ToString("yyyyMMdd") + ".csv", "JVReversal.csv", null);
            return result;
        }

        static decimal Number(string voucherNo)
        {
            string digits = new string((voucherNo ?? "").Where(char.IsDigit).ToArray());
            return digits == "" ? 0 : decimal.Parse(digits);
        }
    }
}
