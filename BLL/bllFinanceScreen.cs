/*
 * Serves the finance screen: lookup lists (exchanges, branches, report layouts, client picks,
 * firms) and the client financial statement, each returned as a zipped table or written to a
 * report file. The core is the internal Statement, one SQL query that builds opening, posting and
 * closing rows per client with a running balance. The getFinancialstatement overloads and File map
 * their own parameter shapes onto it. The private overload and getClientlisttable pass their rows
 * through Sorted to apply a grid's column order. File then trims the rows for the balance
 * confirmation before printing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllFinanceScreen : bllBase
    {
        public bllFinanceScreen(modUser user) : base(user)
        {
        }

        public clsZipFile getSelectionDetails(out string lcDrColorIndicator, out string lcCrColorIndicator)
        {
            // The appended empty pair means the query always returns at least one row, so Rows[0]
            // does not throw when the firm has no softwarebehaviour row; both indicators are then
            // empty strings.
            DataRow colors = GetDataTable("select financedrcolorindicator, financecrcolorindicator from softwarebehaviour where firmnumber = :firm union all select '', ''", Param(":firm", User.FirmNumber)).Rows[0];
            lcDrColorIndicator = Convert.ToString(colors[0]);
            lcCrColorIndicator = Convert.ToString(colors[1]);
            // Both lists come back in one table, told apart by the kind column ('Exchange' or
            // 'Branch').
            return ToZipFile(GetDataTable(Choice("Exchange") + " union all " + Choice("Branch"), Param(":firm", User.FirmNumber)));
        }

        /// <summary>
        /// Builds the select for one lookup master by splicing the name into the SQL. For example,
        /// "Branch" gives select 'Branch' as kind, branchcode as code, branchname as name from
        /// branchmaster where firmnumber = :firm. Exchanges are not filtered by firm ("where
        /// true"), so :firm is bound but not used there. Callers in this class pass only the fixed
        /// names "Exchange", "Branch", "Zone" and "Region".
        /// </summary>
        static string Choice(string name)
        {
            string n = name.ToLower();
            return "select '" + name + "' as kind, " + n + "code as code, " + n + "name as name from " + n + "master where " + (n == "exchange" ? "true" : "firmnumber = :firm");
        }

        /// <summary>Null for an option other than Exchange, Branch, Zone, Region.</summary>
        public clsZipFile getSelctDetails(string OptName)
        {
            // Matching trims and ignores case, and returns the canonical spelling, so " branch "
            // becomes "Branch". A null OptName is treated as empty and matches nothing.
            string name = new[] { "Exchange", "Branch", "Zone", "Region" }.FirstOrDefault(n => n.Equals((OptName ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
            // "order by 2" sorts the list by its code column.
            return name == null ? null : ToZipFile(GetDataTable(Choice(name) + " order by 2", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile getSelectionDetailsForPrint()
        {
            // Only the layouts saved under the logged-in user's name are listed, ordered by report
            // name.
            return ToZipFile(GetDataTable("select reportid, reportname from reportlayout where username = :usr order by 2", Param(":usr", User.UserName)));
        }

        public clsZipFile getAccounts()
        {
            return ToZipFile(ClientPickList(0, "", ""));
        }

        public clsZipFile getAccountsAccCriteria(string strQuery)
        {
            // strQuery goes in the third argument, the same place getClientSubInfo passes
            // tcSubstring; angle and main string stay 0 and empty.
            return ToZipFile(ClientPickList(0, "", strQuery));
        }

        public clsZipFile getFinalSumAccCriteria(string strQuery)
        {
            // A positive amount counts as debit and a negative one as credit. For example,
            // postings 100 and -30 give debit 100, credit 30 and balance 70. The client code is
            // matched as a case-insensitive substring; a null strQuery becomes '' and matches
            // every client.
            return ToZipFile(GetDataTable(@"select clientcode, sum(greatest(amount, 0)) as debit, sum(greatest(-amount, 0)) as credit, sum(amount) as balance from ledger
 where firmnumber = :firm and clientcode ilike '%' || :f || '%' group by 1 order by 1", Param(":firm", User.FirmNumber), Param(":f", strQuery ?? "")));
        }

        /// <summary>Per client an opening row (none with ignoreStart 1), the postings of the period and a closing row, with the running balance;
        /// withoutTran 1 adds clients without postings in it.</summary>
        internal DataTable Statement(DateTime from, DateTime to, string clients, string main, string sub, int angle, string firms, string exchange, string branch,
            int ignoreStart, int withoutTran, int econfirm, bool openings = false)
        {
            // With angle 1 the main and sub filters, and the outer ordering, use the client name
            // instead of the code.
            string col = angle == 1 ? "clientname" : "clientcode";
            // l holds ledger postings up to the end date, plus (when :opt) the year's
            // openingbalance rows dated the day before the start with entryid 0. x adds a seq-0
            // opening row summing everything before the start (left out when :ign is 1), the seq-1
            // postings with entryid > 0, and a seq-2 closing row with amount 0. The window sum
            // then carries the balance. For example, earlier amounts 500 and a posting -200 give
            // balances 500, 300, 300. Opening-balance rows feed only the opening sum.
            return GetDataTable(@"with l as (select r.*, clientname from (
 select firmnumber, clientcode, voucherdate, entryid, voucherno, narration, amount, exchangecode from ledger union all
 select firmnumber, clientcode, cast(:sd as date) - 1, 0, '', '', debit - credit, exchangecode from openingbalance where :opt and financialyear = :fy) r join clientmaster c using (firmnumber, clientcode)
 where firmnumber = any(string_to_array(:firms, ',')) and voucherdate <= :ed and (:cs = '' or clientcode = any(string_to_array(:cs, ','))) and " + col + " ilike :main || '%' and " + col +
 @" ilike '%' || :sub || '%' and :ex in ('', r.exchangecode) and :br in ('', c.branchcode) and (:ec <> 1 or contractmode = 'E')),
x as (select clientcode, clientname, 0 as seq, :sd as voucherdate, 0 as entryid, '' as voucherno, 'Opening Balance' as narration, sum(case when voucherdate < :sd then amount else 0 end) as amount
 from l where :ign <> 1 group by 1, 2 union all select clientcode, clientname, 1, voucherdate, entryid, voucherno, narration, amount from l where entryid > 0 and (:ign = 1 or voucherdate >= :sd)
 union all select clientcode, clientname, 2, :ed, 0, '', 'Closing Balance', 0 from l group by 1, 2)
select clientcode, clientname, voucherdate, voucherno, narration, greatest(amount, 0) as debit, greatest(-amount, 0) as credit, sum(amount) over (partition by clientcode order by seq, voucherdate, entryid) as balance
 from x where :wt = 1 or clientcode in (select clientcode from l where entryid > 0 and voucherdate >= :sd) order by " + (angle == 1 ? "2, " : "") + "1, seq, 3, entryid",
                Param(":firms", string.IsNullOrWhiteSpace(firms) ? User.FirmNumber : firms.Replace(" ", "")), Param(":sd", from.Date), Param(":ed", to.Date), Param(":cs", bllTransactionDeletion.Keys(clients)),
                Param(":main", main ?? ""), Param(":sub", sub ?? ""), Param(":ex", exchange ?? ""), Param(":br", branch ?? ""), Param(":ec", econfirm), Param(":opt", openings),
                Param(":fy", User.FinancialYear ?? ""), Param(":ign", ignoreStart), Param(":wt", withoutTran));
        }

        /// <summary>
        /// A null criteria object falls back to a default FinanceFilterCriteria. A non-blank grid
        /// client code overrides the criteria's client list. The grid's OrderCriteria is then
        /// applied through Sorted.
        /// </summary>
        DataTable Statement(FinanceFilterCriteria c, FinancialGridFilter g, bool openings = false)
        {
            c = c ?? new FinanceFilterCriteria();
            DataTable rows = Statement(c.StartDate, c.EndDate, string.IsNullOrWhiteSpace(g?.ClientCode) ? c.ClientCode : g.ClientCode, c.MainString, c.SubString, c.AngleSelection,
                c.FirmFilter, c.ExchangeCode, c.BranchCode, c.IgnoreStartDate, c.PrintAcctWithoutTran, c.EconfirmFlag, openings);
            return Sorted(rows, g?.OrderCriteria);
        }

        /// <summary>With IsLedgerTableUsed false the opening also takes the year's openingbalance rows.</summary>
        public clsZipFile getFinancialstatement(FinanceFilterCriteria objFinanceFilterCriteria, FinancialGridFilter objFinancialGridFilter, bool IsLedgerTableUsed)
        {
            // The flag is inverted: openingbalance rows are folded in only when the ledger table
            // is not marked as used.
            return ToZipFile(Statement(objFinanceFilterCriteria, objFinancialGridFilter, !IsLedgerTableUsed));
        }

        public clsZipFile getFinancialstatement(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnorestartdate, int tnIgnoreExchange, int tnParticularexchange, string tcExchangecode, int tnParticularbranch, string tcBranchcode, string tcFirmFilter, int tnEconfirmFlag, int tnPrintacctwithouttran)
        {
            // The firm list is taken only when tnIgnorefirmnumber is 1; otherwise Statement uses
            // the user's firm. The exchange filter applies only when exchanges are not ignored and
            // one is picked, and the branch filter only when tnParticularbranch is 1. The client
            // list is empty, so all matching clients come back.
            return ToZipFile(Statement(tdStartdate, tdEnddate, "", tcMainstring, tcSubstring, tnAngleselection, tnIgnorefirmnumber == 1 ? tcFirmFilter : "",
                tnIgnoreExchange != 1 && tnParticularexchange == 1 ? tcExchangecode : "", tnParticularbranch == 1 ? tcBranchcode : "", tnIgnorestartdate, tnPrintacctwithouttran, tnEconfirmFlag));
        }

        public clsZipFile getClientSubInfo(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend)
        {
            return ToZipFile(ClientPickList(tnAngleselection, tcMainstring, tcSubstring));
        }

        public clsZipFile getFirmNumbers(string ClientCode)
        {
            // Lists the firms in which the given client code has a clientmaster row.
            return ToZipFile(GetDataTable("select m.firmnumber, m.firmname from multicompany m join clientmaster c on c.firmnumber = m.firmnumber and c.clientcode = :c order by 1", Param(":c", ClientCode ?? "")));
        }

        public clsZipFile getFirmWithoutCurrent()
        {
            return ToZipFile(GetList<AllCompanies>("select firmnumber, firmname from multicompany where firmnumber <> :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string OrderCriteria, string tcMainstring, string tcSubstring, string tcBackend)
        {
            return ToZipFile(Sorted(ClientPickList(tnAngleselection, tcMainstring, tcSubstring), OrderCriteria));
        }

        /// <summary>
        /// The sort is applied only when order exactly names a column. A null order, or a value
        /// such as "clientcode desc", matches no column, so the rows keep their query order.
        /// ToTable always returns a new table built from the view.
        /// </summary>
        internal static DataTable Sorted(DataTable rows, string order)
        {
            if (rows.Columns.Contains(order ?? ""))
                rows.DefaultView.Sort = order;
            return rows.DefaultView.ToTable();
        }

        /// <summary>closingOnly: the balance confirmation.</summary>
        clsZipFile File(string main, FileDetailsFinStatement f, FinancialGridFilter g, FinanceFilterCriteria c, bool closingOnly)
        {
            c = c ?? new FinanceFilterCriteria();
            f = f ?? new FileDetailsFinStatement();
            // A non-blank main replaces the client filter on the caller's criteria object itself,
            // not on a copy.
            c.ClientCode = string.IsNullOrWhiteSpace(main) ? c.ClientCode : main;
            DataTable rows = Statement(c, g);
            // For the confirmation every row except the closing row is dropped. Otherwise the
            // filter "false" selects nothing, so all rows stay. Select returns an array, so rows
            // can be removed while looping over it.
            foreach (DataRow row in rows.Select(closingOnly ? "narration <> 'Closing Balance'" : "false"))
                rows.Rows.Remove(row);
            return PrintFile(rows, f.FileName, f.FileType, "FinancialStatement", "", out _, f.CompanyName, f.Copies);
        }

        public clsZipFile getClientListDOS(int tnAngleselection, string tcMainstring, FileDetailsFinStatement objFileDetailsFinStatement, FinancialGridFilter objFinancialGridFilter, FinanceFilterCriteria objFinanceFilterCriteria)
        {
            (objFinanceFilterCriteria = objFinanceFilterCriteria ?? new FinanceFilterCriteria()).AngleSelection = tnAngleselection;
            return File(tcMainstring, objFileDetailsFinStatement, objFinancialGridFilter, objFinanceFilterCriteria, false);
        }

        public clsZipFile getClientListDOS(string tcMainstring, FileDetailsFinStatement objFileDetailsFinStatement, FinancialGridFilter objFinancialGridFilter, FinanceFilterCriteria objFinanceFilterCriteria)
        {
            return File(tcMainstring, objFileDetailsFinStatement, objFinancialGridFilter, objFinanceFilterCriteria, true);
        }

        public clsZipFile getOpeningBalance(int tnAngleselection, FinanceFilterCriteria objFinanceFilterCriteria, string _ClientCode, List<AllCompanies> listFirmsWithoutCurrent, DateTime _StartDate)
        {
            // Other firms first, then the current one. For example, firms 2 and 3 with current
            // firm 1 give "2,3,1".
            string firms = string.Join(",", (listFirmsWithoutCurrent ?? new List<AllCompanies>()).Select(f => f.FirmNumber)) + "," + User.FirmNumber;
            // The ledger filters sit in the join condition, not in where. A firm with no earlier
            // postings therefore still appears, with coalesce giving 0. Angle 1 orders by firm
            // name, otherwise by firm number.
            return ToZipFile(GetDataTable(@"select m.firmnumber, firmname, coalesce(sum(amount), 0) as openingbalance from multicompany m left join ledger l
 on l.firmnumber = m.firmnumber and clientcode = :c and voucherdate < :sd and :ex in ('', exchangecode) where m.firmnumber = any(string_to_array(:firms, ',')) group by 1, 2 order by " +
                (tnAngleselection == 1 ? "2" : "1"), Param(":c", _ClientCode ?? ""), Param(":sd", _StartDate.Date), Param(":ex", objFinanceFilterCriteria?.ExchangeCode ?? ""), Param(":firms", firms)));
        }

        public string GetFinancialReportNameBll(FinanceFilterCriteria objFinanceFilterCriteria, FinancialGridFilter objFinanceGridCriteria)
        {
            var c = objFinanceFilterCriteria ?? new FinanceFilterCriteria();
            // A grid client code wins whenever it is not null, even if it is empty. FileType 2
            // gives an .xml extension, anything else .csv, and SafeFileName is applied to the
            // whole name.
            return SafeFileName(string.Format("FinancialStatement_{0}_{1:yyyyMMdd}_{2:yyyyMMdd}.{3}", objFinanceGridCriteria?.ClientCode ?? c.ClientCode ?? "ALL", c.StartDate, c.EndDate,
                objFinanceGridCriteria?.FileType == 2 ? "xml" : "csv"), "");
        }

        /// <summary>With tnSelection 1 per exchange.</summary>
        public clsZipFile getSYDALIASuperSaver(int tnSelection, DateTime tdStartdt, DateTime tdEnddt, out string XMLFileName)
        {
            // Without selection 1 the exchange column is the constant '', so grouping yields one
            // row per client across exchanges.
            string by = tnSelection == 1 ? "t.exchangecode" : "''";
            DataTable rows = GetDataTable("select clientcode, clientname, " + by + @" as exchangecode, count(*) as trades, sum(abs(quantity * rate)) as turnover, sum(brokerage) as brokerage
 from trades t join clientmaster using (firmnumber, clientcode) where firmnumber = :firm and tradedate between :sd and :ed group by 1, 2, 3 order by 1, 3", Param(":firm", User.FirmNumber), Param(":sd", tdStartdt.Date), Param(":ed", tdEnddt.Date));
            // A copy goes to an .xml file under a fresh GUID-based name. XMLFileName is empty when
            // WriteReportFile returns null.
            XMLFileName = WriteReportFile(rows.Copy(), "SuperSaver" + Guid.NewGuid().ToString("N") + ".xml", "", "")?.ZipName ?? "";
            return ToZipFile(rows);
        }

        /// <summary>tnImportedfile 1 takes the codes of lstCliImp, else of the upload tcImportedfile.</summary>
        public clsZipFile getSubFinClientlisttable(DateTime tdStartDate, DateTime tdEndDate, string tcClientCode, string tcClientcodefilter, List<getSubFinClientlisttable> lstCliImp, string PreFinancialYear, string tcProductfilter, int tnVirtualLedger, out string p_OutputType, out string p_SEBINo, int tnPrintonlybounced, int tnPrintonlyFailures, DateTime tdTransactiondate, int tnIgnoreeconfirm, string lcDownloadDir, int tnEPN80, int tnIncludemarginacc, int tnIncludeinstitution, int tnIncludereverseepi, int tnImportedfile, string tcImportedfile)
        {
            // With tnImportedfile 1 the codes come from lstCliImp when it has entries, otherwise
            // from the first field of each line of the upload. Any other value uses
            // tcClientcodefilter as given.
            string codes = tnImportedfile != 1 ? tcClientcodefilter : lstCliImp?.Count > 0 ? string.Join(",", lstCliImp.Select(c => c.ClientCode)) : string.Join(",", ReadUpload(tcImportedfile).Select(f => f[0]));
            // :ie = 1 keeps every contract mode, otherwise only 'E' clients. :inst = 1 includes
            // institutions. :bounced = 1 keeps only bounced postings. Empty code, fy, codes or
            // product filters do not restrict anything.
            DataTable rows = GetDataTable(@"select clientcode, clientname, email, sum(greatest(amount, 0)) as debit, sum(greatest(-amount, 0)) as credit, sum(amount) as net
 from ledger l join clientmaster c using (firmnumber, clientcode) where firmnumber = :firm and voucherdate between :sd and :ed and :fy in ('', l.financialyear) and :code in ('', clientcode)
 and (:codes = '' or clientcode = any(string_to_array(:codes, ','))) and (:bounced <> 1 or bounced) and (:ie = 1 or contractmode = 'E') and (:inst = 1 or not isinstitution) and (:prod = '' or l.productcode::text = any(string_to_array(:prod, ','))) group by 1, 2, 3 order by 1",
                Param(":firm", User.FirmNumber), Param(":sd", tdStartDate.Date), Param(":ed", tdEndDate.Date), Param(":fy", PreFinancialYear ?? ""), Param(":code", tcClientCode ?? ""),
                Param(":codes", bllTransactionDeletion.Keys(codes)), Param(":bounced", tnPrintonlybounced), Param(":ie", tnIgnoreeconfirm), Param(":inst", tnIncludeinstitution), Param(":prod", bllRelRiskFact.Codes(tcProductfilter)));
            // Takes the lowest registration number among the firm's exchange setups.
            // Convert.ToString turns a null or DBNull result into "".
            p_SEBINo = Convert.ToString(ExecuteScalar("select min(csebiregistrationnumber) from exchangesetup where firmnumber = :firm", Param(":firm", User.FirmNumber)));
            // The print runs on a copy only to obtain p_OutputType; its returned file is not used.
            PrintFile(rows.Copy(), "", 1, "SubFinClients", "", out p_OutputType);
            return ToZipFile(rows);
        }
    }
}
