/*
 * Maintains two masters kept in one table, dpmaster, told apart by kind: 'D' for depository
 * participants and 'B' for brokers. Each public broker/DP pair calls one private helper with the
 * kind fixed: Rows to search, Load for the paged screen, Save for add, change or delete, and Print
 * for the print file. Both masters therefore share one set of statements, each limited to the
 * user's firm and the kind.
 */
using System;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    /// <summary>Depository participants (kind 'D') and brokers (kind 'B'), kept in one table, dpmaster.</summary>
    public class bllDpMaster : bllBase
    {
        /// <summary>
        /// Ends with the firm and kind condition, so Rows can append further conditions with "and".
        /// </summary>
        const string Columns = "select dpcode, dpname, depository, dpid, sebiregno from dpmaster where firmnumber = :firm and kind = :kind";

        public bllDpMaster(modUser user) : base(user)
        {
        }

        DataTable Rows(string kind, string search)
        {
            // The search text is trimmed, wrapped in % and matched with ilike, ignoring case,
            // against code, name or DP id. A row shows if any of the three matches. A blank or
            // null search becomes "%%", which matches any row with at least one of these three not
            // null.
            return GetDataTable(Columns + " and (dpcode ilike :s or dpname ilike :s or dpid ilike :s) order by dpcode",
                Param(":firm", User?.FirmNumber), Param(":kind", kind), Param(":s", "%" + (search ?? "").Trim() + "%"));
        }

        clsZipFile Load(string kind, int? recordNumber, bool allRecords, string screen, out int count, out string[] roleButton)
        {
            // The role buttons follow the screen name the public caller chose, or its default.
            roleButton = RoleButtons(screen);
            // The paged screen always loads with a blank search, so it shows all rows of the kind.
            return PagedLoad(Rows(kind, ""), recordNumber, allRecords, out count);
        }

        string Save(string kind, DpMasterParam dp, string userAction)
        {
            // The label reads "Broker code" or "DP code". The kind is bound in all three
            // statements, so saving a broker never adds, changes or deletes a DP row with the same
            // code, nor the reverse. An add on an existing key does nothing, because of on
            // conflict do nothing.
            return SaveByAction((kind == "B" ? "Broker " : "DP ") + dp.DpCode, userAction,
                "insert into dpmaster (firmnumber, kind, dpcode, dpname, depository, dpid, sebiregno) values (:firm, :kind, :code, :name, :dep, :dpid, :sebi) on conflict do nothing",
                "update dpmaster set dpname = :name, depository = :dep, dpid = :dpid, sebiregno = :sebi where firmnumber = :firm and kind = :kind and dpcode = :code",
                "delete from dpmaster where firmnumber = :firm and kind = :kind and dpcode = :code",
                Param(":firm", User?.FirmNumber), Param(":kind", kind), Param(":code", dp.DpCode), Param(":name", dp.DpName),
                Param(":dep", dp.Depository), Param(":dpid", dp.DpId), Param(":sebi", dp.SebiRegNo));
        }

        clsZipFile Print(string kind, string search, string outputFileName, string defaultName, string company, int copies)
        {
            // The header's five names follow the column order of Columns, and the file type is
            // always 1.
            return PrintFile(Rows(kind, search), outputFileName, 1, defaultName, "Code,Name,Depository,DP Id,SEBI Reg No", out _, company, copies);
        }

        public clsZipFile GetBrokerAccCriteria(string searchCriteria)
        {
            return ToZipFile(Rows("B", searchCriteria));
        }

        public clsZipFile GetBrokerDetails(int? vRecordnumber, bool AllRecords, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            // An empty or null option type falls back to the screen name "Broker Master".
            return Load("B", vRecordnumber, AllRecords, string.IsNullOrEmpty(tcOptionType) ? "Broker Master" : tcOptionType, out vCount, out RoleButton);
        }

        public clsZipFile GetDpAccCriteria(string searchCriteria)
        {
            return ToZipFile(Rows("D", searchCriteria));
        }

        public clsZipFile GetDpDetails(int? vRecordnumber, bool AllRecords, string tcOptiontype, out int vCount, out string[] RoleButton)
        {
            // An empty or null option type falls back to the screen name "DP Master".
            return Load("D", vRecordnumber, AllRecords, string.IsNullOrEmpty(tcOptiontype) ? "DP Master" : tcOptiontype, out vCount, out RoleButton);
        }

        /// <summary>The DPs to pick from: DP id, name and depository.</summary>
        public clsZipFile GetDpLookupDetails()
        {
            return ToZipFile(GetDataTable("select dpid, dpname, depository from dpmaster where firmnumber = :firm and kind = 'D' order by dpname", Param(":firm", User?.FirmNumber)));
        }

        /// <summary>The firm's own codes of the master the option names (brokers when it names a broker, else DPs).</summary>
        public clsZipFile GetInternalCode(string tcOptionName)
        {
            // "broker" anywhere in the option, in any case, picks brokers. For example "Broker
            // Master" gives B, while null or "DP Master" gives D.
            string kind = (tcOptionName ?? "").IndexOf("broker", StringComparison.OrdinalIgnoreCase) >= 0 ? "B" : "D";
            return ToZipFile(GetDataTable("select dpcode, dpname from dpmaster where firmnumber = :firm and kind = :kind order by dpcode", Param(":firm", User?.FirmNumber), Param(":kind", kind)));
        }

        public string UpdateBrokerMaster(DpMasterParam vDpMaster, string useraction)
        {
            return Save("B", vDpMaster, useraction);
        }

        public string UpdateDpMaster(DpMasterParam vDpMaster, string useraction)
        {
            return Save("D", vDpMaster, useraction);
        }

        /// <summary>Print file of the brokers matching tcMainString (all when blank), with the company line and copies.</summary>
        public clsZipFile getBrokerDetails(string tcMainString, string tcOutputFileName, int tnNoOfCopies, string tcCompnayName, string tcAction)
        {
            // The print file's default name is "BrokerMaster".
            return Print("B", tcMainString, tcOutputFileName, "BrokerMaster", tcCompnayName, tnNoOfCopies);
        }

        /// <summary>Print file of the DPs matching tcMainString (all when blank), with the company line and copies.</summary>
        public clsZipFile getDpDetails(string tcMainString, string tcOutputFileName, int tnNoOfCopies, string tcCompnayName, string tcAction)
        {
            // The print file's default name is "DpMaster".
            return Print("D", tcMainString, tcOutputFileName, "DpMaster", tcCompnayName, tnNoOfCopies);
        }
    }
}
