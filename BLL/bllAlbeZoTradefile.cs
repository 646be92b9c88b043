/*
 * Serves client and firm trade data as JSON text built by Json, and writes the firm's trade export
 * files. Text dates are read by Day, so a badly formed date throws before any query runs. The
 * client queries share ClientTrades, which splices the caller's column and grouping text into one
 * filtered select; the other methods hold their own SQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using Model;

namespace BLL
{
    public class bllAlbeZoTradefile : bllBase
    {
        public bllAlbeZoTradefile(modUser user) : base(user)
        {
        }

        static DateTime Day(string text)
        {
            // The day comes first, then the month, then a four-digit year; any other shape throws
            // a FormatException.
            return DateTime.ParseExact(text, "dd-MM-yyyy", new CultureInfo("en-GB"));
        }

        /// <summary>The rows as a JSON array (dates dd-MM-yyyy); "" when there are none.</summary>
        internal static string Json(DataTable rows)
        {
            // DBNull becomes null, and dates become quoted day-month-year text without the time.
            // Bools become lower-case true or false. Decimal, int, long and double use the
            // invariant culture, so the decimal mark is a dot. Anything else, float included,
            // becomes a quoted, escaped JSON string.
            Func<object, string> val = v => v is DBNull ? "null" : v is DateTime ? "\"" + ((DateTime)v).ToString("dd-MM-yyyy") + "\"" : v is bool ? v.ToString().ToLower()
                : v is decimal || v is int || v is long || v is double ? Convert.ToString(v, CultureInfo.InvariantCulture) : HttpUtility.JavaScriptStringEncode(v.ToString(), true);
            // Example: one row with clientcode A1 and netqty 5 gives
            // [{"clientcode":"A1","netqty":5}]. Column names go in as they stand.
            return rows.Rows.Count == 0 ? "" : "[" + string.Join(",", rows.Rows.Cast<DataRow>().Select(r => "{" + string.Join(",",
                rows.Columns.Cast<DataColumn>().Select(c => "\"" + c.ColumnName + "\":" + val(r[c]))) + "}")) + "]";
        }

        /// <summary>Net traded quantity and value per client and scrip over the period, valued at each scrip's last rate up to the market date;
        /// filters are comma-separated lists ('' all); charges taken off the value when tnIncludeCharges is 1.</summary>
        public string getNetPosition(int lcReportType, string tcExchange, string tcBookType, string tcFirmFilter, string tcClientfilter, string tcStartdate, string tcEnddate, string tcMarketdate, string tcProductfilter, int tnIncludeCharges)
        {
            // Buys are positive, so netvalue counts money in: buying 10 at 100 gives −1000. :chg
            // is 0 or 1 and multiplies the charges. marketvalue uses the scrip's latest rate up to
            // the market date across all firms and exchanges, and is null when there is none.
            // Exchange and book each take one code, while the firm, client and product filters
            // take lists.
            return Json(GetDataTable(@"select t.clientcode, t.scripcode, sum(t.quantity) netqty, round(sum(-t.quantity * t.rate - :chg * (t.brokerage + t.servicetax + t.trxcharges + t.sebifees + t.stampduty)), 2) netvalue,
 round(sum(t.quantity) * (select m.rate from trades m where m.scripcode = t.scripcode and m.tradedate <= :md order by m.tradedate desc, m.tradeid desc limit 1), 2) marketvalue
 from trades t where t.tradedate between :sd and :ed and :ex in ('', t.exchangecode) and :bt in ('', t.booktypecode) and (:firms = '' or t.firmnumber = any(string_to_array(:firms, ',')))
 and (:clients = '' or t.clientcode = any(string_to_array(:clients, ','))) and (:products = '' or t.productcode = any(string_to_array(:products, ','))) group by 1, 2 order by 1, 2",
                Param(":chg", tnIncludeCharges == 1 ? 1 : 0), Param(":md", Day(tcMarketdate)), Param(":sd", Day(tcStartdate)), Param(":ed", Day(tcEnddate)), Param(":ex", tcExchange ?? ""),
                Param(":bt", tcBookType ?? ""), Param(":firms", tcFirmFilter ?? ""), Param(":clients", tcClientfilter ?? ""), Param(":products", tcProductfilter ?? "")));
        }

        /// <summary>The columns, per the groups, of the client's trades of the dates, product and exchange ('' any).</summary>
        string ClientTrades(string columns, string groups, string client, DateTime from, DateTime to, string product, string exchange)
        {
            // columns and groups are pasted into the SQL, and groups also orders the rows. Dates
            // are cut to midnight, and both ends are included.
            return Json(GetDataTable("select " + columns + @" from trades t where t.firmnumber = :firm and t.clientcode = :client and t.tradedate between :sd and :ed
 and :pr in ('', t.productcode) and :ex in ('', t.exchangecode) group by " + groups + " order by " + groups, Param(":firm", User.FirmNumber), Param(":client", client),
                Param(":sd", from.Date), Param(":ed", to.Date), Param(":pr", product ?? ""), Param(":ex", exchange ?? "")));
        }

        public string getDigitalContract_Api(string tcClientcode, DateTime ldStartdate, DateTime ldEnddate, string Product, string Exchange, string lcSelect)
        {
            // Grouping on sign(quantity) keeps the buys and sells of one scrip and settlement on
            // separate rows. rate is the quantity-weighted average: 10 at 100 and 30 at 104 give
            // 4120 / 40 = 103.
            return ClientTrades(@"t.tradedate, t.exchangecode, t.settlementno, t.scripcode, sum(t.quantity) quantity, round(sum(t.quantity * t.rate) / nullif(sum(t.quantity), 0), 4) rate,
 sum(t.brokerage) brokerage, sum(t.servicetax + t.trxcharges + t.sebifees + t.stampduty) charges", "1, 2, 3, 4, sign(t.quantity)", tcClientcode, ldStartdate, ldEnddate, Product, Exchange);
        }

        /// <summary>Per settlement: bought and sold value, charges and the net (positive: the client pays).</summary>
        public string getBillSummary(string tcClientcode, DateTime ldStartdate, DateTime ldEnddate, string Product, string Exchange, string lcSelect)
        {
            // Example: buying 10 at 100 with 5 in charges and selling 10 at 120 with 6 in charges
            // gives net 1005 − 1194 = −189, so the client receives 189.
            return ClientTrades(@"t.exchangecode, t.settlementno, round(sum(greatest(t.quantity, 0) * t.rate), 2) buyvalue, round(sum(greatest(-t.quantity, 0) * t.rate), 2) sellvalue,
 sum(t.brokerage + t.servicetax + t.trxcharges + t.sebifees + t.stampduty) charges, round(sum(t.quantity * t.rate + t.brokerage + t.servicetax + t.trxcharges + t.sebifees + t.stampduty), 2) net",
                "1, 2", tcClientcode, ldStartdate, ldEnddate, Product, Exchange);
        }

        public string getclientdet(string tcClientcode)
        {
            // Gives the one client row of the user's firm, or "" when the code is not there.
            return Json(GetDataTable("select clientcode, clientname, branchcode, familycode, email, mobileno, pan, address, city, state, pincode from clientmaster where firmnumber = :firm and clientcode = :client",
                Param(":firm", User.FirmNumber), Param(":client", tcClientcode)));
        }

        /// <summary>Writes the firm's trade files of the period (dd-MM-yyyy): tax advice and transaction note a trade, cash memo a client and day,
        /// and the exception note of trades without an active client; each out is its file name and row count.</summary>
        public void MasterTradefileexport(string tcStartdate, string tcEnddate, out string TCTaxadvice, out string TCCashmemo, out string TCTransactionnote, out string TCExceptionnote)
        {
            // Both dates are parsed once and shared by all four files.
            DateTime from = Day(tcStartdate), to = Day(tcEnddate);
            // The left join to clientmaster leaves active null for a trade with no client row.
            // tail comes after the firm and date filter and carries the extra condition, the
            // grouping and the order. The returned text is the written file's name followed by its
            // row count.
            Func<string, string, string, string> file = (kind, columns, tail) =>
            {
                DataTable rows = GetDataTable("select " + columns + @" from trades t left join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode
 where t.firmnumber = :firm and t.tradedate between :sd and :ed " + tail, Param(":firm", User.FirmNumber), Param(":sd", from), Param(":ed", to));
                return WriteExportFile(kind + "_" + getFileName() + ".csv", rows, ",", true).ZipName + ": " + rows.Rows.Count + " rows";
            };
            const string trade = "t.tradeid, t.tradedate, t.clientcode, t.exchangecode, t.settlementno, t.scripcode, ";
            // The active files keep only trades whose client is active. The exception note takes
            // false and null alike, so each trade falls in exactly one of the transaction note and
            // the exception note.
            TCTaxadvice = file("TaxAdvice", trade + "t.brokerage, t.servicetax, t.stampduty, t.sebifees, t.trxcharges", "and c.active order by 1");
            // The cash memo sums each client's trades per day.
            TCCashmemo = file("CashMemo", "t.clientcode, t.tradedate, round(sum(t.quantity * t.rate), 2) tradevalue, sum(t.brokerage + t.servicetax + t.trxcharges + t.sebifees + t.stampduty) charges",
                "and c.active group by 1, 2 order by 1, 2");
            TCTransactionnote = file("TransactionNote", trade + "t.quantity, t.rate", "and c.active order by 1");
            TCExceptionnote = file("ExceptionNote", trade + "t.quantity, t.rate", "and c.active is not true order by 1");
        }

        /// <summary>The client's ledger of the dates: one exchange when tnParticularexchange is 1, one product unless tnEntireproduct is 1.</summary>
        public string getFinancialstatement(string tcClientcode, DateTime ldStartdate, DateTime ldEnddate, int tnParticularexchange, string tcExchangecode, int tnEntireproduct, string tcProductcode)
        {
            // The window sum runs after the where filter, so balance starts from zero at the first
            // row shown, with no opening balance. productcode is cast to text so it can be
            // compared with the '' switch.
            return Json(GetDataTable(@"select voucherdate, voucherno, vouchertype, exchangecode, narration, amount, sum(amount) over (order by voucherdate, entryid) balance from ledger
 where firmnumber = :firm and clientcode = :client and voucherdate between :sd and :ed and :ex in ('', exchangecode) and :pr in ('', cast(productcode as varchar)) order by voucherdate, entryid",
                Param(":firm", User.FirmNumber), Param(":client", tcClientcode), Param(":sd", ldStartdate.Date), Param(":ed", ldEnddate.Date),
                Param(":ex", tnParticularexchange == 1 ? tcExchangecode ?? "" : ""), Param(":pr", tnEntireproduct == 1 ? "" : tcProductcode ?? "")));
        }

        /// <summary>Per client ('' all) and scrip, as on the date: the net traded quantity against the net demat in/out; only the differing ones when tnonlyMismatch is 1.</summary>
        public string getUltimateDelivery(string tcAsondate, string tcClientCode, int tnentireScrip, string tcScrip, int tnentireproduct, string tcProduct, int tnonlyMismatch, string p_FirmNumber)
        {
            // The full join keeps pairs found on one side only and counts the missing side as 0.
            // Demat type 'I' adds and any other type subtracts, so 100 traded against 80 in and 10
            // out gives 70 delivered, which is a mismatch. The firm comes from p_FirmNumber, and
            // only trades are filtered by product.
            return Json(GetDataTable(@"select clientcode, scripcode, coalesce(t.qty, 0) tradedqty, coalesce(d.qty, 0) deliveredqty
 from (select clientcode, scripcode, sum(quantity) qty from trades where firmnumber = :firm and tradedate <= :d and :client in ('', clientcode) and :scrip in ('', scripcode)
 and :pr in ('', productcode) group by 1, 2) t
 full join (select clientcode, scripcode, sum(case when trantype = 'I' then quantity else -quantity end) qty from dematinout where firmnumber = :firm and transdate <= :d
 and :client in ('', clientcode) and :scrip in ('', scripcode) group by 1, 2) d using (clientcode, scripcode)
 where :mis = 0 or coalesce(t.qty, 0) <> coalesce(d.qty, 0) order by 1, 2",
                Param(":firm", p_FirmNumber), Param(":d", Day(tcAsondate)), Param(":client", tcClientCode ?? ""), Param(":scrip", tnentireScrip == 1 ? "" : tcScrip ?? ""),
                Param(":pr", tnentireproduct == 1 ? "" : tcProduct ?? ""), Param(":mis", tnonlyMismatch == 1 ? 1 : 0)));
        }
    }
}
