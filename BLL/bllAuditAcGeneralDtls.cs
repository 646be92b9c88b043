/*
 * Serves the audit-trail screens. Each public method fixes one or more audited table names and
 * passes its date range and filters to Zip or Vouchers. Both of those call Audit, the single query
 * builder, and zip its rows. Audit binds the firm, the table list, the dates, a comma list of
 * codes and an operation. It splices in column names, the sort order and any extra conditions a
 * caller adds with its own binds. getAuditMasterDtls and getAuditClientList read operators and
 * clients instead, and getAuditAcGeneralDtls also returns a second zip through an out parameter
 * and can write CSV.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>The audit trail of masters and vouchers: the firm's auditdatabase rows of the audited tables between the audit dates.</summary>
    public class bllAuditAcGeneralDtls : bllBase
    {
        public bllAuditAcGeneralDtls(modUser user) : base(user)
        {
        }

        /// <summary>Rows of the comma-separated tables changed from..to (by dateColumn), whose operator (byOperator) or account is one of the
        /// comma-separated codes (all of them when all or no code), with the operation given ('' or ALL: any); where adds conditions on more binds.</summary>
        DataTable Audit(string tables, DateTime from, DateTime to, bool byOperator, string code, bool all, string operation = "",
            string where = "", string order = "auditdate", string dateColumn = "auditdate", params OracleParameter[] more)
        {
            // The code filter is switched off (:all 1) when all is set or no code is given.
            // Otherwise spaces are stripped, so "A1, B2" splits into A1 and B2 in the query. The
            // operation is trimmed and upper-cased to match upper(operation).
            var binds = new List<OracleParameter> { Param(":firm", User?.FirmNumber), Param(":tabs", tables), Param(":sd", from.Date), Param(":ed", to.Date),
                Param(":all", all || string.IsNullOrWhiteSpace(code) ? 1 : 0), Param(":code", (code ?? "").Replace(" ", "")), Param(":opn", (operation ?? "").Trim().ToUpperInvariant()) };
            // Extra binds follow the fixed ones. Every bind name used in the where text must be
            // among them, as Vouchers and getAuditDemat supply.
            binds.AddRange(more);
            // Only the values are bound. dateColumn, order, where and the operator-or-accountcode
            // choice are pasted into the SQL text, and the callers in this class pass them as
            // fixed text. Casting dateColumn to date makes :ed cover the whole end day. auditdate
            // is appended to the order so rows with equal sort keys come out in change order.
            return GetDataTable(@"select auditdate, operator, tablename, accountcode, voucherno, voucherdate, exchangecode, booktypecode, settlementno, operation, oldvalue, newvalue
 from auditdatabase where firmnumber = :firm and tablename = any(string_to_array(:tabs, ',')) and " + dateColumn + @"::date between :sd and :ed
 and (:all = 1 or " + (byOperator ? "operator" : "accountcode") + @" = any(string_to_array(:code, ','))) and (:opn in ('', 'ALL') or upper(operation) = :opn)" + where +
                " order by " + order + ", auditdate", binds.ToArray());
        }

        /// <summary>
        /// Maps the screens' integer flags to Audit. acctOrOperator 1 applies the code list to
        /// operator, any other value to account code. ignore 1 drops the code filter; the default 0
        /// keeps it unless the code is blank.
        /// </summary>
        clsZipFile Zip(string tables, DateTime from, DateTime to, int acctOrOperator, string code, int ignore = 0, string operation = "")
        {
            return ToZipFile(Audit(tables, from, to, acctOrOperator == 1, code, ignore == 1, operation));
        }

        /// <summary>Changes to the accounts' general details (as a CSV file when llCSVFile); loUccDetails the changes to their UCC details.</summary>
        public clsZipFile getAuditAcGeneralDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname, bool llCSVFile, out clsZipFile loUccDetails)
        {
            // The UCC changes are read as a separate result with the same filters and come back
            // zipped even when the main result is written as CSV.
            loUccDetails = Zip("clientucc", tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
            DataTable rows = Audit("clientaddress,clientbankaccount,clientnominee,clientholder", tdAuditstartdate, tdAuditenddate, tnAcctorOperator == 1, tcAccountcode, tnIgnoreacctopname == 1);
            // The CSV file name is stamped with the current local time down to the second.
            return llCSVFile ? WriteReportFile(rows, null, "AuditAcGeneral" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv", null) : ToZipFile(rows);
        }

        /// <summary>The firm's operators, for the audit screens' operator choice.</summary>
        public clsZipFile getAuditMasterDtls()
        {
            // Read from usermaster rather than the audit table, so operators with no audited
            // change are listed too.
            return ToZipFile(GetDataTable("select username, employeeid, lastlogin from usermaster where firmnumber = :firm order by username", Param(":firm", User?.FirmNumber)));
        }

        public clsZipFile getAuditOffOrderDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode, int tnIgnoreacctopname)
        {
            // Passing 0 always filters offline orders by account code; there is no operator option
            // here.
            return Zip("offlineorder", tdAuditstartdate, tdAuditenddate, 0, tcAccountcode, tnIgnoreacctopname);
        }

        public clsZipFile getAuditClientMaster(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            return Zip("clientmaster", tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
        }

        /// <summary>The firm's clients whose code (tnAngleselection 1: name) starts with the filter.</summary>
        public clsZipFile getAuditClientList(int tnAngleselection, string tcFilter)
        {
            // The list comes from ClientPickList with an empty third argument.
            return ToZipFile(ClientPickList(tnAngleselection, tcFilter, ""));
        }

        public clsZipFile getAuditSegActiveMaster(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            // A comma list of tables is split by the query, so changes to both tables come back
            // together in audit-date order.
            return Zip("clientsegment,segmentclosure", tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
        }

        public clsZipFile getAuditPhyCertificate(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            return Zip("physicalrange", tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
        }

        public clsZipFile getAuditFirmBehaviour(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnOperator, string tcAccountcode)
        {
            // With no ignore flag, the code filter applies whenever tcAccountcode is not blank;
            // tnOperator 1 makes it an operator filter.
            return Zip("softwarebehaviour", tdAuditstartdate, tdAuditenddate, tnOperator, tcAccountcode);
        }

        public clsZipFile getAuditFrontEndLimit(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            return Zip("frontendlimit", tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
        }

        /// <summary>Changed journal vouchers: by operator (tnOperator 1), voucher range (tnVoucher 1), dates of the voucher (tnVoucherDate 1) or of the change,
        /// sorted by voucher (tnSortingFilter 1) or time.</summary>
        public clsZipFile getAuditJournal(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnOperator, string tcOperatorCode, int tnVoucher, string tcVoucherFrom,
            string tcVoucherTo, int tnVoucherDate, int tnSortingFilter, string tcOperation)
        {
            // Operator codes filter only when tnOperator is 1, because all is passed as its
            // negation. Sorting by length(voucherno) first keeps numeric voucher numbers in number
            // order: 9 comes before 10, which plain text order would reverse.
            return Vouchers("journal", tdAuditstartdate, tdAuditenddate, true, tcOperatorCode, tnOperator != 1, tnVoucher, tcVoucherFrom, tcVoucherTo, tcOperation,
                tnVoucherDate == 1 ? "voucherdate" : "auditdate", tnSortingFilter == 1 ? "length(voucherno), voucherno" : "auditdate");
        }

        /// <summary>
        /// Adds a voucher-range condition with its three binds to Audit. With range other than 1
        /// the condition is true for every row, so first and last have no effect.
        /// </summary>
        clsZipFile Vouchers(string tables, DateTime from, DateTime to, bool byOperator, string code, bool all, int range, string first, string last, string operation,
            string dateColumn = "auditdate", string order = "auditdate")
        {
            // The query compares (length, text) pairs, so shorter voucher numbers count as lower.
            // With from 10 and to 120, 99 is in, since (2,'99') lies between (2,'10') and
            // (3,'120'), but 130 is out. A null bound becomes '', which has length 0.
            return ToZipFile(Audit(tables, from, to, byOperator, code, all, operation,
                " and (:rng <> 1 or (length(voucherno), voucherno) between (length(:vf), :vf) and (length(:vt), :vt))", order, dateColumn,
                Param(":rng", range), Param(":vf", first ?? ""), Param(":vt", last ?? "")));
        }

        public clsZipFile getAuditClientDpAccounts(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            return Zip("clientdpaccount", tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
        }

        public clsZipFile getAuditCashBank(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnOperator, string tcAccountFilter, int tnIgnoreacctopname,
            int tnAcctorOperator, int tnVoucher, string tcVoucherFrom, string tcVoucherTo, string tcOperation)
        {
            // Here the account-or-operator choice comes from tnAcctorOperator, and both the date
            // column and the order stay at auditdate.
            return Vouchers("cashbank", tdAuditstartdate, tdAuditenddate, tnAcctorOperator == 1, tcAccountFilter, tnIgnoreacctopname == 1, tnVoucher, tcVoucherFrom, tcVoucherTo, tcOperation);
        }

        public clsZipFile getAuditUserModification(DateTime tdAuditstartdate, DateTime tdAuditenddate)
        {
            // Passing 1, "" and 1 returns every change to users and rights in the range, whoever
            // made it.
            return Zip("usermaster,firmrights", tdAuditstartdate, tdAuditenddate, 1, "", 1);
        }

        /// <summary>The operator's logons (every operator's when none is given).</summary>
        public clsZipFile getAuditUserLogon(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcOperator)
        {
            return Zip("userlogon", tdAuditstartdate, tdAuditenddate, 1, tcOperator);
        }

        /// <summary>Changed demat movements of the exchanges, book types and settlements listed (comma-separated; none: all).</summary>
        public clsZipFile getAuditDemat(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnOperator, string tcAccountFilter, int tnIgnoreacctopname, int tnAcctorOperator,
            string tcExchangefilter, string tcBooktypefilter, string tcSettlementfilter, string tcOperation)
        {
            // Each list has its spaces removed, and an empty list switches its filter off.
            // settlementno is cast to text so it can match the comma-split text list.
            return ToZipFile(Audit("dematinout", tdAuditstartdate, tdAuditenddate, tnAcctorOperator == 1, tcAccountFilter, tnIgnoreacctopname == 1, tcOperation,
                @" and (:ex = '' or exchangecode = any(string_to_array(:ex, ','))) and (:bt = '' or booktypecode = any(string_to_array(:bt, ',')))
 and (:st = '' or settlementno::text = any(string_to_array(:st, ',')))", "auditdate", "auditdate",
                Param(":ex", (tcExchangefilter ?? "").Replace(" ", "")), Param(":bt", (tcBooktypefilter ?? "").Replace(" ", "")), Param(":st", (tcSettlementfilter ?? "").Replace(" ", ""))));
        }

        /// <summary>Changed collateral: cash (tnCollType 1), securities (2) or both.</summary>
        public clsZipFile getAuditCollateralDetails(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname, int tnCollType)
        {
            // Any tnCollType other than 1 or 2 reads both tables.
            return Zip(tnCollType == 1 ? "cashequivalent" : tnCollType == 2 ? "pledgestock" : "cashequivalent,pledgestock", tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
        }

        public clsZipFile getAuditFatcaDetails(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            return Zip("clientfatca", tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
        }

        /// <summary>Changed jobbing trades, of the operation tcOptionType names ('' or ALL: any).</summary>
        public clsZipFile getAuditJobbingDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, string tcOptionType)
        {
            // tcOptionType becomes Audit's operation filter. ignore is fixed at 0, so a non-blank
            // code always filters.
            return Zip("jobbing", tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, 0, tcOptionType);
        }

        public clsZipFile getAuditDeliveryDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, string tcOptionType)
        {
            return Zip("delivery", tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, 0, tcOptionType);
        }

        public clsZipFile getAuditMFNotional(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            return Zip("mfnotional", tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
        }

        public clsZipFile getAuditTerminalBrok(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode)
        {
            // Filters by operator when tnAcctorOperator is 1; no ignore flag exists here, so a
            // blank code is the only way to get every row.
            return Zip("ctclterminal,terminalmaster", tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode);
        }

        public clsZipFile getAuditStateDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode)
        {
            // Passing 0 makes tcAccountcode an account-code filter; a blank code returns every
            // change.
            return Zip("statestamp,stategstaccount", tdAuditstartdate, tdAuditenddate, 0, tcAccountcode);
        }

        public clsZipFile getAuditBenMaster(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode)
        {
            return Zip("beneficiarymaster", tdAuditstartdate, tdAuditenddate, 0, tcAccountcode);
        }

        public clsZipFile getAuditLockTable(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode)
        {
            return Zip("locktable", tdAuditstartdate, tdAuditenddate, 0, tcAccountcode);
        }

        public clsZipFile getAuditOpeningBal(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            return Zip("openingbalance,openingstock", tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
        }

        public clsZipFile getAuditHavala(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode)
        {
            return Zip("havala", tdAuditstartdate, tdAuditenddate, 0, tcAccountcode);
        }

        public clsZipFile getAuditBillSum(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            return Zip("billsummary", tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
        }

        public clsZipFile getAuditNoDelivery(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode, string OptionType)
        {
            return Zip("nodelivery", tdAuditstartdate, tdAuditenddate, 0, tcAccountcode, 0, OptionType);
        }

        public clsZipFile getHrtBlockAudit(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname, string OptionType)
        {
            // OptionType is the operation filter, upper-cased by Audit, and tnIgnoreacctopname can
            // still drop the code filter.
            return Zip("hrtblock", tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname, OptionType);
        }
    }
}
