/*
 * Loads a firm's banks with the role's button rights, and undoes bank reconciliation for a bank
 * and date range in a single SQL statement.
 */
using System;
using Model;

namespace BLL
{
    public class BLLDeleteBankRecoDet : bllBase
    {
        public BLLDeleteBankRecoDet(modUser user) : base(user)
        {
        }

        public clsZipFile getBankmaster(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Delete Bank Reconciliation");
            return ToZipFile(GetDataTable("select bankcode, bankname from bankmaster where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Unreconciles the bank's rows of the type ('' or A: all) in the dates, deleting their statement lines; tlCMS: Oowncode is a CMS bank.</summary>
        public string DeleteBankReco(bool tlCMS, string FirmNumber, string Oowncode, string TransactionType, DateTime StartDate, DateTime EndDate)
        {
            // u clears reconciled and clearancedate on matching ledger rows and returns their
            // entry ids; d deletes the bankstatement rows with those ids, and PostgreSQL runs a
            // data-modifying CTE even though nothing reads it. With :cms the ledger code comes
            // from cmsbank; no match gives null and touches no rows.
            object rows = ExecuteScalar(@"with u as (update ledger set reconciled = false, clearancedate = null where firmnumber = :firm and reconciled and voucherdate between :sd and :ed
 and :tt in ('', 'A', vouchertype) and clientcode = case when :cms then (select bankcode from cmsbank where firmnumber = :firm and cmsbankcode = :own) else :own end returning entryid),
 d as (delete from bankstatement b using u where b.entryid = u.entryid) select count(*) from u",
                Param(":firm", FirmNumber ?? ""), Param(":sd", StartDate.Date), Param(":ed", EndDate.Date), Param(":tt", TransactionType ?? ""), Param(":cms", tlCMS), Param(":own", Oowncode ?? ""));
            // The count is of unreconciled ledger rows, not deleted statement lines.
            return rows + " deleted";
        }
    }
}
