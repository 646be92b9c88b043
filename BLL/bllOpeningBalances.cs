/*
 * Keeps per-client opening debit and credit balances for a financial year, keyed by branch,
 * exchange and product. One method upserts a batch parsed from a delimited string. Others read the
 * balances back for a screen or a print file, and one lists the branches, exchanges and products
 * to choose from. The shared Rows query fixes the columns and the firm and year filter, and
 * callers append their own conditions starting with "and".
 */
using System;
using System.Globalization;
using System.Linq;
using Model;

namespace BLL
{
    public class bllOpeningBalances : bllBase
    {
        /// <summary>
        /// The left join keeps balances of clients missing from clientmaster; their name comes back
        /// null.
        /// </summary>
        const string Rows = "select o.branchcode, o.exchangecode, o.productcode, o.clientcode, c.clientname, o.debit, o.credit, o.segments, o.startdate from openingbalance o " +
            "left join clientmaster c using (firmnumber, clientcode) where o.firmnumber = :firm and o.financialyear = :year";

        public bllOpeningBalances(modUser user) : base(user)
        {
        }

        /// <summary>Print file of the balances of the exchange (all when nchkentExch is 1) and branch (all when nchkentBranch is 1); tnFileType 2 writes XML, else CSV.</summary>
        public clsZipFile GetDosOpbalMaster(string ccboExch, string ccboBranch, string tcfilename, int tncopies, int tnFileType, int nchkentExch, int nchkentBranch, string tcFirmname, out string p_OutputType)
        {
            // A flag of 1 turns off that filter. With any other value, a null combo becomes '' and
            // matches only blank codes.
            var rows = GetDataTable(Rows + " and (:allex = 1 or o.exchangecode = :exch) and (:allbr = 1 or o.branchcode = :branch) order by 1, 2, 3, 4",
                Param(":firm", User?.FirmNumber), Param(":year", User?.FinancialYear), Param(":allex", nchkentExch), Param(":exch", ccboExch ?? ""),
                Param(":allbr", nchkentBranch), Param(":branch", ccboBranch ?? ""));
            // The header names line up, in order, with the nine columns selected by Rows.
            return PrintFile(rows, tcfilename, tnFileType, "OpeningBalances", "Branch,Exchange,Product,Client,Name,Debit,Credit,Segments,Start Date", out p_OutputType, tcFirmname, tncopies);
        }

        /// <summary>
        /// Saves the balances of loOpBal (rows "client|debit|credit" joined by '~') for the branch, exchange and product, replacing the client's
        /// earlier ones; with DrCREqual, refused (nothing saved) unless the debits add up to the credits.
        /// </summary>
        public string OpningBalSave(string loOpBal, bool DrCREqual, string ccboBranch, string ccboExch, string CSEGMENTPERMITTED, string FinStartdate, int tnProductcode)
        {
            // For example, "C1|100|0~C2|0|100" gives two rows. Empty entries from doubled or
            // trailing '~' are dropped, and null input gives no rows. Every row needs three
            // fields, or the indexing below throws.
            var rows = (loOpBal ?? "").Split(new[] { '~' }, StringSplitOptions.RemoveEmptyEntries).Select(r => r.Split('|')).ToList();
            // The invariant culture means '.' is the decimal point. A malformed amount throws
            // before anything is written.
            decimal[] debits = rows.Select(r => decimal.Parse(r[1], CultureInfo.InvariantCulture)).ToArray();
            decimal[] credits = rows.Select(r => decimal.Parse(r[2], CultureInfo.InvariantCulture)).ToArray();
            // In the example, debits of 100 and credits of 100 match, so the batch is saved. When
            // DrCREqual is false, the totals are not checked.
            if (DrCREqual && debits.Sum() != credits.Sum())
                return string.Format(CultureInfo.InvariantCulture, "Debits {0} and credits {1} differ: nothing saved", debits.Sum(), credits.Sum());
            // unnest pairs the three arrays position by position, giving one row per client. An
            // existing key row has its debit, credit, segments and start date overwritten. A blank
            // FinStartdate stores null. Otherwise the date must match one of the four formats
            // exactly, or ParseExact throws.
            ExecuteNonQuery("insert into openingbalance select :firm, :year, :branch, :exch, :product, c, d, cr, :seg, cast(:start as date) from unnest(:clients, :debits, :credits) as t(c, d, cr) " +
                "on conflict (firmnumber, financialyear, branchcode, exchangecode, productcode, clientcode) do update set debit = excluded.debit, credit = excluded.credit, segments = excluded.segments, startdate = excluded.startdate",
                Param(":firm", User?.FirmNumber), Param(":year", User?.FinancialYear), Param(":branch", ccboBranch), Param(":exch", ccboExch), Param(":product", tnProductcode),
                Param(":seg", CSEGMENTPERMITTED), Param(":start", string.IsNullOrWhiteSpace(FinStartdate) ? (object)DBNull.Value
                    : DateTime.ParseExact(FinStartdate.Trim(), new[] { "dd/MM/yyyy", "yyyy-MM-dd", "dd-MMM-yyyy", "yyyy-MM-ddTHH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None)),
                Param(":clients", rows.Select(r => r[0]).ToArray()), Param(":debits", debits), Param(":credits", credits));
            // The count is the number of rows parsed from the input, not the number of rows the
            // database changed.
            return rows.Count + " opening balance(s) saved for branch " + ccboBranch + ", exchange " + ccboExch;
        }

        /// <summary>What the screen chooses from: branches (kind B), exchanges (E) and products (P).</summary>
        public clsZipFile getOpeningBalDetails()
        {
            // productcode is cast to text so the three union branches share column types. Results
            // sort by kind, then code. Only branches are filtered by firm.
            return ToZipFile(GetDataTable("select 'B' as kind, branchcode as code, branchname as name from branchmaster where firmnumber = :firm " +
                "union all select 'E', exchangecode, exchangename from exchangemaster union all select 'P', productcode::text, productname from productmaster order by 1, 2",
                Param(":firm", User?.FirmNumber)));
        }

        public clsZipFile getOpeningBalances(string tcBranchcode, string tcExchangecode, string tcProductCode)
        {
            // A blank product code is read as 0, and a non-numeric one makes int.Parse throw.
            return ToZipFile(GetDataTable(Rows + " and o.branchcode = :branch and o.exchangecode = :exch and o.productcode = :product order by o.clientcode",
                Param(":firm", User?.FirmNumber), Param(":year", User?.FinancialYear), Param(":branch", tcBranchcode), Param(":exch", tcExchangecode),
                Param(":product", string.IsNullOrWhiteSpace(tcProductCode) ? 0 : int.Parse(tcProductCode))));
        }
    }
}
