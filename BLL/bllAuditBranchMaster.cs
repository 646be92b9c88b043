/*
 * Builds audit reports for branch masters, receipt requests and transaction changes. The first
 * delegates to bllService1; the others run their own queries on the user's firm over whole days.
 */
using System;
using Model;

namespace BLL
{
    public class bllAuditBranchMaster : bllBase
    {
        public bllAuditBranchMaster(modUser user) : base(user)
        {
        }

        public clsZipFile getAuditBranchMaster(DateTime tdStartdate, DateTime tdEnddate, string tcOperator, int tnSelectioncriteria)
        {
            string error = null;
            // All optional arguments go as null. error is only a local for the ref parameter, so
            // nothing written into it reaches the caller.
            return new bllService1(User).AuditBranchMaster(tdStartdate, tdEnddate, tcOperator, null, tnSelectioncriteria, null, null, null, null, ref error);
        }

        public clsZipFile getAuditReceiptRequest(DateTime tdStartdate, DateTime tdEnddate, string tcOperator, int tnEntireOperator)
        {
            // With tnEntireOperator 1 every operator is listed; otherwise only tcOperator's rows,
            // with null treated as ''. Rows with the same changedon keep auditid order.
            return ToZipFile(GetDataTable(@"select requestid, clientcode, amount, status, action, operator, changedon from receiptrequestaudit
 where firmnumber = :firm and changedon::date between :sd and :ed and (:all = 1 or operator = :op) order by changedon, auditid",
                Param(":firm", User.FirmNumber), Param(":sd", tdStartdate.Date), Param(":ed", tdEnddate.Date), Param(":all", tnEntireOperator), Param(":op", tcOperator ?? "")));
        }

        /// <summary>Audited changes of the dates, accounts (vAcctorOperator 1) or operators, exchanges, book types, settlements, operations listed.</summary>
        public clsZipFile getAuditTransactionChanges(DateTime vAuditStartDate, DateTime vAuditEndDate, int vOperator, string vAccountFilter,
            int vIgnoreAcctOpnName, int vAcctorOperator, string vExchangeFilter, string vBookTypeFilter, string vSettlementFilter, string vOperation)
        {
            // Each filter list goes through bllTransactionDeletion.Keys and is split on commas,
            // and an empty list switches its filter off. :ign 1 or an empty account list drops the
            // code filter; :byacc 1 matches account codes and any other value matches operators.
            // Settlements must match the whole exchange|booktype|settlementno text, such as
            // E|B|45. Operations must match exactly, with no case change.
            return ToZipFile(GetDataTable(@"select * from auditdatabase where firmnumber = :firm and auditdate::date between :sd and :ed
 and (:ign = 1 or :acc = '' or (case when :byacc = 1 then accountcode else operator end) = any(string_to_array(:acc, ',')))
 and (:ex = '' or exchangecode = any(string_to_array(:ex, ','))) and (:bt = '' or booktypecode = any(string_to_array(:bt, ',')))
 and (:setl = '' or exchangecode || '|' || booktypecode || '|' || settlementno = any(string_to_array(:setl, ',')))
 and (:op = '' or operation = any(string_to_array(:op, ','))) order by auditdate",
                Param(":firm", User.FirmNumber), Param(":sd", vAuditStartDate.Date), Param(":ed", vAuditEndDate.Date), Param(":ign", vIgnoreAcctOpnName),
                Param(":acc", bllTransactionDeletion.Keys(vAccountFilter)), Param(":byacc", vAcctorOperator), Param(":ex", bllTransactionDeletion.Keys(vExchangeFilter)), Param(":bt", bllTransactionDeletion.Keys(vBookTypeFilter)),
                Param(":setl", bllTransactionDeletion.Keys(vSettlementFilter)), Param(":op", bllTransactionDeletion.Keys(vOperation))));
        }
    }
}
