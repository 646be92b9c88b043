/*
 * Maintains the firm's brokerage rates and its client-specific brokerage templates. All rates sit
 * in one table, brokeragerate, told apart by a kind code ("N", "D", "SN", "SD", "Q") and a slot
 * number. Each public screen method fixes the kind list and passes its arguments to shared
 * helpers: Rates builds the query, View, Browse and Print read it, and SaveRate writes one rate.
 * The combined normal-and-delivery screens save up to nine rates in one call and join the
 * messages. Role buttons come from RoleButtons, keyed by the option type and the Screen name.
 */
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllNormalBrokerage : bllBase
    {
        /// <summary>
        /// Screen name that Buttons passes to RoleButtons together with the option type.
        /// </summary>
        const string Screen = "Normal Brokerage";

        public bllNormalBrokerage(modUser user) : base(user)
        {
        }

        /// <summary>Adds, changes or deletes the firm's client-specific brokerage template by UserAction; any other action prints the templates to lcFile and names it.</summary>
        public string GetClientSpecTempMast(ClientSpecificTemplateMasterSC lstClientSpecTempMastFinal, string UserAction, string tcOptionType, string lcFile)
        {
            // A null template is replaced by a new one, so the binds below still build from its
            // default property values.
            var t = lstClientSpecTempMastFinal ?? new ClientSpecificTemplateMasterSC();
            // The order matters: binds[0] is the firm and binds[1] the code, and both the print
            // and delete paths pick them by index.
            var binds = new[] { Param(":firm", User?.FirmNumber), Param(":code", t.TemplateCode), Param(":name", t.TemplateName), Param(":exch", t.ExchangeCode),
                Param(":perc", t.BrokeragePerc), Param(":min", t.MinBrokerage) };
            char action = UserActionOf(UserAction);
            // A blank action code prints instead of saving, binding only the firm. It returns the
            // report's zip name, or "" when WriteReportFile gives null.
            if (action == ' ')
                return WriteReportFile(GetDataTable("select * from clientspectemplate where firmnumber = :firm order by templatecode", binds[0]), lcFile, "ClientSpecTemplate.csv", null)?.ZipName ?? "";
            // Only 'A' inserts and 'E' updates; any other non-blank action code falls to the
            // delete statement.
            string sql = action == 'A' ? "insert into clientspectemplate values (:firm, :code, :name, :exch, :perc, :min) on conflict do nothing"
                : action == 'E' ? "update clientspectemplate set templatename = :name, exchangecode = :exch, brokerageperc = :perc, minbrokerage = :min where firmnumber = :firm and templatecode = :code"
                : "delete from clientspectemplate where firmnumber = :firm and templatecode = :code";
            // Delete passes just the firm and code binds, the only two placeholders its statement
            // names.
            int rows = ExecuteNonQuery(sql, action == 'D' ? new[] { binds[0], binds[1] } : binds);
            // Zero rows on add means the code already existed and on conflict skipped it; on edit
            // or delete it means no row had that code. Example: adding T1 twice gives "Template T1
            // added", then "Template T1 already exists".
            return rows == 0 ? (action == 'A' ? "Template " + t.TemplateCode + " already exists" : "No template " + t.TemplateCode) : "Template " + t.TemplateCode + (action == 'A' ? " added" : action == 'E' ? " changed" : " deleted");
        }

        /// <summary>The firm's brokerage rates (brokeragerate) of the comma-separated kinds: the one code (empty: all), codes holding match,
        /// exchanges holding sub, codes from..to (empty: open).</summary>
        internal DataTable Rates(string kinds, string code = "", string match = "", string sub = "", string from = "", string to = "")
        {
            // Each filter passes when empty. An empty code skips the equality test, empty match or
            // sub turn ilike into '%%', and empty from or to leave that end open. Nulls become ""
            // so these tests hold. kinds is split on commas, so "N,D" matches both kinds. Example:
            // kinds "N", match "AB", from "A", to "C" returns normal rates for codes from A to C
            // holding "ab" in any case. A row whose exchangecode is null fails the ilike test even
            // with sub empty.
            return GetDataTable(@"select code, exchangecode, kind, slot, brokerage, minbrokerage from brokeragerate
 where firmnumber = :firm and kind = any(string_to_array(:kinds, ',')) and (:code = '' or code = :code) and code ilike '%' || :match || '%'
   and exchangecode ilike '%' || :sub || '%' and (:from = '' or code >= :from) and (:to = '' or code <= :to)
 order by code, kind, exchangecode, slot", Param(":firm", User?.FirmNumber), Param(":kinds", kinds), Param(":code", code ?? ""), Param(":match", match ?? ""),
                Param(":sub", sub ?? ""), Param(":from", from ?? ""), Param(":to", to ?? ""));
        }

        internal clsZipFile View(string kinds, int? recordNumber, bool allRecords, bool searchRecord, string code, out int count, out double maxBrok)
        {
            // The maximum brokerage is read before the load, and ViewLoad's second count output is
            // discarded.
            maxBrok = MaxBrokerage();
            return ViewLoad(Rates(kinds), recordNumber, allRecords, searchRecord, code, out count, out int _);
        }

        /// <summary>The rates whose code holds main and exchange sub; error says when none does.</summary>
        internal clsZipFile Browse(string kinds, string main, string sub, ref string error)
        {
            // Only the main and sub substrings narrow the list here; code, from and to stay open.
            // error is cleared to "" on success, so callers can test it for emptiness.
            clsZipFile rows = ToZipFile(Rates(kinds, "", main, sub));
            error = rows == null ? "No brokerage matches " + main : "";
            return rows;
        }

        /// <summary>Prints the rates of codes start..end holding main to fileName, copies times, as PrintFile does.</summary>
        internal clsZipFile Print(string kinds, string main, string fileName, int fileType, string defaultName, string start, string end, ref string outputType, int copies = 1)
        {
            // Both range ends and the main substring reach Rates; the exchange substring stays
            // open.
            return PrintFile(Rates(kinds, "", main, "", start, end), fileName, fileType, defaultName, null, out outputType, null, copies);
        }

        /// <summary>Adds, changes or deletes by UserAction the rate of the kind for the code and exchange in the slot.</summary>
        internal string SaveRate(string kind, int slot, string code, string exchange, decimal? brokerage, decimal? minimum, string userAction)
        {
            // Five columns identify a rate, so one code can hold a separate rate per kind,
            // exchange and slot. Update and delete share this clause.
            const string key = " where firmnumber = :firm and kind = :kind and code = :code and exchangecode = :exch and slot = :slot";
            // The label shows the slot only above 1. Example: kind D, code C001, exchange NSE,
            // slot 3 gives "Brokerage D C001 NSE 3"; slot 1 gives "Brokerage D C001 NSE". A null
            // exchange binds as "", as it does in the key.
            return SaveByAction("Brokerage " + kind + " " + code + " " + exchange + (slot > 1 ? " " + slot : ""), userAction,
                "insert into brokeragerate values (:firm, :kind, :code, :exch, :slot, :brok, :min) on conflict do nothing",
                "update brokeragerate set brokerage = :brok, minbrokerage = :min" + key, "delete from brokeragerate" + key,
                Param(":firm", User?.FirmNumber), Param(":kind", kind), Param(":code", code), Param(":exch", exchange ?? ""), Param(":slot", slot),
                Param(":brok", brokerage), Param(":min", minimum));
        }

        string[] Buttons(string optionType)
        {
            return RoleButtons(optionType, Screen);
        }

        public clsZipFile GetDosNormalBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, string tcOptionType, ref string p_OutputType)
        {
            // Prints normal ("N") rates only, with NormalBrokerage as the default file name.
            return Print("N", tcMainstring, tcfilename, tnFileType, "NormalBrokerage", tcStartCode, tcEndCode, ref p_OutputType, tncopies);
        }

        public clsZipFile GetNormalBrokerageBrowse(int tnAngelSelection, string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error)
        {
            return Browse("N", tcMainstring, tcSubstring, ref p_Error);
        }

        public string GetNormalBrokerageUpdate(NormalBrokerageParam vNormalBrokerageParam, string UserAction, string tcOptionType)
        {
            var o = vNormalBrokerageParam ?? new NormalBrokerageParam();
            // A null parameter becomes an empty one. The single normal rate always goes to slot 1.
            return SaveRate("N", 1, o.ClientCode, o.ExchangeCode, o.Brokerage, o.MinBrokerage, UserAction);
        }

        public clsZipFile GetNormalBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out double vMaxBrok, out string[] RoleButton)
        {
            RoleButton = Buttons(lcOptionType);
            // Normal kind only, with the buttons of the option type on this screen.
            return View("N", vRecordnumber, AllRecords, SearchRecord, lcOownCode, out vCount, out vMaxBrok);
        }

        /// <summary>A normal-with-delivery view: the rights on the option (else the normal brokerage screen), then on the delivery,
        /// square-off and carry-forward brokerage screens.</summary>
        clsZipFile SlotsView(string kinds, int? recordNumber, bool allRecords, bool searchRecord, string code, string optionType, out int count, out double maxBrok,
            out string[] roleButton, out string[] roleButton2, out string[] roleButton3, out string[] roleButton4)
        {
            // The four button sets are filled before the view loads; their order matches the
            // roleButton outputs the callers expect.
            roleButton = Buttons(optionType);
            roleButton2 = RoleButtons("Delivery Brokerage");
            roleButton3 = RoleButtons("Square Off Additional Brokerage");
            roleButton4 = RoleButtons("Carry Forward Brokerage");
            return View(kinds, recordNumber, allRecords, searchRecord, code, out count, out maxBrok);
        }

        public clsZipFile GetNormalDeliveryBrokerageBrowse(int tnAngelSelection, string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error)
        {
            // Lists normal and delivery rates together.
            return Browse("N,D", tcMainstring, tcSubstring, ref p_Error);
        }

        /// <summary>Saves the six normal rates in slots 1 to 6 and the three delivery rates in slots 1 to 3; each one's message.</summary>
        public string GetNormalDeliveryBrokerageUpdate(NormalBrokerageParam vNormalBrokerageParam1, DeliveryBrokerageParam vDeliveryBrokerageParam1, NormalBrokerageParam vNormalBrokerageParam2, DeliveryBrokerageParam vDeliveryBrokerageParam2, NormalBrokerageParam vNormalBrokerageParam3, DeliveryBrokerageParam vDeliveryBrokerageParam3, NormalBrokerageParam vNormalBrokerageParam4, NormalBrokerageParam vNormalBrokerageParam5, NormalBrokerageParam vNormalBrokerageParam6, string UserAction, string tcOptionType)
        {
            var normal = new[] { vNormalBrokerageParam1, vNormalBrokerageParam2, vNormalBrokerageParam3, vNormalBrokerageParam4, vNormalBrokerageParam5, vNormalBrokerageParam6 };
            var delivery = new[] { vDeliveryBrokerageParam1, vDeliveryBrokerageParam2, vDeliveryBrokerageParam3 };
            // Slot numbers come from array position, so parameter 4 saves normal slot 4. A null
            // parameter yields a null message that Where drops, so a missing slot is skipped
            // rather than deleted. If all nine are null, the result is "". Example: only normal 1
            // and delivery 2 given produces two messages joined by "; ".
            return string.Join("; ", normal.Select((n, i) => n == null ? null : SaveRate("N", i + 1, n.ClientCode, n.ExchangeCode, n.Brokerage, n.MinBrokerage, UserAction))
                .Concat(delivery.Select((d, i) => d == null ? null : SaveRate("D", i + 1, d.ClientCode, d.ExchangeCode, d.Brokerage, d.MinBrokerage, UserAction))).Where(m => m != null));
        }

        public clsZipFile GetNormalDeliveryBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out double vMaxBrok, out string[] RoleButton, out string[] RoleButton2, out string[] RoleButton3, out string[] RoleButton4)
        {
            // Same as the normal view with kinds N and D.
            return SlotsView("N,D", vRecordnumber, AllRecords, SearchRecord, lcOownCode, lcOptionType, out vCount, out vMaxBrok, out RoleButton, out RoleButton2, out RoleButton3, out RoleButton4);
        }

        public clsZipFile GetSourceNormalDeliveryBrokerageBrowse(int tnAngelSelection, string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error)
        {
            // Source rates use their own kinds, SN and SD, in the same table.
            return Browse("SN,SD", tcMainstring, tcSubstring, ref p_Error);
        }

        /// <summary>As GetNormalDeliveryBrokerageUpdate, for a source's rates.</summary>
        public string GetSourceNormalDeliveryBrokerageUpdate(SourceNormalBrokerageParam vSourceNormalBrokerageParam1, SourceDeliveryBrokerageParam vSourceDeliveryBrokerageParam1, SourceNormalBrokerageParam vSourceNormalBrokerageParam2, SourceDeliveryBrokerageParam vSourceDeliveryBrokerageParam2, SourceNormalBrokerageParam vSourceNormalBrokerageParam3, SourceDeliveryBrokerageParam vSourceDeliveryBrokerageParam3, SourceNormalBrokerageParam vSourceNormalBrokerageParam4, SourceNormalBrokerageParam vSourceNormalBrokerageParam5, SourceNormalBrokerageParam vSourceNormalBrokerageParam6, string UserAction, string tcOptionType)
        {
            var normal = new[] { vSourceNormalBrokerageParam1, vSourceNormalBrokerageParam2, vSourceNormalBrokerageParam3, vSourceNormalBrokerageParam4, vSourceNormalBrokerageParam5, vSourceNormalBrokerageParam6 };
            var delivery = new[] { vSourceDeliveryBrokerageParam1, vSourceDeliveryBrokerageParam2, vSourceDeliveryBrokerageParam3 };
            // Stores SourceCode as the rate's code in place of ClientCode; otherwise the slot
            // handling is the same as the client version.
            return string.Join("; ", normal.Select((n, i) => n == null ? null : SaveRate("SN", i + 1, n.SourceCode, n.ExchangeCode, n.Brokerage, n.MinBrokerage, UserAction))
                .Concat(delivery.Select((d, i) => d == null ? null : SaveRate("SD", i + 1, d.SourceCode, d.ExchangeCode, d.Brokerage, d.MinBrokerage, UserAction))).Where(m => m != null));
        }

        public clsZipFile GetSourceNormalDeliveryBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out double vMaxBrok, out string[] RoleButton, out string[] RoleButton2, out string[] RoleButton3, out string[] RoleButton4)
        {
            // Source counterpart of the normal-and-delivery view, reading kinds SN and SD.
            return SlotsView("SN,SD", vRecordnumber, AllRecords, SearchRecord, lcOownCode, lcOptionType, out vCount, out vMaxBrok, out RoleButton, out RoleButton2, out RoleButton3, out RoleButton4);
        }

        public string GetSqOffAddBrokerageUpdate(SqOffAddBrokerageParam vNormalBrokerageParam, string UserAction, string tcOptionType)
        {
            var o = vNormalBrokerageParam ?? new SqOffAddBrokerageParam();
            // Square-off additional brokerage is stored as kind "Q" in slot 1.
            return SaveRate("Q", 1, o.ClientCode, o.ExchangeCode, o.Brokerage, o.MinBrokerage, UserAction);
        }
    }
}
