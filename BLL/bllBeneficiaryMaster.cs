/*
 * Reads and writes the firm's beneficiary accounts (DP id, DP code, name, client) in
 * beneficiarymaster, and every query and statement is limited to the current user's firm number.
 * The listing, paged and search reads all start from the shared Columns select and add their own
 * joins, filters and ordering. Saves pass SaveByAction the insert, update and delete statements,
 * one shared parameter set and the user's action.
 */
using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBeneficiaryMaster : bllBase
    {
        /// <summary>
        /// Other queries append clauses to this text or splice columns in before its " from", so it
        /// must keep a single " from" and no where clause.
        /// </summary>
        const string Columns = "select b.dpid, b.dpcode, beneficiaryname, clientcode from beneficiarymaster b";

        public bllBeneficiaryMaster(modUser user) : base(user)
        {
        }

        /// <summary>The accounts with the name of their DP (dpmaster).</summary>
        public clsZipFile BeneficiaryMasterDetails()
        {
            // Putting d.dpname before " from" widens the column list. The left join keeps accounts
            // that have no kind 'D' row in dpmaster, with a null DP name.
            return ToZipFile(GetDataTable(Columns.Replace(" from", ", d.dpname from") + " left join dpmaster d on d.firmnumber = b.firmnumber and d.kind = 'D' and d.dpid = b.dpid " +
                "where b.firmnumber = :firm order by b.dpid, b.dpcode", Param(":firm", User.FirmNumber)));
        }

        public string GetBeneficiaryDetails(BeneficiaryMasterParam vBeneficiaryMasterParam, string UserAction)
        {
            BeneficiaryMasterParam b = vBeneficiaryMasterParam;
            // Because of on conflict do nothing, an insert of an existing key leaves the stored
            // name and client as they are instead of failing.
            return SaveByAction("Beneficiary " + b.DpId + " " + b.DpCode, UserAction,
                "insert into beneficiarymaster values (:firm, :id, :code, :name, :client) on conflict do nothing",
                "update beneficiarymaster set beneficiaryname = :name, clientcode = :client where firmnumber = :firm and dpid = :id and dpcode = :code",
                "delete from beneficiarymaster where firmnumber = :firm and dpid = :id and dpcode = :code",
                Param(":firm", User.FirmNumber), Param(":id", b.DpId), Param(":code", b.DpCode), Param(":name", b.BeneficiaryName), Param(":client", b.ClientCode));
        }

        /// <summary>The accounts, or with SearchRecord the one of the DP id and code, paged.</summary>
        public clsZipFile GetBeneficiaryMaster(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcBendpid, string lcBendpcode, string tcOptionType, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType, "Beneficiary Master");
            // When SearchRecord is false, the :search test passes every row of the firm. When it
            // is true, only the account matching both id and code passes, since AND binds before
            // OR.
            return PagedLoad(GetDataTable(Columns + " where firmnumber = :firm and (not :search or dpid = :id and dpcode = :code) order by dpid, dpcode",
                Param(":firm", User.FirmNumber), Param(":search", SearchRecord), Param(":id", lcBendpid), Param(":code", lcBendpcode)), vRecordnumber, AllRecords, out vCount);
        }

        /// <summary>Accounts whose DP id, code or name holds lcSearchstring, of client lcSubString (any when empty).</summary>
        public clsZipFile SearchBeneficiaryMaster(string lcSearchstring, string lcSubString)
        {
            // A null search text or client becomes empty. '%' || '' || '%' then matches every
            // account, and an empty client skips the client test. Matching ignores case and runs
            // over the id, code and name joined by spaces.
            return ToZipFile(GetDataTable(Columns + " where firmnumber = :firm and concat_ws(' ', dpid, dpcode, beneficiaryname) ilike '%' || :text || '%' " +
                "and (:client = '' or clientcode = :client) order by dpid, dpcode", Param(":firm", User.FirmNumber), Param(":text", lcSearchstring ?? ""), Param(":client", lcSubString ?? "")));
        }
    }
}
