/*
 * Builds a per-trade-date turnover summary from the trades that pass the filters. Each day's
 * traded value is split into cash, futures, options, currency futures and currency options, using
 * the segment and the scrip code's suffix. The rows are written once as an XML report file, whose
 * zip name goes out through tcXMLFileName. They are then returned again as typed objects packed by
 * ToZipFile.
 */
using System;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllGraphicalRepresentation : BLLFranchiseeMISRpt
    {
        public bllGraphicalRepresentation(modUser user) : base(user) { }

        /// <summary>Segments CM, FO, CD; options: scrips ending CE/PE. Also as XML, named in tcXMLFileName.</summary>
        public clsZipFile getFirmTurnplusbrok(int angle, int allExch, string exch, int allBook, string book, int s1, int s2, DateTime from, DateTime to, int ignoreFirm,
            string firms, int allProduct, string products, int turnOnStrike, string optionType, out string tcXMLFileName)
        {
            var b = Binds();
            // TradeFilter appends its bind values to b, so b must be filled before b.ToArray() is
            // passed on. The returned text is placed straight after the select list and before
            // GROUP BY. It therefore has to supply the FROM clause that defines the alias t.
            string where = TradeFilter(b, from, to, 0, ignoreFirm, firms, s1, s2, All(allExch, exch), All(allBook, book), "", "", "", All(allProduct, products));
            // Each column is a conditional sum of absolute quantity times rate. A sell of -100 at
            // 50 therefore adds 5000, just as a buy of 100 at 50 would.
            Func<string, string> vol = when => "SUM(CASE WHEN " + when + " THEN abs(t.quantity) * t.rate ELSE 0 END)";
            // This is a regex match on the scrip code. A code ending in CE or PE counts as an
            // option, and every other FO or CD trade counts as a future.
            const string opt = "t.scripcode ~ '(CE|PE)$'";
            // NTOTALVOL passes "true", so it sums every filtered trade, including segments other
            // than CM, FO and CD. It can therefore exceed the sum of the five split columns.
            DataTable table = GetDataTable("SELECT to_char(t.tradedate, 'DD/MM/YYYY') AS \"DTRANSACTIONDATE\", " + vol("true") + " AS \"NTOTALVOL\", " + vol("t.segment = 'CM'") + " AS \"NCASHVOL\", " +
                vol("t.segment = 'FO' AND NOT " + opt) + " AS \"NFUTVOL\", " + vol("t.segment = 'FO' AND " + opt) + " AS \"NOPTVOL\", " + vol("t.segment = 'CD' AND NOT " + opt) +
                " AS \"NCURFUTVOL\", " + vol("t.segment = 'CD' AND " + opt) + " AS \"NCUROPTVOL\"" + where + " GROUP BY t.tradedate ORDER BY t.tradedate", b.ToArray());
            // A fresh GUID makes the first name differ on every call.
            clsZipFile file = WriteReportFile(table, "FirmTurnplusbrok" + Guid.NewGuid().ToString("N") + ".xml", "FirmTurnplusbrok.xml", null);
            // When WriteReportFile gives back null, the out name is an empty string rather than
            // null.
            tcXMLFileName = file?.ZipName ?? "";
            Func<DataRow, string, double> D = BLLConverter.GetDouble;
            // Rows keep the query's ascending trade-date order.
            return ToZipFile(table.Rows.Cast<DataRow>().Select(r => new getFirmTurnplusbrok
            {
                DTRANSACTIONDATE = Convert.ToString(r["DTRANSACTIONDATE"]), NTOTALVOL = D(r, "NTOTALVOL"), NCASHVOL = D(r, "NCASHVOL"), NFUTVOL = D(r, "NFUTVOL"),
                NOPTVOL = D(r, "NOPTVOL"), NCURFUTVOL = D(r, "NCURFUTVOL"), NCUROPTVOL = D(r, "NCUROPTVOL")
            }).ToList());
        }
    }
}
