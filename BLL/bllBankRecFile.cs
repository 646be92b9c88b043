/*
 * Turns an uploaded bank statement into rows, using the column layout kept in bankrecoformat. Each
 * line is matched to clients named in its narration, and the rows are split into a credit file to
 * import and a debit reversal file. GetDetails lists the firm's banks and the available formats to
 * choose from.
 */
using System.Data;
using Model;

namespace BLL
{
    public class bllBankRecFile : bllBase
    {
        public bllBankRecFile(modUser user) : base(user)
        {
        }

        public clsZipFile GetDetails()
        {
            // The kind column separates the two sets: banks are limited to the firm, while formats
            // are listed in full; rows are sorted by kind, then code.
            return ToZipFile(GetDataTable("select 'BANK' kind, bankcode code, bankname name from bankmaster where firmnumber = :firm union all " +
                "select 'FORMAT', filetype, coalesce(bankname, countryname) from bankrecoformat order by 1, 2", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Statement lines in obj.FileType's layout up to obj.ToDate, with the client whose code (tnAngleselection 1: name) the narration holds;
        /// credits to the file to import, debits to the reversal file.</summary>
        public clsZipFile GetBankReceiptData(string tcFileName, int tnAngleselection, BankRecFileSC obj, out string tcFiletoimport, out clsZipFile loReversalfile)
        {
            // The query splits the text at line feeds, trims a trailing carriage return, splits at
            // the format's delimiter and picks fields by the format's column positions. The client
            // code or name must appear as a whole word, with non-word characters escaped. For
            // example, code A12 matches "NEFT A12 PAYMENT" but not "XA123". A line that matches
            // several clients appears once per client; an unmatched line keeps a null clientcode.
            // Lines after ToDate are dropped.
            DataTable rows = GetDataTable(@"with r as (select to_date(f[x.datecol], upper(x.dateformat)) linedate, f[x.chequecol] chequeno, cast(f[x.amountcol] as numeric) amount, f[x.narrationcol] narration
 from bankrecoformat x, unnest(string_to_array(:t, chr(10))) l, string_to_array(rtrim(l, chr(13)), x.delimiter) f where x.filetype = :ft and trim(l) <> '')
select :bank bankcode, r.linedate, r.chequeno, r.amount, c.clientcode from r left join clientmaster c on c.firmnumber = :firm
 and r.narration ~* ('(^|\W)' || regexp_replace(case when :angle = 1 then c.clientname else c.clientcode end, '\W', '\\\&', 'g') || '(\W|$)') where r.linedate <= :to order by 2, 3",
                Param(":t", FileText(tcFileName)), Param(":ft", obj.FileType ?? ""), Param(":bank", obj.BankCode ?? ""), Param(":firm", User.FirmNumber),
                Param(":angle", tnAngleselection), Param(":to", obj.ToDate.Date));
            // Only positive amounts go to the import file; rows with a zero amount go to neither
            // file.
            tcFiletoimport = WriteExportFile("bankreceipt.txt", new DataView(rows, "amount > 0", "", DataViewRowState.CurrentRows).ToTable(), "|", false).ZipName;
            loReversalfile = WriteExportFile("bankreversal.txt", new DataView(rows, "amount < 0", "", DataViewRowState.CurrentRows).ToTable(), "|", false);
            // The returned rows still include zero-amount lines and both signs.
            return ToZipFile(rows);
        }
    }
}
