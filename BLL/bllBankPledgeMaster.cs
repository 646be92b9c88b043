/*
 * Maintains the firm's bank pledgees and, for each exchange, their scrip lists with haircut
 * percentages. A pledgee is added, changed or deleted by action, and its scrip list is replaced
 * wholesale from an uploaded pipe-separated file. Searches and the paged view share the Rows
 * select. getPOAPledgeeScrip joins pledgees to their scrips for one DP account and exchange,
 * keeping only agreements not closed before the apply date.
 */
using System;
using System.Globalization;
using System.Linq;
using Model;

namespace BLL
{
    public class bllBankPledgeMaster : bllBase
    {
        /// <summary>
        /// Rows ends with the firm filter, so callers append either " and ..." conditions or "
        /// order by".
        /// </summary>
        const string Rows = "select pledgecode, pledgename, funding, agreementno, closuredate, dpcode, dpid, preference, exchange from bankpledgemaster where firmnumber = :firm";

        public bllBankPledgeMaster(modUser user) : base(user)
        {
        }

        /// <summary>Replaces the pledgee's scrips of the exchange with those of the uploaded file, a line each: scrip code|haircut percentage.</summary>
        public string BankPledgeScripSave(string tcXmlFile, string tcPledgeeCode, string tcPledgeeName, int tnExchPledge)
        {
            // ReadUpload drops blank lines and splits each line at '|'.
            var lines = ReadUpload(tcXmlFile);
            // Deleting first makes the upload replace the whole list for this pledgee and
            // exchange. The delete and the insert run on separate connections, so the delete
            // stands even if the insert then throws.
            ExecuteNonQuery("delete from bankpledgescrip where firmnumber = :firm and pledgecode = :code and exchange = :exch",
                Param(":firm", User?.FirmNumber), Param(":code", tcPledgeeCode), Param(":exch", tnExchPledge));
            // unnest pairs the two arrays by position, so scrip i gets haircut i. For example,
            // lines "ABC|10" and "XYZ" give (ABC, 10) and (XYZ, 0). A duplicate scrip is skipped,
            // and rows counts only the inserted ones. A haircut that is not a number makes
            // decimal.Parse throw.
            int rows = ExecuteNonQuery("insert into bankpledgescrip select :firm, :code, :exch, s, h from unnest(:scrips, :cuts) as t(s, h) on conflict do nothing",
                Param(":firm", User?.FirmNumber), Param(":code", tcPledgeeCode), Param(":exch", tnExchPledge), Param(":scrips", lines.Select(l => l[0].Trim()).ToArray()),
                Param(":cuts", lines.Select(l => l.Length > 1 && l[1].Trim() != "" ? decimal.Parse(l[1], CultureInfo.InvariantCulture) : 0m).ToArray()));
            // The count reflects inserted rows only, so duplicates in the file lower it.
            return rows + " scrip(s) saved for pledgee " + tcPledgeeCode + " " + tcPledgeeName;
        }

        /// <summary>Adds, changes or deletes a bank pledgee as tcOptionType asks.</summary>
        public string BankPledgeUpdateDelete(string tcOptionType, string tcPledgeCode, string tcPledgeName, double tnFunding, string tcAgreementNo, DateTime tdClosureDt, string tcDpCode, string tcDpId, int tnPreference, int tnExchange)
        {
            // The insert has no column list, so its values follow the table's column order: firm,
            // code, name, funding, agreement, closure, DP code, DP id, preference, exchange. .Date
            // drops the time part of the closure date.
            return SaveByAction("Bank pledgee " + tcPledgeCode, tcOptionType,
                "insert into bankpledgemaster values (:firm, :code, :name, :fund, :agr, :closure, :dpcode, :dpid, :pref, :exch) on conflict do nothing",
                "update bankpledgemaster set pledgename = :name, funding = :fund, agreementno = :agr, closuredate = :closure, dpcode = :dpcode, dpid = :dpid, preference = :pref, exchange = :exch " +
                "where firmnumber = :firm and pledgecode = :code",
                "delete from bankpledgemaster where firmnumber = :firm and pledgecode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", tcPledgeCode), Param(":name", tcPledgeName), Param(":fund", tnFunding), Param(":agr", tcAgreementNo),
                Param(":closure", tdClosureDt.Date), Param(":dpcode", tcDpCode), Param(":dpid", tcDpId), Param(":pref", tnPreference), Param(":exch", tnExchange));
        }

        /// <summary>The pledgees whose code or name starts with lcSearchstring and whose name holds lcSubString.</summary>
        public clsZipFile SearchBankPledgeMaster(string lcSearchstring, string lcSubString)
        {
            // :s is a prefix match on code or name, and :sub is a contained match on the name;
            // both ignore case, and empty strings match everything.
            return ToZipFile(GetDataTable(Rows + " and (pledgecode ilike :s or pledgename ilike :s) and pledgename ilike :sub order by pledgecode",
                Param(":firm", User?.FirmNumber), Param(":s", lcSearchstring + "%"), Param(":sub", "%" + lcSubString + "%")));
        }

        public clsZipFile getBankPledgeMaster(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcPledgeCode, out string[] RoleButton)
        {
            // The rights come from the "Bank Pledge Master" screen.
            RoleButton = RoleButtons("Bank Pledge Master");
            int searchRecNo;
            // searchRecNo is not returned. With SearchRecord set, only rows whose first column,
            // pledgecode, equals lcPledgeCode are kept.
            return ViewLoad(GetDataTable(Rows + " order by pledgecode", Param(":firm", User?.FirmNumber)), vRecordnumber, AllRecords, SearchRecord, lcPledgeCode, out vCount, out searchRecNo);
        }

        public clsZipFile getBankPledgeScrip(string tcPledgeeCode, int tnExchPledge)
        {
            // The left join keeps scrips that are missing from scripmaster, with a null name; rows
            // are ordered by scrip code.
            return ToZipFile(GetDataTable("select b.scripcode, s.scripname, b.haircut from bankpledgescrip b left join scripmaster s using (scripcode) " +
                "where b.firmnumber = :firm and b.pledgecode = :code and b.exchange = :exch order by 1",
                Param(":firm", User?.FirmNumber), Param(":code", tcPledgeeCode), Param(":exch", tnExchPledge)));
        }

        /// <summary>The scrips taken by the pledgees of the DP account for the exchange whose agreement is not closed by dApplyDate.</summary>
        public clsZipFile getPOAPledgeeScrip(string tcDPCode, string tcDPID, int ExchangeMargin, DateTime dApplyDate)
        {
            // A null closure date counts as open, and a closure on the apply date itself still
            // counts. Rows come in preference order, then by pledge code, then by scrip code.
            return ToZipFile(GetDataTable("select m.pledgecode, m.pledgename, m.preference, b.scripcode, b.haircut from bankpledgemaster m join bankpledgescrip b using (firmnumber, pledgecode) " +
                "where m.firmnumber = :firm and m.dpcode = :dpcode and m.dpid = :dpid and b.exchange = :exch and (m.closuredate is null or m.closuredate >= :applydate) order by m.preference, 1, 4",
                Param(":firm", User?.FirmNumber), Param(":dpcode", tcDPCode), Param(":dpid", tcDPID), Param(":exch", ExchangeMargin), Param(":applydate", dApplyDate.Date)));
        }
    }
}
