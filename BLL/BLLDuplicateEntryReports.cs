/*
 * Builds duplicate-client and firm-level reports for the signed-in user's firm and hands each
 * result table to ToZipFile. Duplicates finds clients whose normalised value in one column is
 * shared with another selected client, and DuplicateMobile and DuplicateEmail only supply that
 * column. The AFL and OMNY exports both fill their SQL template through Segment, which adds the
 * firm, segment and trade-date filter, and name their output through FileName. Each export also
 * passes a copy of its rows to a file writer, whose result goes out through tcOutputfile.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class BLLDuplicateEntryReports : bllBase
    {
        public BLLDuplicateEntryReports(modUser user) : base(user)
        {
        }

        /// <summary>Clients sharing their value of the column with another of the firms, branches and families given (1: all).</summary>
        internal DataTable Duplicates(string column, string firms, int entireFirm, int eb = 1, string br = "", int ef = 1, string fa = "", string main = "", string sub = "")
        {
            // Values are compared after lower(trim()), so "98 " and "98" count as one value, and
            // blank or null values are left out. The CTE c is read twice: the inner GROUP BY keeps
            // only values held by more than one row. Each flag set to 1 turns its list filter off.
            // main must be a prefix and sub a substring of the client code, and an empty pattern
            // matches every code. Only column goes into the SQL text; every other value is bound.
            // Rows are ordered by value, then firm, then client code.
            return GetDataTable("with c as (select firmnumber, clientcode, clientname, branchcode, familycode, lower(trim(" + column + ")) dup from clientmaster where coalesce(trim(" + column +
                "), '') <> '' and (:all = 1 or firmnumber = any(string_to_array(:firms, ','))) and (:eb = 1 or branchcode = any(string_to_array(:br, ','))) " +
                "and (:ef = 1 or familycode = any(string_to_array(:fa, ','))) and clientcode ilike :main || '%' and clientcode ilike '%' || :sub || '%') " +
                "select * from c where dup in (select dup from c group by dup having count(*) > 1) order by dup, 1, 2",
                Param(":all", entireFirm), Param(":firms", List(firms)), Param(":eb", eb), Param(":br", List(br)), Param(":ef", ef), Param(":fa", List(fa)), Param(":main", main ?? ""), Param(":sub", sub ?? ""));
        }

        /// <summary>
        /// Removes every space and single quote, so "A1, B2" becomes "A1,B2" and splits cleanly on
        /// commas. Null becomes "".
        /// </summary>
        internal static string List(string filter)
        {
            return (filter ?? "").Replace(" ", "").Replace("'", "");
        }

        /// <summary>
        /// Only the firm filter is passed. The branch and family flags keep their default of 1 and
        /// main and sub stay empty, so every branch, family and client code of the selected firms
        /// is included.
        /// </summary>
        public clsZipFile DuplicateMobile(string tcFirmfilter, int tnEntireFirm)
        {
            return ToZipFile(Duplicates("mobileno", tcFirmfilter, tnEntireFirm));
        }

        public clsZipFile DuplicateEmail(string tcFirmfilter, int tnEntireFirm)
        {
            return ToZipFile(Duplicates("email", tcFirmfilter, tnEntireFirm));
        }

        public clsZipFile getMasterDetails()
        {
            return ToZipFile(GetDataTable("select firmnumber, firmname, financialyear from multicompany order by 1"));
        }

        public clsZipFile getHRRTReport(DateTime tdStartdate, DateTime tdEnddate)
        {
            // The left join keeps HRRT rows whose client is not in clientmaster, with a null
            // clientname. Both dates are cut to their day, and BETWEEN includes both ends.
            return ToZipFile(GetDataTable("select h.reportdate, h.clientcode, c.clientname, h.riskcategory, h.remarks from hrrtreport h left join clientmaster c using (firmnumber, clientcode) " +
                "where h.firmnumber = :firm and h.reportdate between :sd and :ed order by 1, 2", Param(":firm", User.FirmNumber), Param(":sd", tdStartdate.Date), Param(":ed", tdEnddate.Date)));
        }

        public clsZipFile getAFLFileExport(DateTime tdTransactionDate, DateTime tdFinancialDate, string tcSegmenttype, string tcFileName, int tnIgnoresuffix, out clsZipFile tcOutputfile)
        {
            // abs(quantity) lets trades of either sign add to turnover. balance sums the client's
            // ledger amounts from the financial date to the transaction date. Segment fills {0}
            // with the trade filter.
            DataTable rows = Segment(@"select t.clientcode, c.clientname, c.pan, round(sum(abs(t.quantity) * t.rate), 2) turnover, round(sum(t.brokerage), 2) brokerage,
 (select coalesce(sum(amount), 0) from ledger l where l.firmnumber = :firm and l.clientcode = t.clientcode and l.voucherdate between :fd and :td) balance
 from trades t join clientmaster c using (firmnumber, clientcode) join exchangemaster e using (exchangecode) where {0} group by 1, 2, 3 order by 1", tdTransactionDate, tdFinancialDate, tcSegmenttype);
            // The writer receives rows.Copy(), its own table, while the original rows go on to
            // ToZipFile. The file is written even when there are no rows.
            tcOutputfile = WriteReportFile(rows.Copy(), FileName(tcFileName, "AFL", tcSegmenttype, tdTransactionDate, tnIgnoresuffix), "AFL.csv", "");
            return ToZipFile(rows);
        }

        public clsZipFile getomnyfileexp(DateTime tdTransactionDate, DateTime tdFinancialDate, string tcSegmenttype, string tcFileName, int tnIgnoresuffix, out clsZipFile tcOutputfile)
        {
            // netqty nets signed quantities per client, exchange and scrip. HAVING drops flat
            // positions, so a buy of 100 and a sell of 100 of one scrip give no row.
            DataTable rows = Segment(@"select t.clientcode, exchangecode, t.scripcode, sum(t.quantity) netqty, round(sum(t.quantity * t.rate), 2) netvalue
 from trades t join exchangemaster e using (exchangecode) where {0} group by 1, 2, 3 having sum(t.quantity) <> 0 order by 1, 2, 3", tdTransactionDate, tdFinancialDate, tcSegmenttype);
            // When there are no rows, no file is written and tcOutputfile is null, so callers must
            // check it before use. Fields are separated by "|".
            tcOutputfile = rows.Rows.Count == 0 ? null : WriteExportFile(FileName(tcFileName, "OMNY", tcSegmenttype, tdTransactionDate, tnIgnoresuffix), rows.Copy(), "|", false);
            return ToZipFile(rows);
        }

        /// <summary>
        /// The parameters come in the order to, from. Callers pass the transaction date first, so
        /// it becomes the upper bound :td and the financial date the lower bound :fd. A null or
        /// empty segment turns the segment test off. Because of string.Format, any literal brace in
        /// a template would have to be doubled.
        /// </summary>
        DataTable Segment(string sql, DateTime to, DateTime from, string segment)
        {
            return GetDataTable(string.Format(sql, "t.firmnumber = :firm and (:seg = '' or e.segment = :seg) and t.tradedate between :fd and :td"),
                Param(":firm", User.FirmNumber), Param(":seg", segment ?? ""), Param(":fd", from.Date), Param(":td", to.Date));
        }

        static string FileName(string name, string fallback, string segment, DateTime date, int ignoreSuffix)
        {
            // The name given, or "AFL.txt" / "OMNY.txt" as the fallback, goes through
            // SafeFileName.
            string file = SafeFileName(name, fallback + ".txt"), ext = System.IO.Path.GetExtension(file);
            // With ignoreSuffix 1 the name is used as is. Otherwise the segment and date go before
            // the extension, so "AFL.txt" with segment EQ becomes "AFL_EQ_yyyyMMdd.txt", with the
            // unsuffixed name as the fallback.
            return ignoreSuffix == 1 ? file : SafeFileName(file.Substring(0, file.Length - ext.Length) + "_" + segment + date.ToString("_yyyyMMdd") + ext, file);
        }
    }
}
