/*
 * Reports turnover and brokerage per exchange, book type and product. It can also add the previous
 * year's turnover over the same days moved back one year. The WHERE clause comes from the
 * inherited TradeFilter and ClientLike, which take the shared bind list.
 */
using System;
using Model;

namespace BLL
{
    public class BLLBookTypeTotTurn : BLLFranchiseeMISRpt
    {
        public BLLBookTypeTotTurn(modUser user) : base(user) { }

        public clsZipFile getProdForBookType()
            => ToZipFile(GetDataTable("SELECT productcode, productname FROM productmaster ORDER BY 1"));

        public clsZipFile getExchForBooktype()
            => ToZipFile(GetDataTable("SELECT exchangecode, booktypecode, booktypename FROM booktypemaster ORDER BY 1, 2"));

        /// <summary>exchBook: EXCH|BOOK pairs or exchanges; options (scrips ending CE/PE) count with optTurn 1.</summary>
        public clsZipFile getBooktypeTurn(string exchBook, int allDates, DateTime from, DateTime to, int ignoreFirm, string firms, int allProduct, int product, int optTurn,
            string main, string sub, int prevYear)
        {
            // Spaces are removed from exchBook so that items such as "A | B, C" still match the
            // comma-split list. :p1 and :p2 are from and to, each moved back one year.
            var b = Binds(Param(":eb", (exchBook ?? "").Replace(" ", "")), Param(":opt", optTurn), Param(":py", prevYear),
                Param(":p1", from.Date.AddYears(-1)), Param(":p2", to.Date.AddYears(-1)));
            string where = TradeFilter(b, from, to, 1, ignoreFirm, firms, 0, 0, "", "", "", "", "", All(allProduct, product.ToString())) + ClientLike(b, 0, main, sub);
            // With allDates 1 the current-period test is the literal true, so every selected trade
            // counts toward turnover and brokerage.
            string now = allDates == 1 ? "true" : "t.tradedate BETWEEN :d1 AND :d2", turnover = "abs(t.quantity) * t.rate";
            // A trade is kept when it falls in the current period or, with prevYear 1, in the
            // shifted range, and each sum then picks only its own period. The regex drops scrips
            // ending in CE or PE unless optTurn is 1.
            return ToZipFile(GetDataTable("SELECT t.exchangecode, t.booktypecode, t.productcode, SUM(CASE WHEN " + now + " THEN " + turnover + " ELSE 0 END) AS turnover," +
                " SUM(CASE WHEN " + now + " THEN t.brokerage ELSE 0 END) AS brokerage, SUM(CASE WHEN :py = 1 AND t.tradedate BETWEEN :p1 AND :p2 THEN " + turnover + " ELSE 0 END) AS prevturnover" +
                where + " AND (:eb = '' OR t.exchangecode || '|' || t.booktypecode = ANY(string_to_array(:eb, ',')) OR t.exchangecode = ANY(string_to_array(:eb, ',')))" +
                " AND (:opt = 1 OR t.scripcode !~ '(CE|PE)$') AND (" + now + " OR (:py = 1 AND t.tradedate BETWEEN :p1 AND :p2)) GROUP BY 1, 2, 3 ORDER BY 1, 2, 3", b.ToArray()));
        }
    }
}
