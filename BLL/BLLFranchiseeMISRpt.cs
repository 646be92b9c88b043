/*
 * Base for the trade MIS reports. TradeFilter builds the shared FROM/WHERE over trades, clients
 * and regions, ClientLike adds a name or code pattern, and Print keeps one client's rows before
 * PrintFile. Monthly groups brokerage by a key and month, with optional bands, product breakup, a
 * round-trip test or month-on-month change, and each public method here uses the family key. Each
 * helper adds its binds to the same list that builds the SQL text, so all of them must run before
 * GetDataTable receives b.ToArray().
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class BLLFranchiseeMISRpt : bllBase
    {
        public BLLFranchiseeMISRpt(modUser user) : base(user) { }

        /// <summary>
        /// Position i is the column the i-th list of TradeFilter tests: exchange, book type, zone,
        /// region, branch, product. A seventh list would run past the array.
        /// </summary>
        static readonly string[] Columns = { "t.exchangecode", "t.booktypecode", "r.zonecode", "c.regioncode", "t.branchcode", "t.productcode" };

        /// <summary>
        /// Returns "" for entire 1, which TradeFilter reads as no filter.
        /// </summary>
        protected static string All(int entire, string list) => entire == 1 ? "" : list;

        protected static List<OracleParameter> Binds(params OracleParameter[] binds) => new List<OracleParameter>(binds);

        /// <summary>FROM trades t, clientmaster c, regionmaster r WHERE ...; lists: comma-separated, '' all.</summary>
        protected string TradeFilter(List<OracleParameter> b, DateTime from, DateTime to, int allDates, int ignoreFirm, string firms, int s1, int s2, params string[] lists)
        {
            // For :fm, ignoreFirm 1 gives "" (every firm) and blank firms give the user's firm;
            // otherwise the list is used with its spaces removed. A settlement bound of 0 is
            // ignored, so s1 0 and s2 120 keep settlements up to 120.
            b.AddRange(new[] { Param(":s1", s1), Param(":s2", s2), Param(":alld", allDates), Param(":d1", from.Date), Param(":d2", to.Date),
                Param(":fm", ignoreFirm == 1 ? "" : string.IsNullOrWhiteSpace(firms) ? User?.FirmNumber ?? "" : firms.Replace(" ", "")) });
            // The left join keeps clients with no region, whose zone is then null and fails any
            // zone list.
            string sql = @" FROM trades t JOIN clientmaster c ON c.firmnumber = t.firmnumber AND c.clientcode = t.clientcode
 LEFT JOIN regionmaster r ON r.firmnumber = c.firmnumber AND r.regioncode = c.regioncode WHERE (:s1 = 0 OR t.settlementno >= :s1) AND (:s2 = 0 OR t.settlementno <= :s2)
 AND (:alld = 1 OR t.tradedate BETWEEN :d1 AND :d2) AND (:fm = '' OR t.firmnumber = ANY(string_to_array(:fm, ',')))";
            for (int i = 0; i < lists.Length; i++)
            {
                b.Add(Param(":l" + i, (lists[i] ?? "").Replace(" ", "")));
                // Each list binds as :l0, :l1 … and tests Columns[i]. An empty or null list lets
                // every row through.
                sql += " AND (:l" + i + " = '' OR " + Columns[i] + " = ANY(string_to_array(:l" + i + ", ',')))";
            }
            return sql;
        }

        protected static string ClientLike(List<OracleParameter> b, int angle, string main, string sub)
        {
            b.Add(Param(":main", main ?? "")); b.Add(Param(":sub", sub ?? ""));
            // Angle 1 matches on the client name, any other angle on the code.
            string column = angle == 1 ? "c.clientname" : "c.clientcode";
            return " AND " + column + " ILIKE :main || '%' AND " + column + " ILIKE '%' || :sub || '%'";
        }

        protected static clsZipFile Print(DataTable rows, string client, string fileName, string output, string name, string company, int copies)
        {
            // Quotes are doubled for the DataTable filter expression. Select returns an array, so
            // removing rows inside the loop does not disturb it.
            if (!string.IsNullOrWhiteSpace(client))
                foreach (DataRow row in rows.Select("clientcode <> '" + client.Replace("'", "''") + "'"))
                    rows.Rows.Remove(row);
            // Format 2 is chosen when the output names XML, otherwise 1.
            return PrintFile(rows, fileName, (output ?? "").ToUpper().Contains("XML") ? 2 : 1, name, null, out _, company, copies);
        }

        /// <summary>band: the last of the six lower limits the brokerage reaches; roundTrip: same-day buy and sell.</summary>
        protected clsZipFile Monthly(string key, string firms, DateTime from, DateTime to, string branches, string products, int stkPrice,
            double[] bands = null, bool breakup = false, bool roundTrip = false, bool cross = false)
        {
            var b = Binds();
            // Only the branch and product lists, positions 4 and 5, are set. Every date range and
            // the user's firm default apply, and there are no settlement bounds.
            string where = TradeFilter(b, from, to, 0, 0, firms, 0, 0, "", "", "", "", branches, products), band = "0", prod = breakup ? ", t.productcode" : "";
            // The CASE is nested from the first limit outward, so the last limit is tested first.
            // With limits 100, 200, 300, 400, 500 and 600, a brokerage of 350 fails 600, 500 and
            // 400, then gets band 3. Below every limit the band is 0. bands needs six entries.
            for (int i = 0; bands != null && i < 6; i++)
            {
                b.Add(Param(":b" + i, bands[i]));
                band = "CASE WHEN SUM(t.brokerage) >= :b" + i + " THEN " + (i + 1) + " ELSE " + band + " END";
            }
            // A round trip needs another trade of the same firm, client, scrip and date with a
            // quantity of opposite sign. Rows whose key is null are left out.
            string sql = "SELECT " + key + " AS code, to_char(t.tradedate, 'YYYY-MM') AS month" + prod + ", COUNT(DISTINCT t.clientcode) AS clients, SUM(t.brokerage) AS brokerage" +
                (stkPrice == 1 ? ", SUM(abs(t.quantity) * t.rate) AS turnover" : "") + (bands != null ? ", " + band + " AS band" : "") + where + " AND " + key + " IS NOT NULL" +
                (roundTrip ? " AND EXISTS (SELECT 1 FROM trades o WHERE (o.firmnumber, o.clientcode, o.scripcode, o.tradedate) = (t.firmnumber, t.clientcode, t.scripcode, t.tradedate) AND sign(o.quantity) = -sign(t.quantity))" : "") +
                " GROUP BY 1, 2" + prod;
            // Within each code, ordered by month, the first month has a null prevbrokerage and a
            // change equal to its brokerage. Brokerage of 100 then 150 gives changes of 100 and
            // 50.
            if (cross)
                sql = "SELECT m.*, lag(m.brokerage) OVER w AS prevbrokerage, m.brokerage - COALESCE(lag(m.brokerage) OVER w, 0) AS change FROM (" + sql + ") m WINDOW w AS (PARTITION BY m.code ORDER BY m.month)";
            return ToZipFile(GetDataTable(sql + " ORDER BY 1, 2", b.ToArray()));
        }

        /// <summary>
        /// A client without a family forms its own group under its client code.
        /// </summary>
        const string Family = "COALESCE(c.familycode, c.clientcode)";

        public clsZipFile Fambrokmth(string firms, DateTime from, DateTime to, string branches, string products, double b1, double b2, double b3, double b4, double b5, double b6)
            => Monthly(Family, firms, from, to, branches, products, 1, new[] { b1, b2, b3, b4, b5, b6 });

        public clsZipFile Fambreakupbrokmth(string firms, DateTime from, DateTime to, string branches, string products, double b1, double b2, double b3, double b4, double b5, double b6)
            => Monthly(Family, firms, from, to, branches, products, 1, new[] { b1, b2, b3, b4, b5, b6 }, true);

        public clsZipFile Robrokmth(string firms, DateTime from, DateTime to, string branches, string products, int stkPrice)
            => Monthly(Family, firms, from, to, branches, products, stkPrice, roundTrip: true);

        public clsZipFile Familycrossmonth(string firms, DateTime from, DateTime to, string branches, string products, int stkPrice)
            => Monthly(Family, firms, from, to, branches, products, stkPrice, cross: true);

        public clsZipFile getMasterDetails()
            => ToZipFile(GetDataTable(@"SELECT 'BRANCH' AS kind, branchcode AS code, branchname AS name FROM branchmaster WHERE firmnumber = :firm
 UNION ALL SELECT 'PRODUCT', CAST(productcode AS varchar), productname FROM productmaster ORDER BY 1, 2", Param(":firm", User?.FirmNumber)));
    }
}
