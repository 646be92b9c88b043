/*
 * Reads and maintains the postingaccount rows that map a firm's charge codes within a module to an
 * account code and a cash/bank flag. Saving goes through SaveByAction, which is given one insert,
 * one update and one delete statement. Both readers build on the shared Columns query, which
 * filters by the signed-in user's firm and by the module.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllPostingAccountDetails : bllBase
    {
        /// <summary>
        /// Callers extend this with " and ..." conditions or an order clause. Every call must bind
        /// both :firm and :module.
        /// </summary>
        const string Columns = "select chargecode, accountcode, cashbank from postingaccount where firmnumber = :firm and module = :module";

        public bllPostingAccountDetails(modUser user) : base(user)
        {
        }

        public string GetPostAccountDtlUpdate(PostingAccountDetailSC vPostingAccountDetailSC, string UserAction)
        {
            PostingAccountDetailSC p = vPostingAccountDetailSC;
            // A null module is saved as an empty string, which matches the readers, since they
            // also bind a null module as "". The insert uses on conflict do nothing, so adding a
            // charge that already exists leaves the stored row unchanged.
            return SaveByAction("Posting account of " + p.ChargeCode, UserAction,
                "insert into postingaccount values (:firm, :module, :charge, :account, :cb) on conflict do nothing",
                "update postingaccount set accountcode = :account, cashbank = :cb where firmnumber = :firm and module = :module and chargecode = :charge",
                "delete from postingaccount where firmnumber = :firm and module = :module and chargecode = :charge",
                Param(":firm", User.FirmNumber), Param(":module", p.Module ?? ""), Param(":charge", p.ChargeCode), Param(":account", p.AccountCode), Param(":cb", p.CashBank));
        }

        /// <summary>The accounts of the module lcOptionType, or with SearchRecord the charge's, paged.</summary>
        public clsZipFile GetPostingAccount(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcChargeCode, string lcOptionType)
        {
            // With SearchRecord false, "not :search" is true and every charge of the module is
            // returned. With SearchRecord true, only the row whose chargecode equals lcChargeCode
            // is returned.
            return PagedLoad(GetDataTable(Columns + " and (not :search or chargecode = :charge) order by chargecode",
                Param(":firm", User.FirmNumber), Param(":module", lcOptionType ?? ""), Param(":search", SearchRecord), Param(":charge", lcChargeCode ?? "")), vRecordnumber, AllRecords, out vCount);
        }

        /// <summary>The module's accounts; vCBDetail lists its cash and bank accounts, comma-separated.</summary>
        public clsZipFile GetPostingAccountDetail(string tcCallModule, out string vCBDetail)
        {
            DataTable rows = GetDataTable(Columns + " order by chargecode", Param(":firm", User.FirmNumber), Param(":module", tcCallModule ?? ""));
            // Only rows flagged cashbank are included, and duplicates are removed, so two charges
            // that both map to account B01 give "B01" once. With no flagged rows the result is an
            // empty string. A DBNull cashbank value makes the bool cast throw.
            vCBDetail = string.Join(",", rows.Rows.Cast<DataRow>().Where(r => (bool)r["cashbank"]).Select(r => r["accountcode"]).Distinct());
            return ToZipFile(rows);
        }
    }
}
