/*
 * Reads and writes one table of brokerage rates for the user's firm, split by a kind column: "C"
 * and "I" rows are keyed by own code and slot, and "S" rows by own code and scrip with slot 0.
 * Every screen method funnels into four helpers: Rows builds the filtered query, View pages it,
 * Browse prefix-searches it, and Save applies one add, edit or delete. The twelve-record update
 * methods pair each parameter positionally with a slot number through SaveAll. The single-scrip
 * update calls Save directly.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>Brokerage rates of an own code (client, branch or family): kind I (instrument) and C (consolidated) hold twelve
    /// slots saved at once, 1 to 6 and 11 to 66; kind S one rate a scrip.</summary>
    public class bllConsolidatedScripBrokerage : bllBase
    {
        public bllConsolidatedScripBrokerage(modUser user) : base(user)
        {
        }

        /// <summary>
        /// The caller's where text is appended straight after the firm and kind tests, so it must
        /// start with "and"; an empty string returns every row of that kind. Its binds are
        /// concatenated ahead of :firm and :kind.
        /// </summary>
        DataTable Rows(string kind, string where, params OracleParameter[] binds)
        {
            return GetDataTable("select owncode, slot, scripcode, exchangecode, brokerageperc, minbrokerage from consolidatedbrokerage where firmnumber = :firm and kind = :kind "
                + where + " order by owncode, slot, scripcode", binds.Concat(new[] { Param(":firm", User?.FirmNumber), Param(":kind", kind) }).ToArray());
        }

        /// <summary>
        /// Loads every row of the kind unfiltered and lets ViewLoad do the paging and the search on
        /// code; ViewLoad's last out value is discarded. The maximum brokerage comes from
        /// MaxBrokerage whatever the kind.
        /// </summary>
        clsZipFile View(string kind, int? vRecordnumber, bool AllRecords, bool SearchRecord, string code, string screen, out int vCount, out double vMaxBrok, out string[] RoleButton)
        {
            vMaxBrok = MaxBrokerage();
            RoleButton = RoleButtons(screen);
            return ViewLoad(Rows(kind, ""), vRecordnumber, AllRecords, SearchRecord, code, out vCount, out int _);
        }

        /// <summary>
        /// Both strings are prefixes, and null becomes "" which matches everything. For example,
        /// main "AB" with sub "" lists own codes starting AB on any scrip, including rows stored
        /// with scrip "". p_Error is cleared to "" when rows are found and holds a message
        /// otherwise.
        /// </summary>
        clsZipFile Browse(string kind, string tcMainstring, string tcSubstring, ref string p_Error)
        {
            DataTable rows = Rows(kind, "and owncode ilike :main || '%' and scripcode ilike :sub || '%'", Param(":main", tcMainstring ?? ""), Param(":sub", tcSubstring ?? ""));
            p_Error = rows.Rows.Count == 0 ? "No brokerage matches " + tcMainstring : "";
            return ToZipFile(rows);
        }

        /// <summary>
        /// Action 'A' inserts, 'E' updates, and any other character deletes. The returned count is
        /// what the caller reports, and an insert that hits an existing row counts 0 because of ON
        /// CONFLICT DO NOTHING.
        /// </summary>
        int Save(string kind, int slot, ConsolidatedScripBrkParam r, char action)
        {
            // With a slot above 0 the slot alone picks the row and the scrip test is skipped. With
            // slot 0 (kind S) the scrip must match too, so an edit of an S row cannot move it to
            // another scrip.
            string key = " where firmnumber = :firm and kind = :kind and owncode = :own and slot = :slot and (:slot > 0 or scripcode = :scrip)";
            string sql = action == 'A' ? "insert into consolidatedbrokerage values (:firm, :kind, :own, :slot, :scrip, :exch, :perc, :min) on conflict do nothing"
                : action == 'E' ? "update consolidatedbrokerage set scripcode = :scrip, exchangecode = :exch, brokerageperc = :perc, minbrokerage = :min" + key
                : "delete from consolidatedbrokerage" + key;
            // A null scrip code is bound as "" so slot rows store and compare an empty scrip
            // rather than NULL.
            return ExecuteNonQuery(sql, Param(":firm", User?.FirmNumber), Param(":kind", kind), Param(":own", r.OwnCode), Param(":slot", slot), Param(":scrip", r.ScripCode ?? ""),
                Param(":exch", r.ExchangeCode), Param(":perc", r.BrokeragePerc), Param(":min", r.MinBrokerage));
        }

        /// <summary>
        /// records[i] is saved into slots[i], so records must be at least as long as slots. Null
        /// records are skipped and add 0. An unrecognised action (UserActionOf gives ' ') returns
        /// before any write.
        /// </summary>
        string SaveAll(string kind, string UserAction, int[] slots, params ConsolidatedScripBrkParam[] records)
        {
            char action = UserActionOf(UserAction);
            if (action == ' ')
                return "Brokerage: unknown action " + UserAction;
            int rows = 0;
            for (int i = 0; i < slots.Length; i++)
                rows += records[i] == null ? 0 : Save(kind, slots[i], records[i], action);
            // The message names the own code of the first non-null record; with every record null
            // the ?. yields null and the code part is blank. For example, two edited slots give "2
            // brokerage slot(s) of X".
            return Outcome(rows + " brokerage slot(s) of " + Array.Find(records, r => r != null)?.OwnCode, action, rows);
        }

        public clsZipFile GetConsolidatedBrokAllBrowse(int tnAngelSelection, string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error)
        {
            return Browse("C", tcMainstring, tcSubstring, ref p_Error);
        }

        public string GetConsolidatedBrokAllUpdate(ConsolidatedScripBrkParam vConsScripParam1, ConsolidatedScripBrkParam vConsScripParam11, ConsolidatedScripBrkParam vConsScripParam2, ConsolidatedScripBrkParam vConsScripParam22, ConsolidatedScripBrkParam vConsScripParam3, ConsolidatedScripBrkParam vConsScripParam33, ConsolidatedScripBrkParam vConsScripParam4, ConsolidatedScripBrkParam vConsScripParam44, ConsolidatedScripBrkParam vConsScripParam5, ConsolidatedScripBrkParam vConsScripParam55, ConsolidatedScripBrkParam vConsScripParam6, ConsolidatedScripBrkParam vConsScripParam66, string UserAction, string tcOptionType)
        {
            // The slot array follows this signature's parameter order (1, 11, 2, 22 ...), so each
            // parameter lands in the slot its name carries even though the instrument variant
            // lists them differently.
            return SaveAll("C", UserAction, new[] { 1, 11, 2, 22, 3, 33, 4, 44, 5, 55, 6, 66 }, vConsScripParam1, vConsScripParam11, vConsScripParam2, vConsScripParam22, vConsScripParam3, vConsScripParam33,
                vConsScripParam4, vConsScripParam44, vConsScripParam5, vConsScripParam55, vConsScripParam6, vConsScripParam66);
        }

        /// <summary>RoleButton to RoleButton4 are the rights on the one screen of the four tabs.</summary>
        public clsZipFile GetConsolidatedBrokAllView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out double vMaxBrok, out string[] RoleButton, out string[] RoleButton2, out string[] RoleButton3, out string[] RoleButton4)
        {
            // An empty option type falls back to the fixed screen name used to fetch the rights.
            clsZipFile rows = View("C", vRecordnumber, AllRecords, SearchRecord, lcOownCode, string.IsNullOrEmpty(lcOptionType) ? "Consolidated Brokerage" : lcOptionType, out vCount, out vMaxBrok, out RoleButton);
            // All four outputs refer to the same array instance, so a change through one is seen
            // through all.
            RoleButton2 = RoleButton3 = RoleButton4 = RoleButton;
            return rows;
        }

        public clsZipFile GetConsolidatedScripBrkBrowse(string tcMainstring, string tcSubstring, string tcOptionType, string lcDeviceNM, ref string p_Error)
        {
            return Browse("S", tcMainstring, tcSubstring, ref p_Error);
        }

        public string GetConsolidatedScripBrokerageUpdate(ConsolidatedScripBrkParam vConsolidatedScripBrkParam, string UserAction, string tcOptionType)
        {
            var r = vConsolidatedScripBrkParam;
            char action = UserActionOf(UserAction);
            // Kind S always saves with slot 0, which makes the scrip code part of the row key in
            // Save.
            return action == ' ' ? "Brokerage: unknown action " + UserAction : Outcome("Brokerage of " + r.OwnCode + " on " + r.ScripCode, action, Save("S", 0, r, action));
        }

        public clsZipFile GetConsolidatedScripView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string tcOptionType, string lcDeviceNM, out int vCount, out double vMaxBrok, out string[] RoleButton)
        {
            return View("S", vRecordnumber, AllRecords, SearchRecord, lcOownCode, string.IsNullOrEmpty(tcOptionType) ? "Consolidated Scrip Brokerage" : tcOptionType, out vCount, out vMaxBrok, out RoleButton);
        }

        /// <summary>Print file of the scrip rates of the own codes from tcStartCode to tcEndCode (open where blank) whose scrip starts with tcMainstring;
        /// tnFileType 2 writes XML, else CSV (tncopies times), as p_OutputType says.</summary>
        public clsZipFile GetDosConsolidatedScripBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, string tcOptionType, ref string p_OutputType)
        {
            // A blank start or end code drops that bound, giving an open range; the bounds compare
            // as text, so "A10" sorts before "A2".
            DataTable rows = Rows("S", "and scripcode ilike :main || '%' and (:start = '' or owncode >= :start) and (:end = '' or owncode <= :end)", Param(":main", tcMainstring ?? ""), Param(":start", tcStartCode ?? ""), Param(":end", tcEndCode ?? ""));
            // The header names the six selected columns in query order.
            return PrintFile(rows, tcfilename, tnFileType, "ConsolidatedScripBrokerage", "Code,Slot,Scrip,Exchange,Brokerage %,Min Brokerage", out p_OutputType, null, tncopies);
        }

        public clsZipFile GetInstrumentBrokAllBrowse(int tnAngelSelection, string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error)
        {
            return Browse("I", tcMainstring, tcSubstring, ref p_Error);
        }

        public string GetInstrumentBrokAllUpdate(ConsolidatedScripBrkParam vConsScripParam1, ConsolidatedScripBrkParam vConsScripParam2, ConsolidatedScripBrkParam vConsScripParam3, ConsolidatedScripBrkParam vConsScripParam4, ConsolidatedScripBrkParam vConsScripParam5, ConsolidatedScripBrkParam vConsScripParam6, ConsolidatedScripBrkParam vConsScripParam11, ConsolidatedScripBrkParam vConsScripParam22, ConsolidatedScripBrkParam vConsScripParam33, ConsolidatedScripBrkParam vConsScripParam44, ConsolidatedScripBrkParam vConsScripParam55, ConsolidatedScripBrkParam vConsScripParam66, string UserAction, string tcOptionType)
        {
            // Here the parameters run 1 to 6 then 11 to 66, and the slot array matches that order.
            return SaveAll("I", UserAction, new[] { 1, 2, 3, 4, 5, 6, 11, 22, 33, 44, 55, 66 }, vConsScripParam1, vConsScripParam2, vConsScripParam3, vConsScripParam4, vConsScripParam5, vConsScripParam6,
                vConsScripParam11, vConsScripParam22, vConsScripParam33, vConsScripParam44, vConsScripParam55, vConsScripParam66);
        }

        /// <summary>RoleButton to RoleButton4 are the rights on the one screen of the four tabs.</summary>
        public clsZipFile GetInstrumentBrokAllView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out double vMaxBrok, out string[] RoleButton, out string[] RoleButton2, out string[] RoleButton3, out string[] RoleButton4)
        {
            // An empty option type falls back to "Instrument Brokerage" as the screen whose rights
            // are loaded.
            clsZipFile rows = View("I", vRecordnumber, AllRecords, SearchRecord, lcOownCode, string.IsNullOrEmpty(lcOptionType) ? "Instrument Brokerage" : lcOptionType, out vCount, out vMaxBrok, out RoleButton);
            RoleButton2 = RoleButton3 = RoleButton4 = RoleButton;
            return rows;
        }
    }
}
