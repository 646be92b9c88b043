/*
 * Builds MIS report tables from trades grouped by client. getCrossMonthDetails supplies the
 * product list and a firm setting; getCrossmonth gives monthly turnover and brokerage with the
 * change against the previous month; getExtraCharges totals levies per settlement, product and
 * client. Both collect bind values in the list from Binds while TradeFilter and ClientLike build
 * the FROM and WHERE text, so those calls must come before the query. A null file name returns the
 * zipped table; any other value prints it. The Dos variants forward a fixed subset and always pass
 * a non-null file name.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class BLLCrossMonth : BLLFranchiseeMISRpt
    {
        public BLLCrossMonth(modUser user) : base(user) { }

        /// <summary>
        /// Returns the products for an option type and, through the out, the firm's
        /// allow-other-income setting.
        /// </summary>
        public clsZipFile getCrossMonthDetails(string optionType, out int lnAllowOtherIncome)
        {
            // COALESCE(MAX) gives 0 when the firm has no softwarebehaviour row and the highest
            // value when it has several.
            lnAllowOtherIncome = Convert.ToInt32(ExecuteScalar("SELECT COALESCE(MAX(nallowotherincomeinmis), 0) FROM softwarebehaviour WHERE firmnumber = :firm", Param(":firm", User?.FirmNumber)));
            // Products without an option type are always listed; a null optionType becomes "",
            // matching only those and products whose optiontype is "".
            return ToZipFile(GetDataTable("SELECT productcode, productname FROM productmaster WHERE optiontype IS NULL OR optiontype = :opt ORDER BY 1", Param(":opt", optionType ?? "")));
        }

        /// <summary>With a file name, the print file.</summary>
        public clsZipFile getCrossmonth(int allDates, int allExch, string exch, int allBook, string book, int s1, int s2, DateTime from, DateTime to, int ignoreFirm, int angle,
            int sessionId, string backend, string alias, string main, string sub, int ignoreExch, int sebiTurnover, int adjustRefund, int prevYear, int allZone, string zones,
            int allRegion, string regions, int allBranch, string branches, string firms, string products, int stkPrice, string sorting, string optType,
            string fileName = null, string client = null, string output = null, string company = null, int copies = 0)
        {
            var b = Binds();
            // prevYear 1 moves the start back one year, widening the window by a year. The
            // returned text is appended right after the select list, so it supplies the FROM with
            // alias t as well as the conditions.
            string where = TradeFilter(b, prevYear == 1 ? from.AddYears(-1) : from, to, allDates, ignoreFirm, firms, s1, s2, All(allExch, exch), All(allBook, book),
                All(allZone, zones), All(allRegion, regions), All(allBranch, branches), products) + ClientLike(b, angle, main, sub);
            // Case-insensitive: "turnover" or "brokerage" prefixes a descending sort on that
            // column; any other value keeps client, exchange, month order.
            string sort = (sorting ?? "").ToUpper(), order = sort == "TURNOVER" ? "turnover DESC, " : sort == "BROKERAGE" ? "brokerage DESC, " : "";
            // Months are 'YYYY-MM' text, which sorts chronologically. ignoreExch 1 puts '' in
            // place of the exchange, merging exchanges into one row per client and month. lag
            // reads the previous month of the same client and exchange; for brokerage 100 then
            // 130, prevbrokerage is null then 100 and change is 100 then 30, since COALESCE makes
            // the first change equal the brokerage.
            DataTable rows = GetDataTable("SELECT m.*, lag(m.brokerage) OVER w AS prevbrokerage, m.brokerage - COALESCE(lag(m.brokerage) OVER w, 0) AS change FROM (SELECT t.clientcode, " +
                (ignoreExch == 1 ? "''" : "t.exchangecode") + " AS exchangecode, to_char(t.tradedate, 'YYYY-MM') AS month, SUM(abs(t.quantity) * t.rate) AS turnover, SUM(t.brokerage) AS brokerage" +
                where + " GROUP BY 1, 2, 3) m WINDOW w AS (PARTITION BY m.clientcode, m.exchangecode ORDER BY m.month) ORDER BY " + order + "1, 2, 3", b.ToArray());
            // The column is dropped after the query, so sorting by turnover still works when it is
            // hidden.
            if (stkPrice != 1)
                rows.Columns.Remove("turnover");
            return fileName == null ? ToZipFile(rows) : Print(rows, client, fileName, output, "CrossMonth", company, copies);
        }

        /// <summary>
        /// output containing "XML" in any case picks xmlFile, else fileName; the ?? "" keeps the
        /// value non-null, so this always prints. Sorting and option type go in empty.
        /// </summary>
        public clsZipFile getCorssMonthDosFile(int allDates, int allExch, string exch, int allBook, string book, int s1, int s2, DateTime from, DateTime to, int ignoreFirm, int angle,
            int sessionId, string backend, string alias, string main, string sub, int ignoreExch, int sebiTurnover, int adjustRefund, int prevYear, int allZone, string zones,
            int allRegion, string regions, int allBranch, string branches, string firms, string products, int stkPrice, string xmlFile, string fileName, int copies, int option,
            string company, bool setupDate, bool setupTime, string client, string clientName, string optionType, string output)
            => getCrossmonth(allDates, allExch, exch, allBook, book, s1, s2, from, to, ignoreFirm, angle, 0, "", "", main, sub, ignoreExch, 0, 0, prevYear, allZone, zones,
            allRegion, regions, allBranch, branches, firms, products, stkPrice, "", "", ((output ?? "").ToUpper().Contains("XML") ? xmlFile : fileName) ?? "", client, output, company, copies);

        public clsZipFile getExtraCharges(int allExch, string exch, int allBook, string book, int s1, int s2, DateTime from, DateTime to, int ignoreFirm, int angle, int sessionId,
            string backend, string alias, string main, string sub, int allZone, string zones, int allRegion, string regions, int allBranch, string branches, string firms,
            int allProduct, string products, string fileName = null, string client = null, string output = null, string company = null, int copies = 0)
        {
            var b = Binds();
            // The all-dates flag is fixed at 0 here, while getCrossmonth forwards its own;
            // products are wrapped with All, unlike there.
            string where = TradeFilter(b, from, to, 0, ignoreFirm, firms, s1, s2, All(allExch, exch), All(allBook, book), All(allZone, zones), All(allRegion, regions),
                All(allBranch, branches), All(allProduct, products)) + ClientLike(b, angle, main, sub);
            // One row per exchange, book type, settlement, product and client; total adds the four
            // levies of each trade before summing.
            DataTable rows = GetDataTable(@"SELECT t.exchangecode, t.booktypecode, t.settlementno, t.productcode, t.clientcode, SUM(t.servicetax) AS servicetax, SUM(t.trxcharges) AS trxcharges,
 SUM(t.sebifees) AS sebifees, SUM(t.stampduty) AS stampduty, SUM(t.servicetax + t.trxcharges + t.sebifees + t.stampduty) AS total" + where + " GROUP BY 1, 2, 3, 4, 5 ORDER BY 1, 2, 3, 4, 5", b.ToArray());
            return fileName == null ? ToZipFile(rows) : Print(rows, client, fileName, output, "ExtraLevies", company, copies);
        }

        /// <summary>
        /// fileName ?? "" keeps the call on the print path.
        /// </summary>
        public clsZipFile getExtraChargesDosFile(int allExch, string exch, int allBook, string book, int s1, int s2, DateTime from, DateTime to, int ignoreFirm, int angle,
            int sessionId, string backend, string alias, string main, string sub, int allZone, string zones, int allRegion, string regions, int allBranch, string branches,
            string firms, string fileName, int copies, int option, string company, bool setupDate, bool setupTime, string client, string clientName, string optionType,
            string output, int allProduct, string products, string bookTypeName, string reportType)
            => getExtraCharges(allExch, exch, allBook, book, s1, s2, from, to, ignoreFirm, angle, 0, "", "", main, sub, allZone, zones, allRegion, regions, allBranch, branches,
            firms, allProduct, products, fileName ?? "", client, output, company, copies);
    }
}
