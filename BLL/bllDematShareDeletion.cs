/*
 * Lists, deletes and moves demat and physical in/out rows in dematinout. Kind turns the screen's
 * option into 'P' or 'D', and Joined merges settlement lists. Rows does the filtered listing,
 * including the lock flag of each row's settlement. Delete removes uploaded transids, skipping
 * those whose settlement is locked, and CheckSettlementLockForDelete lets the caller check locks
 * first. SavePooltoPooltransfer writes an out/in pair per uploaded line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Demat (kind 'D') and physical (kind 'P') in/out rows, listed and deleted. Filters are comma-separated codes or
    /// settlement numbers, empty for all; a deletion file has a transid on each line, and rows of locked settlements stay.</summary>
    public class bllDematShareDeletion : bllBase
    {
        /// <summary>
        /// The user supplies the firm number; a null user leaves the firm parameter null.
        /// </summary>
        public bllDematShareDeletion(modUser user) : base(user)
        {
        }

        /// <summary>
        /// "Physical" or "p…" give "P". Anything else, null included, gives "D".
        /// </summary>
        internal static string Kind(string option)
        {
            return (option ?? "").StartsWith("P", StringComparison.OrdinalIgnoreCase) ? "P" : "D";
        }

        /// <summary>
        /// Blank lists are dropped, so ("1,2", "", "5") gives "1,2,5" and all blanks give "".
        /// </summary>
        static string Joined(params string[] lists)
        {
            return string.Join(",", lists.Where(l => !string.IsNullOrWhiteSpace(l)));
        }

        /// <summary>
        /// The lock check hides locked settlements only for '1' or 'Y'. "IS NOT TRUE" keeps rows
        /// not in the excluded list, including an empty list or a null settlement number. Dates are
        /// inclusive, and the transaction type and depository are trimmed before matching.
        /// </summary>
        clsZipFile Rows(string kind, string settlements, DateTime start, DateTime end, string clients, string scrips, string tranType, string depository, string lockCheck, string excluded = "")
        {
            return ToZipFile(GetDataTable(@"select d.transid, d.exchangecode, d.booktypecode, d.settlementno, d.transdate, d.clientcode, d.scripcode, d.trantype, d.quantity,
       d.depository, d.dpid, d.beneficiaryid, coalesce(s.locked, false) as locked
  from dematinout d left join settlementmaster s on s.firmnumber = d.firmnumber and s.exchangecode = d.exchangecode and s.booktypecode = d.booktypecode and s.settlementno = d.settlementno
 where d.firmnumber = :firm and d.kind = :kind and d.transdate between :sd and :ed
   and (:st = '' or d.settlementno::text = any(string_to_array(:st, ','))) and (:cl = '' or d.clientcode = any(string_to_array(:cl, ',')))
   and (:sc = '' or d.scripcode = any(string_to_array(:sc, ','))) and (:tt = '' or d.trantype = :tt) and (:dep = '' or d.depository = :dep)
   and (:lk not in ('1', 'Y') or not coalesce(s.locked, false)) and (d.settlementno::text = any(string_to_array(:ex, ','))) is not true
 order by d.transdate, d.clientcode, d.transid",
                Param(":firm", User?.FirmNumber), Param(":kind", kind), Param(":sd", start.Date), Param(":ed", end.Date), Param(":st", settlements ?? ""),
                Param(":cl", clients ?? ""), Param(":sc", scrips ?? ""), Param(":tt", (tranType ?? "").Trim()), Param(":dep", (depository ?? "").Trim()), Param(":lk", lockCheck ?? ""), Param(":ex", excluded ?? "")));
        }

        /// <summary>
        /// Each line's first field must be an integer, or int.Parse throws before anything is
        /// deleted.
        /// </summary>
        string Delete(string kind, string fileName, string client, string scrip)
        {
            int[] ids = ReadUpload(fileName).Select(line => int.Parse(line[0])).ToArray();
            // Rows of a locked settlement, or of another client or scrip when those are given, are
            // left in place even when their transid is listed.
            int rows = ExecuteNonQuery("delete from dematinout d where firmnumber = :firm and kind = :kind and transid = any(:ids) and (:cl = '' or clientcode = :cl) and (:sc = '' or scripcode = :sc) " +
                "and not exists (select 1 from settlementmaster s where s.firmnumber = d.firmnumber and s.exchangecode = d.exchangecode and s.booktypecode = d.booktypecode and s.settlementno = d.settlementno and s.locked)",
                Param(":firm", User?.FirmNumber), Param(":kind", kind), Param(":ids", ids), Param(":cl", client ?? ""), Param(":sc", scrip ?? ""));
            // The count is of rows actually deleted, e.g. "3 physical row(s) deleted".
            return rows + (kind == "P" ? " physical" : " demat") + " row(s) deleted";
        }

        /// <summary>The locked settlements among those picked, as "Locked: exchange/book type/settlement, ..."; "Unlocked" when none is.</summary>
        public string CheckSettlementLockForDelete(List<getSettlementMaster> tcSettlementfilter)
        {
            // Each pick becomes "exchange/book type/settlement", e.g. "NSE/N/123". A null list
            // gives no keys, so the result is "Unlocked".
            string keys = string.Join(",", (tcSettlementfilter ?? new List<getSettlementMaster>()).Select(s => s.ExchangeCode + "/" + s.BookTypeCode + "/" + s.SettlementNo));
            // The same key is built in SQL, so only exact matches of all three parts count.
            var locked = GetDataTable("select exchangecode || '/' || booktypecode || '/' || settlementno from settlementmaster where firmnumber = :firm and locked " +
                "and exchangecode || '/' || booktypecode || '/' || settlementno = any(string_to_array(:keys, ',')) order by 1", Param(":firm", User?.FirmNumber), Param(":keys", keys))
                .Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()).ToList();
            return locked.Count == 0 ? "Unlocked" : "Locked: " + string.Join(", ", locked);
        }

        /// <summary>Clients with rows of the kind OptionType names in the cash and F&amp;O settlements given, whose code or name holds lcFilter.</summary>
        public clsZipFile getClientlisttable(string tcCashstring, string tcFostring, string CalledFrom, string lcFilter, string OptionType)
        {
            // The filter is trimmed and wrapped in %, so it matches anywhere in the code or name,
            // case-insensitively. An empty filter and an empty settlement list leave only the kind
            // test.
            return ToZipFile(GetDataTable(@"select c.clientcode, c.clientname from clientmaster c
 where c.firmnumber = :firm and (c.clientcode ilike :f or c.clientname ilike :f) and exists (select 1 from dematinout d where d.firmnumber = c.firmnumber
   and d.clientcode = c.clientcode and d.kind = :kind and (:st = '' or d.settlementno::text = any(string_to_array(:st, ','))))
 order by c.clientcode", Param(":firm", User?.FirmNumber), Param(":f", "%" + (lcFilter ?? "").Trim() + "%"), Param(":kind", Kind(OptionType)), Param(":st", Joined(tcCashstring, tcFostring))));
        }

        public clsZipFile getDematTransactionData(string tcDematsettlementfilter, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcScripfilter, string tcMethod, string tcTrantype, string tcDepository, string tcExcashsettlementfilter, string tchecklockstatus, string Option)
        {
            // The ex-cash settlements are passed as the excluded list, so rows of those
            // settlements are left out.
            return Rows(Kind(Option), Joined(tcDematsettlementfilter), tdStartdate, tdEnddate, tcClientfilter, tcScripfilter, tcTrantype, tcDepository, tchecklockstatus, tcExcashsettlementfilter);
        }

        public clsZipFile getPhysicalSharesForDelete(string tcPhysicalsettlementfilter, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcScripfilter)
        {
            // Physical rows are listed with no transaction type, depository or lock filter.
            return Rows("P", tcPhysicalsettlementfilter, tdStartdate, tdEnddate, tcClientfilter, tcScripfilter, "", "", "");
        }

        public string setDelteFileName(string lcFileName, DateTime tdTransactionDate, string tcClientCode, string tcScripCode)
        {
            // Deletes listed demat rows, narrowed by client and scrip when given.
            return Delete("D", lcFileName, tcClientCode, tcScripCode);
        }

        public string setPhysicaltradesfordelete(string tcXmlFilename, DateTime tdTransactionDate, string tcClientCode, string tcScripCode)
        {
            // Same as the demat deletion but for kind 'P'.
            return Delete("P", tcXmlFilename, tcClientCode, tcScripCode);
        }

        /// <summary>Moves the client's scrip between pools, lines from exchange|book type|settlement|to exchange|book type|settlement|quantity: an out row and an in row each.</summary>
        public string SavePooltoPooltransfer(string tcXmlFilename, DateTime tdExecutiondate, DateTime tdTransactionDate, string tcClientCode, string tcScripCode, string tcOptionType)
        {
            // Each line inserts two rows, the out row in the source pool and the in row in the
            // target pool, with the same quantity. Halving the summed row counts gives the number
            // of lines, e.g. 3 lines give 6 rows, so 3 transfers.
            int moved = ReadUpload(tcXmlFilename).Sum(l => ExecuteNonQuery(@"insert into dematinout (firmnumber, kind, exchangecode, booktypecode, settlementno, transdate, clientcode, scripcode, trantype, quantity)
 values (:firm, :kind, :fx, :fb, :fs, :d, :cl, :sc, 'O', :q), (:firm, :kind, :tx, :tb, :ts, :d, :cl, :sc, 'I', :q)", Param(":firm", User?.FirmNumber), Param(":kind", Kind(tcOptionType)),
                Param(":fx", l[0].Trim()), Param(":fb", l[1].Trim()), Param(":fs", int.Parse(l[2])), Param(":tx", l[3].Trim()), Param(":tb", l[4].Trim()), Param(":ts", int.Parse(l[5])),
                Param(":d", tdTransactionDate.Date), Param(":cl", tcClientCode ?? ""), Param(":sc", tcScripCode ?? ""), Param(":q", decimal.Parse(l[6], System.Globalization.CultureInfo.InvariantCulture)))) / 2;
            // The count is of lines, not rows.
            return moved + " pool transfer(s) saved";
        }
    }
}
