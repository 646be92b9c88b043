/*
 * Reads pipe-separated uploaded files and upserts their rows into firm-scoped tables: client
 * margins, position limits, derivative contracts, debarred entities and pin codes. Each import
 * also returns a result: a count message, or a table of the stored rows, often joined to related
 * data. Number and Date turn the text fields into values, and any field that does not parse
 * becomes null and then zero, NULL or a skipped line. LoadMargins is shared by two entry points.
 * The printing-charge methods read and record per-client charges for the same firm.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Imports of uploaded files (ReadUpload: lines split at '|') into their tables, and the printing charges recorded per client.</summary>
    public class bllImportMarginStatement : bllBase
    {
        public bllImportMarginStatement(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Parses with the invariant culture and NumberStyles.Number, so a leading sign and
        /// thousands separators are allowed and '.' is the decimal point: "1,234.50" gives 1234.50.
        /// Null, blank or unparseable text gives null.
        /// </summary>
        internal static decimal? Number(string text)
        {
            decimal value;
            return decimal.TryParse((text ?? "").Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : (decimal?)null;
        }

        /// <summary>
        /// Accepts only the four exact formats listed, so day-first slashed dates parse but
        /// month-first ones do not. MMM means invariant (English) abbreviated month names. Anything
        /// else gives null.
        /// </summary>
        internal static DateTime? Date(string text)
        {
            DateTime value;
            return DateTime.TryParseExact((text ?? "").Trim(), new[] { "dd/MM/yyyy", "yyyy-MM-dd", "dd-MMM-yyyy", "yyyy-MM-ddTHH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out value) ? value : (DateTime?)null;
        }

        /// <summary>The lines not imported, with why, as a file; null when there are none.</summary>
        internal static clsZipFile BadLines(List<string[]> lines, string name)
        {
            // Two text columns: the rebuilt line and the reason for rejecting it.
            var table = new DataTable();
            table.Columns.Add("line");
            table.Columns.Add("reason");
            foreach (string[] line in lines)
                table.Rows.Add(string.Join("|", line.Take(line.Length - 1)), line.Last());
            return WriteReportFile(table, name, name, "");
        }

        /// <summary>Lines "client|margin|margin...": the sum of the selected margin columns (all without options) becomes the client's
        /// clientmargin on the date; only clients of the firm that trade on the exchange (segments), when one is given. The rows stored.</summary>
        DataTable LoadMargins(string fileName, DateTime date, List<GetMarRiskMonitor> options, string exchange)
        {
            // Accumulates the rows returned by each insert, so it ends up holding only the lines
            // that were stored.
            var loaded = new DataTable();
            foreach (string[] f in ReadUpload(fileName))
            {
                // Index i counts from the first margin column, so column i+1 is governed by
                // options[i]. Columns past the end of the options, unselected columns and
                // unparseable values add 0. Example: "C1|100|abc|50" with options [selected,
                // unselected] sums 100 + 0 + 0 = 100.
                decimal amount = f.Skip(1).Select((v, i) => options == null || options.Count == 0 || i < options.Count && options[i].Selected ? Number(v) ?? 0 : 0).Sum();
                // The insert selects from clientmaster, so a client outside the firm gives no row.
                // With an exchange given, a client whose comma-separated segments lack that exact
                // code also gives no row, and nothing is returned. A repeated client and date
                // replaces the earlier amount.
                loaded.Merge(GetDataTable("insert into clientmargin select firmnumber, clientcode, :dt, :amt from clientmaster where firmnumber = :firm and clientcode = :c " +
                    "and (:ex = '' or :ex = any(string_to_array(coalesce(segments, ''), ','))) on conflict (firmnumber, clientcode, margindate) do update set marginamount = excluded.marginamount " +
                    "returning clientcode, margindate, marginamount", Param(":firm", User.FirmNumber), Param(":c", f[0].Trim()), Param(":dt", date.Date), Param(":amt", amount), Param(":ex", exchange ?? "")));
            }
            return loaded;
        }

        public string GetImportMarginStatement(string tcFilename, string tcOptionName, DateTime tdTransactionDate, List<GetMarRiskMonitor> lstMarginOption, string tdBenDPID, string strSegment, string strExchange, int iIsMutual, string lcmainfilename)
        {
            // The file is read twice, once for the line count and once inside LoadMargins. Skipped
            // is the difference, so lines for unknown or filtered clients count as skipped.
            int lines = ReadUpload(tcFilename).Count, loaded = LoadMargins(tcFilename, tdTransactionDate, lstMarginOption, strExchange).Rows.Count;
            return loaded + " margin row(s) imported, " + (lines - loaded) + " skipped";
        }

        public clsZipFile ImportPTSTInfo(string tcFilename, DateTime tdTransactionDate, List<GetMarRiskMonitor> lstMarginOption)
        {
            // An empty exchange turns off the segment filter, so every firm client in the file is
            // loaded.
            return ToZipFile(LoadMargins(tcFilename, tdTransactionDate, lstMarginOption, ""));
        }

        /// <summary>Writes the Bloomberg codes of the contracts not yet expired to a file; its name, "" when none has one.</summary>
        public string Bloombergcode()
        {
            // Only rows with a non-blank Bloomberg code are kept, plus either no expiry or an
            // expiry of today or later. In PostgreSQL's ascending order the rows without expiry
            // come last.
            clsZipFile file = WriteReportFile(GetDataTable("select internalcode, scripcode, scripname, expirydate, bloombergcode from derivativemaster " +
                "where coalesce(bloombergcode, '') <> '' and (expirydate is null or expirydate >= current_date) order by expirydate, internalcode"), "BloombergCode.csv", "BloombergCode.csv", "");
            return file == null ? "" : file.ZipName;
        }

        /// <summary>Files of lines "exchange|scrip|expiry|limit" (any of the three names may be blank); only the exchange's lines when one is given.</summary>
        public string GetOpenPositionLimit(string tcOptionName, string tcTransDate, string tcExchange, string tcFilename, string tcFileName1, string tcFileName2)
        {
            // Falls back to DateTime.Parse when none of Date's formats match, which throws if that
            // fails too.
            DateTime date = Date(tcTransDate) ?? DateTime.Parse(tcTransDate, CultureInfo.InvariantCulture);
            int loaded = 0;
            // Lines with fewer than four fields or an unparseable expiry are dropped silently. The
            // exchange comparison trims both sides.
            foreach (string file in new[] { tcFilename, tcFileName1, tcFileName2 }.Where(n => !string.IsNullOrWhiteSpace(n)))
                foreach (string[] f in ReadUpload(file).Where(f => f.Length > 3 && Date(f[2]) != null && (string.IsNullOrWhiteSpace(tcExchange) || f[0].Trim() == tcExchange.Trim())))
                    loaded += ExecuteNonQuery("insert into positionlimit values (:firm, :dt, :exch, :expiry, :scrip, :qty) on conflict (firmnumber, trandate, exchangecode, expirydate, scripcode) do update set limitqty = :qty",
                        Param(":firm", User.FirmNumber), Param(":dt", date.Date), Param(":exch", f[0].Trim()), Param(":scrip", f[1].Trim()), Param(":expiry", Date(f[2])), Param(":qty", Number(f[3]) ?? 0));
            return loaded + " position limit(s) loaded";
        }

        /// <summary>The exchanges of the segment Option names (blank: all).</summary>
        public clsZipFile getExchangeDetails(string Option)
        {
            // Option is trimmed, and blank matches every segment.
            return ToZipFile(GetDataTable("select exchangecode, exchangename, segment from exchangemaster where :opt = '' or segment = :opt order by 1", Param(":opt", (Option ?? "").Trim())));
        }

        /// <summary>Loads the contract file's "internal code|scrip|name|expiry|lot" into derivativemaster; the contracts with the net quantity traded in the settlement.</summary>
        public clsZipFile GetMCXContract(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcScripmasterfile)
        {
            var codes = new List<string>();
            // Lines with fewer than five fields are ignored.
            foreach (string[] f in ReadUpload(tcScripmasterfile).Where(f => f.Length > 4))
            {
                // An unparseable expiry is stored as NULL. The lot is cast from decimal to long,
                // which truncates any fraction and throws on overflow.
                ExecuteNonQuery("insert into derivativemaster (internalcode, scripcode, scripname, expirydate, tradeablelot) values (:ic, :sc, :nm, :exp, :lot) " +
                    "on conflict (internalcode) do update set scripcode = :sc, scripname = :nm, expirydate = :exp, tradeablelot = :lot",
                    Param(":ic", f[0].Trim()), Param(":sc", f[1].Trim()), Param(":nm", f[2].Trim()), Param(":exp", (object)Date(f[3]) ?? DBNull.Value), Param(":lot", (long)(Number(f[4]) ?? 0)));
                // Collects this file's codes so the result lists only these contracts.
                codes.Add(f[0].Trim());
            }
            // The codes travel as one '|'-joined string and are split back in SQL; they came from
            // '|'-split lines, so none contains '|'. The left join keeps contracts with no trades
            // at netqty 0. Trades match on scripcode, so contracts that share a scripcode report
            // the same total.
            return ToZipFile(GetDataTable("select d.internalcode, d.scripcode, d.scripname, d.expirydate, d.tradeablelot, coalesce(sum(t.quantity), 0) netqty from derivativemaster d " +
                "left join trades t on t.firmnumber = :firm and t.exchangecode = :exch and t.booktypecode = :book and t.settlementno = :sett and t.scripcode = d.scripcode " +
                "where d.internalcode = any(string_to_array(:codes, '|')) group by 1, 2, 3, 4, 5 order by 1", Param(":firm", User.FirmNumber), Param(":exch", tcExchangecode ?? ""),
                Param(":book", tcBooktypecode ?? ""), Param(":sett", tnSettlement), Param(":codes", string.Join("|", codes))));
        }

        /// <summary>Saves the file's "PAN|name|order no|order date|debarred until"; the entities saved, with the firm's clients of that PAN.</summary>
        public clsZipFile InsertDebarredEntiry(string tcFilename, string tcOptionName)
        {
            var pans = new List<string>();
            foreach (string[] f in ReadUpload(tcFilename).Where(f => f.Length > 1))
            {
                // Field i as a date, or DBNull when it is missing or does not parse.
                Func<int, object> at = i => f.Length > i && Date(f[i]).HasValue ? (object)Date(f[i]).Value : DBNull.Value;
                // The PAN is trimmed and upper-cased, so the same PAN in another case updates the
                // existing row instead of adding one.
                ExecuteNonQuery("insert into debarredentity (firmnumber, pan, entityname, orderno, orderdate, debarreduntil) values (:firm, :pan, :name, :ord, :odate, :until) on conflict (firmnumber, pan) do update set entityname = :name, orderno = :ord, orderdate = :odate, debarreduntil = :until",
                    Param(":firm", User.FirmNumber), Param(":pan", f[0].Trim().ToUpper()), Param(":name", f[1].Trim()), Param(":ord", f.Length > 2 ? f[2].Trim() : ""), Param(":odate", at(3)), Param(":until", at(4)));
                pans.Add(f[0].Trim().ToUpper());
            }
            // The left join gives one row per matching client. A PAN with no client gives a single
            // row with a null clientcode.
            return ToZipFile(GetDataTable("select d.pan, d.entityname, d.orderno, d.orderdate, d.debarreduntil, c.clientcode from debarredentity d left join clientmaster c on c.firmnumber = d.firmnumber and c.pan = d.pan " +
                "where d.firmnumber = :firm and d.pan = any(string_to_array(:pans, ',')) order by 1", Param(":firm", User.FirmNumber), Param(":pans", string.Join(",", pans))));
        }

        /// <summary>Saves the file's "pin code|city|state"; lines without a six-digit pin code go to loClsZip.</summary>
        public string getImportPinDtls(string tcFilename, string tcOptionName, string lcmainfilename, out clsZipFile loClsZip)
        {
            var bad = new List<string[]>();
            int loaded = 0, pin;
            // The first field must be six characters that int.TryParse accepts: "400001" loads,
            // "40001" goes to the rejected list.
            foreach (string[] f in ReadUpload(tcFilename))
                if (f[0].Trim().Length == 6 && int.TryParse(f[0].Trim(), out pin))
                    loaded += ExecuteNonQuery("insert into pincodemaster values (:pin, :city, :state) on conflict (pincode) do update set city = :city, state = :state",
                        Param(":pin", pin), Param(":city", f.Length > 1 ? f[1].Trim() : ""), Param(":state", f.Length > 2 ? f[2].Trim() : ""));
                else
                    bad.Add(f.Concat(new[] { "invalid pin code" }).ToArray());
            loClsZip = BadLines(bad, "PinCodeBad.csv");
            return loaded + " pin code(s) imported";
        }

        /// <summary>The report charges (Option: one report code, blank: all); LastChqNo the last printing entry recorded.</summary>
        public clsZipFile getPrintingChargesMaster(string Option, out int LastChqNo)
        {
            // The firm's highest entryid, or 0 when the firm has no printing entries yet.
            LastChqNo = Convert.ToInt32(ExecuteScalar("select coalesce(max(entryid), 0) from printingcharge where firmnumber = :firm", Param(":firm", User.FirmNumber)));
            // The condition matches every report when Option is blank and only that code
            // otherwise.
            return ToZipFile(GetDataTable("select reportcode, reportname, chargepercopy from printingchargemaster where firmnumber = :firm and :opt in ('', reportcode) order by 1",
                Param(":firm", User.FirmNumber), Param(":opt", (Option ?? "").Trim())));
        }

        /// <summary>Records the copies printed for the client, charged at the report's charge a copy.</summary>
        public string InsertPrintingCharges(string tcClientCode, string tcReportCode, DateTime tdDateofPrint, int tnNoofCopies)
        {
            // Any message from MissingClient is returned as it is, and nothing is recorded.
            string missing = MissingClient(tcClientCode);
            if (missing != null)
                return missing;
            // The charge is copies times the report's chargepercopy, computed in the insert
            // itself: 3 copies at 2.50 give 7.50. A report with no master row is charged 0.
            object charge = ExecuteScalar("insert into printingcharge (firmnumber, clientcode, reportcode, printdate, copies, charge) select :firm, :c, :r, :dt, :n, :n * coalesce((select chargepercopy " +
                "from printingchargemaster where firmnumber = :firm and reportcode = :r), 0) returning charge", Param(":firm", User.FirmNumber), Param(":c", tcClientCode), Param(":r", tcReportCode ?? ""),
                Param(":dt", tdDateofPrint.Date), Param(":n", tnNoofCopies));
            // The charge is formatted with two decimals and the invariant culture, so the decimal
            // point is always '.'.
            return tnNoofCopies + " copies of " + tcReportCode + " recorded for " + tcClientCode + ", charge " + Convert.ToDecimal(charge).ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
