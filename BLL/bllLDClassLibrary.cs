using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    /// <summary>Shared back-office queries: accrued against realized amounts, SEBI purchase blocking, the firms.</summary>
    public class bllLDClassLibrary : bllBase
    {
        public bllLDClassLibrary(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Accrued against realized, per client of the user's firm: the ledger's debits (accrued) and credits (realized)
        /// posted between the dates, and what is still open. The exchange and book type codes (comma-separated lists, empty
        /// meaning all) filter unless their "entire" switch is 1; a settlement range applies when tnEndvallan is above 0.
        /// Null when there are no postings.
        /// </summary>
        public clsZipFile Accruedrealized(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartvallan, int tnEndvallan, DateTime tdStartdate, DateTime tdEnddate, string tcDatacriteria, string tcExchangeoperation)
        {
            DataTable table = GetDataTable(
                "select l.firmnumber, l.clientcode, max(c.clientname) as clientname, max(c.branchcode) as branchcode, " +
                "sum(case when l.amount > 0 then l.amount else 0 end) as accrued, " +
                "sum(case when l.amount < 0 then -l.amount else 0 end) as realized, " +
                "sum(l.amount) as outstanding " +
                "from ledger l " +
                "left join clientmaster c on c.firmnumber = l.firmnumber and c.clientcode = l.clientcode " +
                "where l.voucherdate between :startdate and :enddate " +
                "and (:firm = '' or l.firmnumber = :firm) " +
                "and (:entireexchange = 1 or :exchanges = '' or l.exchangecode = any(string_to_array(:exchanges, ','))) " +
                "and (:entirebooktype = 1 or :booktypes = '' or l.booktypecode = any(string_to_array(:booktypes, ','))) " +
                "and (:endvallan <= 0 or l.settlementno between :startvallan and :endvallan) " +
                "group by l.firmnumber, l.clientcode " +
                "order by l.firmnumber, l.clientcode",
                Param(":startdate", tdStartdate.Date),
                Param(":enddate", tdEnddate.Date),
                Param(":firm", User?.FirmNumber ?? ""),
                Param(":entireexchange", tnEntireexchange),
                Param(":exchanges", tcExchangecode ?? ""),
                Param(":entirebooktype", tnEntirebooktype),
                Param(":booktypes", tcBooktypecode ?? ""),
                Param(":startvallan", tnStartvallan),
                Param(":endvallan", tnEndvallan));
            return ToZipFile(table);
        }

        /// <summary>
        /// Clients to be blocked from new purchases (SEBI): those whose ledger debit from before the finance date is not yet
        /// cleared, i.e. their balance before tdFinancedate and their balance now are both debits; the block amount is the
        /// smaller of the two. tcFirmfilter is a comma-separated firm list (empty: all firms). The rows are written to the
        /// download folder as lcXmlFileName (its file-name part; XML when it ends in .xml, else comma-separated with a header)
        /// and that file is returned; without a file name the rows come packed. Null when no client is to be blocked.
        /// </summary>
        public clsZipFile Sebiblocknewpurchase(string tcFirmfilter, string lcXmlFileName, string OptionName, int tnIgnoreprovider, DateTime tdFinancedate)
        {
            DataTable table = GetDataTable(
                "select l.firmnumber, l.clientcode, max(c.clientname) as clientname, max(c.branchcode) as branchcode, " +
                "sum(case when l.voucherdate < :financedate then l.amount else 0 end) as olddebit, " +
                "sum(l.amount) as currentbalance, " +
                "least(sum(case when l.voucherdate < :financedate then l.amount else 0 end), sum(l.amount)) as blockamount " +
                "from ledger l " +
                "left join clientmaster c on c.firmnumber = l.firmnumber and c.clientcode = l.clientcode " +
                "where (:firms = '' or l.firmnumber = any(string_to_array(:firms, ','))) " +
                "group by l.firmnumber, l.clientcode " +
                "having sum(case when l.voucherdate < :financedate then l.amount else 0 end) > 0 and sum(l.amount) > 0 " +
                "order by l.firmnumber, l.clientcode",
                Param(":financedate", tdFinancedate.Date),
                Param(":firms", tcFirmfilter ?? ""));
            if (table.Rows.Count == 0)
                return null;
            if (SafeFileName(lcXmlFileName, "") == "")
                return ToZipFile(table);
            return WriteReportFile(table, lcXmlFileName, "", "");
        }

        public clsZipFile GetFirmMaster()
        {
            return ToZipFile(GetDataTable("select firmnumber, firmname, financialyear from multicompany order by firmnumber"));
        }

        public string getDepository(string Dpcode)
        {
            return Convert.ToString(ExecuteScalar("select depository from dpmaster where firmnumber = :firm and kind = 'D' and dpcode = :dp", Param(":firm", User.FirmNumber), Param(":dp", Dpcode ?? "")));
        }

        /// <summary>Outs: previous trading day, bank day (any exchange's holiday), trading day two back.</summary>
        public clsZipFile getSettlementmaster(int tnAngleSelection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTranDate, out string PreTrdDate, out string PreBankDate, out string PreTrd2Date, out string DateSetting, out string[] RoleButton)
        {
            DataRow days = GetDataTable(@"WITH t AS (SELECT d::date AS d, NOT EXISTS (SELECT 1 FROM holidaymaster h WHERE h.holidaydate = d::date AND h.exchangecode = :ex) AS tr,
 NOT EXISTS (SELECT 1 FROM holidaymaster h WHERE h.holidaydate = d::date) AS bk FROM generate_series(CAST(:d AS date) - 40, CAST(:d AS date) - 1, interval '1 day') d WHERE EXTRACT(isodow FROM d) < 6)
SELECT (SELECT max(d) FROM t WHERE tr) || '', (SELECT max(d) FROM t WHERE bk) || '', (SELECT d FROM t WHERE tr ORDER BY d DESC OFFSET 1 LIMIT 1) || '',
 (SELECT parametervalue FROM setupparameters WHERE firmnumber = :firm AND financialyear = :year AND parametername = 'DateSetting')",
                Param(":ex", tcExchangecode ?? ""), Param(":d", tdTranDate.Date), Param(":firm", User.FirmNumber), Param(":year", User.FinancialYear ?? "")).Rows[0];
            PreTrdDate = Convert.ToString(days[0]);
            PreBankDate = Convert.ToString(days[1]);
            PreTrd2Date = Convert.ToString(days[2]);
            DateSetting = Convert.ToString(days[3]);
            RoleButton = RoleButtons("Settlement Master");
            return ToZipFile(SettlementRows(User.FirmNumber, tcExchangecode, tcBooktypecode, tnSettlement, tdTranDate, tdTranDate));
        }

        public clsZipFile getSettlementmasterwithtwodates(int tnAngleSelection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdstartdate, DateTime tdendDate)
        {
            return ToZipFile(SettlementRows(User.FirmNumber, tcExchangecode, tcBooktypecode, tnSettlement, tdstartdate, tdendDate));
        }

        public clsZipFile getOtherFirmSettlementmaster(int tnAngleSelection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTranDate, string OtherFirmNumber)
        {
            return ToZipFile(SettlementRows(OtherFirmNumber ?? "", tcExchangecode, tcBooktypecode, tnSettlement, tdTranDate, tdTranDate));
        }

        /// <summary>The add, edit and delete roles named (a screen each) that the user's firmrights allow, as "Add", "Edit", "Delete".</summary>
        public string CommonRolesDetails(string AddRole, string EditRole, string DeleteRole, out string[] RoleButton)
        {
            RoleButton = GetRolesDetails(AddRole, EditRole, DeleteRole).ToArray();
            return string.Join(",", RoleButton);
        }

        public List<string> GetRolesDetails(string AddRole, string EditRole, string DeleteRole)
        {
            var allowed = new List<string>();
            string[] roles = { AddRole, EditRole, DeleteRole }, buttons = { "Add", "Edit", "Delete" };
            for (int i = 0; i < roles.Length; i++)
                if (RoleButtons(roles[i]).Contains(buttons[i]))
                    allowed.Add(buttons[i]);
            return allowed;
        }
    }
}
