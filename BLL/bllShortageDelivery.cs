/*
 * Computes delivery shortages: client sales in the chosen settlements that are not covered by
 * holdings or, for actual shortages, by demat receipts. The results come back as grids, CSV or XML
 * files, or SMS lists. Each public shortage method builds an exchange|book|settlement key list,
 * through SettlementKeys and bllTransactionDeletion.Keys, and calls the main Shortages query. In
 * that query the probable flag drops the demat-delivery credit, and the byScrip flag wraps the
 * result into totals per exchange and scrip. getSettlementDetails stands apart and lists
 * settlement master rows for a date or a settlement number.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Model;

namespace BLL
{
    public class bllShortageDelivery : bllBase
    {
        public bllShortageDelivery(modUser user) : base(user)
        {
        }

        /// <summary>Per client and scrip of the settlements, sales less the holding before them and (unless probable) demat deliveries in; byScrip: totals a scrip.
        /// Firms and clients listed (the user's firm, any client when none), codes holding sub.</summary>
        DataTable Shortages(string settlements, string main, string products, DateTime marketDate, bool probable, string scrip = "", bool byScrip = false, string firms = "", string clients = "", string sub = "")
        {
            // soldqty is the negated sum of sale (negative) quantities. holding starts from
            // pos.netqty, adds the settlement's sales back, subtracts CM trades dated after the
            // settlement's last trade date up to :asof, and never falls below 0. delivered sums
            // demat receipts, or is 0 when probable. Only rows with soldqty > holding + delivered
            // are kept: sold 100, holding 30 and delivered 50 give shortqty 20, valued at 20 ×
            // lastrate rounded to 2 places, or 0 without a rate. A minimum market date means
            // today, and a blank firm list means the user's firm.
            return GetDataTable((byScrip ? "SELECT exchangecode, scripcode, SUM(shortqty) AS shortqty FROM (" : "") + HoldingsSql + @", sold AS (SELECT t.firmnumber, t.exchangecode, t.booktypecode, t.settlementno, t.clientcode, t.scripcode, -SUM(t.quantity) AS soldqty FROM trades t
 WHERE t.firmnumber = ANY(string_to_array(:firms, ',')) AND t.quantity < 0 AND " + bllTransactionDeletion.SettlementIn + @" AND (:products = '' OR t.productcode = ANY(string_to_array(:products, ',')))
 AND t.clientcode ILIKE :main || '%' AND t.clientcode ILIKE '%' || :sub || '%' AND (:clients = '' OR t.clientcode = ANY(string_to_array(:clients, ','))) AND (:scrip = '' OR t.scripcode = :scrip) GROUP BY 1, 2, 3, 4, 5, 6),
s AS (SELECT s.*, c.clientname, GREATEST(COALESCE(p.netqty, 0) + soldqty - (SELECT COALESCE(SUM(l.quantity), 0) FROM trades l WHERE (l.firmnumber, l.clientcode, l.scripcode) = (s.firmnumber, s.clientcode, s.scripcode)
 AND l.segment = 'CM' AND l.tradedate <= :asof AND l.tradedate > (SELECT MAX(o.tradedate) FROM trades o WHERE (o.firmnumber, o.exchangecode, o.booktypecode, o.settlementno) = (s.firmnumber, s.exchangecode, s.booktypecode, s.settlementno))), 0) AS holding, CASE WHEN :probable THEN 0 ELSE (SELECT COALESCE(SUM(quantity), 0) FROM dematinout d
 WHERE trantype = 'I' AND (d.firmnumber, d.exchangecode, d.booktypecode, d.settlementno, d.clientcode, d.scripcode) = (s.firmnumber, s.exchangecode, s.booktypecode, s.settlementno, s.clientcode, s.scripcode)) END AS delivered
 FROM sold s JOIN clientmaster c USING (firmnumber, clientcode) LEFT JOIN pos p USING (firmnumber, clientcode, scripcode))
SELECT *, soldqty - holding - delivered AS shortqty, ROUND((soldqty - holding - delivered) * COALESCE(lastrate, 0), 2) AS shortvalue FROM s LEFT JOIN px USING (scripcode)
 WHERE soldqty > holding + delivered" + (byScrip ? ") x GROUP BY 1, 2 ORDER BY 1, 2" : " ORDER BY exchangecode, booktypecode, settlementno, clientcode, scripcode"),
                Param(":asof", marketDate == DateTime.MinValue ? DateTime.Today : marketDate.Date), Param(":firms", string.IsNullOrWhiteSpace(firms) ? User.FirmNumber : bllTransactionDeletion.Keys(firms)), Param(":exchanges", ""), Param(":clients", bllTransactionDeletion.Keys(clients)), Param(":main", main ?? ""),
                Param(":setl", settlements), Param(":products", bllTransactionDeletion.Keys(products)), Param(":probable", probable), Param(":scrip", scrip ?? ""), Param(":sub", sub ?? ""));
        }

        DataTable Shortages(ShortageDeliveryEntity e, bool probable, bool byScrip = false)
        {
            // Settlement 0 adds no key, leaving only the filter's keys; otherwise a key such as
            // "E|B|7" is added.
            string settlements = bllTransactionDeletion.Keys(e.SettlementFilter, e.Settlement == 0 ? "" : e.ExchangeCode + "|" + e.BookType + "|" + e.Settlement);
            // No client prefix, firm list or client list is passed, so the query covers the user's
            // firm and every client.
            return Shortages(settlements, "", e.tcProductfilter, e.tdMarketdate, probable, e.ScripCode, byScrip);
        }

        public clsZipFile getExchProbableBreak(ShortageDeliveryEntity param)
        {
            // Probable shortages totalled per exchange and scrip.
            return ToZipFile(Shortages(param, true, true));
        }

        public clsZipFile getProbableBreak(ShortageDeliveryEntity param)
        {
            // Per-client probable shortages, the same rows getProbableShortage returns.
            return ToZipFile(Shortages(param, true));
        }

        public clsZipFile getProbableShortDosFile(ShortageDeliveryEntity objShortageDeliveryEntity)
        {
            // Probable shortages written as CSV; getShortDeliveryDosFile writes actual ones in the
            // same layout.
            return WriteReportFile(Shortages(objShortageDeliveryEntity, true), objShortageDeliveryEntity.FileName, "ProbableShortage.csv", null);
        }

        public clsZipFile getProbableShortage(ShortageDeliveryEntity param)
        {
            return ToZipFile(Shortages(param, true));
        }

        /// <summary>The exchange's and book type's settlements of the date (or the one asked), with EXCHCODE, GROUPCODE (the book type), VALLAN and TRAN_DATE (the date) as the SMS lists read them.</summary>
        public clsZipFile getSettlementDetails(int tnDatasessionid, int tnAngleselection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string OptionName)
        {
            // A non-zero settlement number must match exactly, while 0 selects every settlement
            // whose start-to-end range contains the date. An empty exchange or book type matches
            // all.
            return ToZipFile(GetList<getSettlementMaster>("select s.*, exchangecode exchcode, booktypecode groupcode, settlementno vallan, :dt tran_date from settlementmaster s where firmnumber = :firm " +
                "and (:ex = '' or exchangecode = :ex) and (:book = '' or booktypecode = :book) and (settlementno = :setl or :setl = 0 and :dt between startdate and enddate) order by 2, 3, 4",
                Param(":firm", User.FirmNumber), Param(":ex", tcExchangecode ?? ""), Param(":book", tcBooktypecode ?? ""), Param(":setl", tnSettlement), Param(":dt", tdTransactiondate.Date)));
        }

        public clsZipFile getShortDeliveryDosFile(ShortageDeliveryEntity objShortageDeliveryEntity)
        {
            // Actual shortages, which subtract demat receipts before a shortage is counted.
            return WriteReportFile(Shortages(objShortageDeliveryEntity, false), objShortageDeliveryEntity.FileName, "ShortageDelivery.csv", null);
        }

        /// <summary>Also written to tcExcelFileName when one is named.</summary>
        public clsZipFile getShortageDelivery(int tnAngleselection, int tnDatasessionid, string tcBackEnd, string tcMainstring, string tcSubstring, int tnOnlymismatch, string tcShortagecriteria, string tcExchangecode, string tcBooktypecode, int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcExcelFileName, string tcFirmFilter, string tcProductfilter, DateTime tdMarketdate, bool tlWebService = false)
        {
            // The settlement and demat filter texts are both parsed by SettlementKeys, and the
            // start settlement's key is added when it is non-zero. Keys then merges all of them.
            string settlements = bllTransactionDeletion.Keys(SettlementKeys(tcSettlementfilter), SettlementKeys(tcDematfilter), tnStartsettlement == 0 ? "" : tcExchangecode + "|" + tcBooktypecode + "|" + tnStartsettlement);
            // Actual, not probable. A blank firm filter means the user's firm, and the substring
            // matches anywhere in the client code.
            DataTable rows = Shortages(settlements, tcMainstring, tcProductfilter, tdMarketdate, false, firms: tcFirmFilter, sub: tcSubstring);
            // A copy is written, so the returned rows stay a separate table.
            if (!string.IsNullOrWhiteSpace(tcExcelFileName))
                WriteReportFile(rows.Copy(), tcExcelFileName, "ShortageDelivery.csv", null);
            // A web service call gets the rows as an SMS list instead of a zipped table.
            return tlWebService ? SmsList(rows) : ToZipFile(rows);
        }

        /// <summary>The shortages (probable with transaction type P) as an XML file; its name, "" when none.</summary>
        public string getShortageDeliveryRpt(int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, int tnEntireexchange, string tcTransactiontype, string tcExchangecode, string tcBooktype, int tnSettlement, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcClientfilter, string tcProductfilter, DateTime tdMarketdate, ShortageDeliveryEntity objShortageDeliveryEntity)
        {
            // "P", "Probable" and the like, in any case, select probable shortages; a null type
            // means actual.
            bool probable = (tcTransactiontype ?? "").StartsWith("P", StringComparison.OrdinalIgnoreCase);
            // Unlike getShortageDelivery, the filter texts go to Keys as they are, without
            // SettlementKeys parsing.
            string settlements = bllTransactionDeletion.Keys(tcSettlementfilter, tcDematfilter, tnSettlement == 0 ? "" : tcExchangecode + "|" + tcBooktype + "|" + tnSettlement);
            // The file name carries the settlement number, so settlement 0 gives
            // "ShortageDelivery0.xml". A null entity leaves the scrip null, which Shortages binds
            // as "", meaning all scrips.
            return WriteReportFile(Shortages(settlements, tcMainstring, tcProductfilter, tdMarketdate, probable, objShortageDeliveryEntity?.ScripCode, clients: tcClientfilter), "ShortageDelivery" + tnSettlement + ".xml", "", null)?.ZipName ?? "";
        }

        /// <summary>The exchange|book|settlement keys of a selection text the SMS lists build, of ('E','G',N) items or of Exchcode ='E' And Groupcode ='G' And wsmargin = N; keys as they are.</summary>
        internal static string SettlementKeys(string text)
        {
            // "('E','G',12)" and "Exchcode ='E' And Groupcode ='G' And wsmargin = 12" both give
            // "E|G|12", and several matches are joined with commas. Text containing a quote that
            // matches nothing gives "". Text without quotes is taken as keys already.
            return (text ?? "").Contains("'") ? string.Join(",", Regex.Matches(text, @"'([^']*)'\s*(?:,|And Groupcode\s*=)\s*'([^']*)'\s*(?:,|And wsmargin\s*=)\s*(\d+)", RegexOptions.IgnoreCase)
                .Cast<Match>().Select(m => m.Groups[1].Value + "|" + m.Groups[2].Value + "|" + m.Groups[3].Value)) : bllTransactionDeletion.Keys(text);
        }
    }
}
