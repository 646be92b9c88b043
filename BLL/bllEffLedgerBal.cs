/*
 * Reads ledger totals per firm and client up to a date, with each client's name and address, and
 * returns them both as a report file and as a zipped table. EffectiveLedgerBal runs one grouped
 * query whose filters come from its arguments. It then writes three or four of the query's columns
 * to a CSV through WriteReportFile and passes that file's zip name out through tcFileName. The
 * return value is the full query result, with all six columns.
 */
using System;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllEffLedgerBal : bllBase
    {
        public bllEffLedgerBal(modUser user) : base(user)
        {
        }

        /// <summary>Clients' balances to TransDate and clear balances (no unreconciled cheques): of ClientCode ('' all), name starting tcMainstring, the Segment's
        /// exchanges (lnSegment 1), all firms (tnEntirecompanies 1), debits (tcOption D) or credits (C). The file: clear balance (lnExportclearbalance 1), address (lnForthadddr 1).</summary>
        public clsZipFile EffectiveLedgerBal(string ClientCode, int lnSegment, string Segment, DateTime TransDate, int lnExportclearbalance, int lnForthadddr, string tcOption, string tcMainstring, Int32 tnEntirecompanies, out string tcFileName, out clsZipFile vFileDetail)
        {
            // clearbalance sums only rows that are reconciled or have no cheque number, and is 0
            // when none qualify; with tcOption "D" the having clause keeps balances above zero,
            // with "C" it keeps zero or negative ones, and any other option keeps every client.
            DataTable rows = GetDataTable(@"select firmnumber, clientcode, c.clientname, c.address, sum(amount) as balance,
 coalesce(sum(amount) filter (where reconciled or chequeno is null), 0) as clearbalance from ledger l join clientmaster c using (firmnumber, clientcode)
 where (:all = 1 or firmnumber = :firm) and voucherdate <= :td and :cl in ('', clientcode) and c.clientname ilike :main || '%'
 and (:seg <> 1 or l.exchangecode in (select exchangecode from exchangemaster where segment = :segment))
 group by 1, 2, 3, 4 having :opt not in ('D', 'C') or (sum(amount) > 0) = (:opt = 'D') order by 1, 2",
                Param(":all", tnEntirecompanies), Param(":firm", User?.FirmNumber), Param(":td", TransDate.Date), Param(":cl", ClientCode ?? ""), Param(":main", tcMainstring ?? ""),
                Param(":seg", lnSegment), Param(":segment", Segment ?? ""), Param(":opt", (tcOption ?? "").Trim().ToUpper()));
            string[] columns = { "clientcode", "clientname", lnExportclearbalance == 1 ? "clearbalance" : "balance", "address" };
            // Take(4) keeps the address only when lnForthadddr is 1; the third column is the clear
            // balance when lnExportclearbalance is 1, e.g. 1 and 0 give code, name, clear balance,
            // address.
            vFileDetail = WriteReportFile(rows.DefaultView.ToTable(false, columns.Take(lnForthadddr == 1 ? 4 : 3).ToArray()), "EffLedgerBal" + getFileName() + ".csv", "", null);
            // Falls back to an empty name when WriteReportFile returns null.
            tcFileName = vFileDetail?.ZipName ?? "";
            return ToZipFile(rows);
        }
    }
}
