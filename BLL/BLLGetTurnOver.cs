/*
 * Reports each client's trade count, turnover and brokerage, per exchange unless that is ignored,
 * over the base class's filters. The rows are sorted, optionally cut to the top X, and returned as
 * a table or a print file. getTurnOverDosFile forwards to GetTurnover and picks the file name from
 * the output type.
 */
using System;
using Model;

namespace BLL
{
    public class BLLGetTurnOver : BLLFranchiseeMISRpt
    {
        public BLLGetTurnOver(modUser user) : base(user) { }

        /// <summary>The top X clients (0: all) by the sorting; with a file name, the print file.</summary>
        public clsZipFile GetTurnover(int allExch, string exch, int allBook, string book, int s1, int s2, DateTime from, DateTime to, int ignoreFirm, int angle, int sessionId,
            string backend, string main, string sub, int ignoreExch, int sebiTurnover, int adjustRefund, string firms, int allZone, string zones, int allRegion, string regions,
            int allBranch, string branches, string alias, string transType, string optType, string sorting, string products, int allProduct, int otherIncome, int topX,
            int methodType, string client, string fileName = null, string output = null, string company = null, int copies = 0)
        {
            // :tt is trimmed and uppercased, so " b" selects buys.
            var b = Binds(Param(":tt", (transType ?? "").Trim().ToUpper()), Param(":cl", client ?? ""), Param(":top", topX));
            // The lists go in the order of Columns, and All gives "" wherever its flag is 1.
            string where = TradeFilter(b, from, to, 0, ignoreFirm, firms, s1, s2, All(allExch, exch), All(allBook, book), All(allZone, zones), All(allRegion, regions),
                All(allBranch, branches), All(allProduct, products)) + ClientLike(b, angle, main, sub);
            // A sort text holding CLIENT orders by client code, one holding BROK by brokerage
            // descending, and any other by turnover descending; "Brokerage" becomes "BROKERAGE"
            // and sorts by brokerage.
            string sort = (sorting ?? "").ToUpper(), order = sort.Contains("CLIENT") ? "1, 2" : sort.Contains("BROK") ? "brokerage DESC, 1" : "turnover DESC, 1";
            // ignoreExch 1 puts '' in place of the exchange, so each client gets one row. :tt B
            // keeps positive quantities and S the rest, while any other value keeps all. A top of
            // 0 gives LIMIT NULL, which returns every row.
            var rows = GetDataTable("SELECT t.clientcode, " + (ignoreExch == 1 ? "''" : "t.exchangecode") + " AS exchangecode, COUNT(*) AS trades, SUM(abs(t.quantity) * t.rate) AS turnover, SUM(t.brokerage) AS brokerage" +
                where + " AND (:cl = '' OR t.clientcode = :cl) AND (:tt NOT IN ('B', 'S') OR (t.quantity > 0) = (:tt = 'B')) GROUP BY 1, 2 ORDER BY " + order +
                " LIMIT CASE WHEN :top > 0 THEN :top END", b.ToArray());
            // Print gets an empty client, so no rows are removed.
            return fileName == null ? ToZipFile(rows) : Print(rows, "", fileName, output, "Turnover", company, copies);
        }

        public clsZipFile getTurnOverDosFile(int allExch, string exch, int allBook, string book, int s1, int s2, DateTime from, DateTime to, int ignoreFirm, int angle,
            int sessionId, string backend, string main, string sub, int ignoreExch, int sebiTurnover, int adjustRefund, string xmlFile, string fileName, int copies, int option,
            string company, bool setupDate, bool setupTime, string firms, int allZone, string zones, int allRegion, string regions, int allBranch, string branches, string optType,
            string output, string products, int allProduct, int otherIncome, int topX, int methodType)
            => GetTurnover(allExch, exch, allBook, book, s1, s2, from, to, ignoreFirm, angle, 0, "", main, sub, ignoreExch, 0, 0, firms, allZone, zones, allRegion, regions,
            allBranch, branches, "", "", "", "", products, allProduct, 0, topX, 0, "", ((output ?? "").ToUpper().Contains("XML") ? xmlFile : fileName) ?? "", output, company, copies);
    }
}
