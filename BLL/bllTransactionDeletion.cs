/*
 * Lists and deletes the firm's trades. Each filter is passed as one comma-joined string, and each
 * SQL clause treats an empty string as no filter and otherwise matches with
 * ANY(string_to_array(...)). Clients and Trades build the queries. The public methods turn their
 * cash and FO arguments into those strings and zip the rows. bllTransactions reuses SettlementIn
 * and Keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Trade lists and deletion. A settlement filter is a comma-separated list of exchange|booktype|settlement keys (empty for all);
    /// client, scrip, terminal and product filters are comma-separated codes (empty for all).</summary>
    public class bllTransactionDeletion : bllBase
    {
        public bllTransactionDeletion(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Matches a trade's exchange, book type and settlement number joined with '|' against the
        /// :setl list, so "NSE|N|101" selects one settlement; an empty :setl passes every trade.
        /// </summary>
        internal const string SettlementIn = "(:setl = '' OR t.exchangecode || '|' || t.booktypecode || '|' || t.settlementno = ANY(string_to_array(:setl, ',')))";

        /// <summary>
        /// Blank filters are dropped and spaces removed, so Keys("A|B|1", "", " C|D|2") gives
        /// "A|B|1,C|D|2"; with nothing left the result is "", which the SQL reads as all.
        /// </summary>
        internal static string Keys(params string[] filters)
        {
            return string.Join(",", filters.Where(f => !string.IsNullOrWhiteSpace(f)).Select(f => f.Replace(" ", "")));
        }

        /// <summary>
        /// A null list yields "" and so selects every settlement.
        /// </summary>
        internal static string Keys(List<getSettlementMaster> settlements)
        {
            return string.Join(",", (settlements ?? new List<getSettlementMaster>()).Select(s => s.ExchangeCode + "|" + s.BookTypeCode + "|" + s.SettlementNo));
        }

        /// <summary>The first field of each line of an uploaded file, comma-joined (a file of trade ids).</summary>
        internal static string Ids(string fileName)
        {
            // Each record ReadUpload returns contributes its first field, trimmed.
            return string.Join(",", ReadUpload(fileName).Select(f => f[0].Trim()));
        }

        static string In(string column, string bind)
        {
            // For example, In("t.clientcode", ":clients") passes every row when :clients is empty
            // and otherwise needs the code to be one of its comma-separated values.
            return " AND (" + bind + " = '' OR " + column + " = ANY(string_to_array(" + bind + ", ',')))";
        }

        internal DataTable Clients(string settlements, string filter, string branch)
        {
            // DISTINCT lists each client with trades in the settlements once; the filter matches
            // the start of the code or any part of the name, case-insensitively, and null filter
            // or branch become "" and select all.
            return GetDataTable("SELECT DISTINCT c.clientcode, c.clientname, c.active FROM trades t JOIN clientmaster c ON c.firmnumber = t.firmnumber AND c.clientcode = t.clientcode " +
                "WHERE t.firmnumber = :firm AND " + SettlementIn + " AND (c.clientcode ILIKE :f || '%' OR c.clientname ILIKE '%' || :f || '%') AND (:branch = '' OR c.branchcode = :branch) ORDER BY 1",
                Param(":firm", User.FirmNumber), Param(":setl", settlements), Param(":f", filter ?? ""), Param(":branch", branch ?? ""));
        }

        /// <summary>The trades the filters select, less those of the excluded settlements (and of locked ones with lockCheck 1 or Y); type 'B' buys, 'S' sales, else both;
        /// institutional ones only with institutional 1.</summary>
        internal DataTable Trades(string settlements, DateTime from, DateTime to, string clients, string scrips, string type, string terminals = "", string products = "", string tradeIds = "",
            string excluded = "", int institutional = 0, string lockCheck = "")
        {
            // Type is cut to its upper-cased first letter, so "sale" gives 'S'; 'B' keeps positive
            // quantities and 'S' the rest, zero included, as (type = 'B') must equal (quantity >
            // 0). A to date of DateTime.MinValue becomes DateTime.MaxValue.Date, leaving the range
            // open. IS NOT TRUE keeps trades when the excluded list is empty or unmatched; trade
            // ids match as text.
            return GetDataTable("SELECT t.tradeid, t.exchangecode, t.booktypecode, t.settlementno, t.tradedate, t.clientcode, c.clientname, t.scripcode, t.quantity, t.rate, t.brokerage, " +
                "t.productcode, t.terminalcode FROM trades t JOIN clientmaster c ON c.firmnumber = t.firmnumber AND c.clientcode = t.clientcode WHERE t.firmnumber = :firm AND " + SettlementIn +
                " AND t.tradedate BETWEEN :from AND :to AND (:type NOT IN ('B', 'S') OR (:type = 'B') = (t.quantity > 0))" + In("t.clientcode", ":clients") + In("t.scripcode", ":scrips") +
                In("t.terminalcode", ":terminals") + In("t.productcode", ":products") + In("CAST(t.tradeid AS varchar)", ":ids") +
                " AND (t.exchangecode || '|' || t.booktypecode || '|' || t.settlementno = ANY(string_to_array(:excluded, ','))) IS NOT TRUE AND (:inst <> 1 OR t.instmark = 1) AND (:lk NOT IN ('1', 'Y') OR NOT EXISTS (SELECT 1 FROM settlementmaster s WHERE s.firmnumber = t.firmnumber " +
                "AND s.exchangecode = t.exchangecode AND s.booktypecode = t.booktypecode AND s.settlementno = t.settlementno AND s.locked)) ORDER BY t.tradeid",
                Param(":firm", User.FirmNumber), Param(":setl", settlements), Param(":from", from.Date), Param(":to", to == DateTime.MinValue ? DateTime.MaxValue.Date : to.Date),
                Param(":type", string.IsNullOrWhiteSpace(type) ? "" : type.Trim().Substring(0, 1).ToUpper()), Param(":clients", Keys(clients)), Param(":scrips", Keys(scrips)),
                Param(":terminals", Keys(terminals)), Param(":products", Keys(products)), Param(":ids", Keys(tradeIds)), Param(":excluded", excluded), Param(":inst", institutional), Param(":lk", lockCheck ?? ""));
        }

        public clsZipFile getClientlisttable(string tcCashstring, string tcFostring, string CalledFrom, string lcFilter)
        {
            return ToZipFile(Clients(Keys(tcCashstring, tcFostring), lcFilter, ""));
        }

        public clsZipFile getTransactionData(string Cashsettlementfilter, string Fosettlementfilter, DateTime tdStartdate, string Clientfilter, string Scripfilter, int tnInstitutionalmarker, string Transactiontype, string Excashsettlementfilter, string ExFosettlementfilter, string tchecklockstatus, string tcTradesource)
        {
            // Trades from tdStartdate with no end date, less the excluded cash and FO settlements.
            return ToZipFile(Trades(Keys(Cashsettlementfilter, Fosettlementfilter), tdStartdate, DateTime.MinValue, Clientfilter, Scripfilter, Transactiontype, "", "", "",
                Keys(Excashsettlementfilter, ExFosettlementfilter), tnInstitutionalmarker, tchecklockstatus));
        }

        /// <summary>Deletes the trades whose ids the file lists, one a line.</summary>
        public string setDelteFileName(string lcFileName)
        {
            // Only the user's firm is touched; an empty id list deletes nothing and reports 0.
            int rows = ExecuteNonQuery("DELETE FROM trades WHERE firmnumber = :firm AND CAST(tradeid AS varchar) = ANY(string_to_array(:ids, ','))", Param(":firm", User.FirmNumber), Param(":ids", Ids(lcFileName)));
            return rows + " trade(s) deleted";
        }
    }
}
