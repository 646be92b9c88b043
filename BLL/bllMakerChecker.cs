/*
 * Lets a checker review unchecked payment vouchers of the user's firm by listing them for a date
 * range, deleting chosen ones, or stamping an uploaded list with the checker's name. Every
 * statement splices in the shared Pending condition, so deletes and updates reach only unchecked
 * payment rows, and each reports how many distinct voucher numbers it touched.
 */
using System;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Payment vouchers (types ending in P, and RTGS) awaiting their checker (ledger.checkedby).</summary>
    public class bllMakerChecker : bllBase
    {
        public bllMakerChecker(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Ends with "and " so that each caller's own condition follows directly.
        /// </summary>
        const string Pending = "firmnumber = :firm and checkedby is null and (vouchertype like '%P' or vouchertype = 'RTGS') and ";

        public clsZipFile PaymentCheckerMaker(DateTime tdEffectiveDate, DateTime tdLastDate, int IncludeFO, int ThisrPartyCheque, string OptioName)
        {
            // With IncludeFO 1, rows whose exchange code ends in FO are kept; otherwise they are
            // dropped, and a null code counts as empty and so is kept. A nonzero ThisrPartyCheque
            // keeps only vouchers whose bank is not registered for that client.
            return ToZipFile(GetDataTable("select voucherno, voucherdate, clientcode, amount, bankcode, chequeno, enteredby from ledger l where " + Pending + "not cashbank and voucherdate between :from and :to and (:fo = 1 or coalesce(exchangecode, '') not like '%FO') " +
                "and (:third = 0 or not exists (select 1 from clientbankaccount b where b.firmnumber = l.firmnumber and b.clientcode = l.clientcode and b.bankcode = l.bankcode)) order by entryid",
                Param(":firm", User.FirmNumber), Param(":from", tdEffectiveDate.Date), Param(":to", tdLastDate.Date), Param(":fo", IncludeFO), Param(":third", ThisrPartyCheque)));
        }

        public string PaymentCheckerMakerDelete(string[] VouchrNumber)
        {
            // A null array binds as empty, so nothing is deleted and the message reads "0
            // voucher(s) deleted".
            return ExecuteScalar("with d as (delete from ledger where " + Pending + "voucherno = any(:nos) returning voucherno) select count(distinct voucherno) from d",
                Param(":firm", User.FirmNumber), Param(":nos", VouchrNumber ?? new string[0])) + " voucher(s) deleted";
        }

        /// <summary>Lines: voucher numbers.</summary>
        public string PaymentMakerCheckerSave(string FileName, string OptionName)
        {
            // Each uploaded line's first field, trimmed, is a voucher number. Numbers that are
            // already checked match nothing and are not counted.
            return ExecuteScalar("with u as (update ledger set checkedby = :usr where " + Pending + "voucherno = any(:nos) returning voucherno) select count(distinct voucherno) from u",
                Param(":firm", User.FirmNumber), Param(":usr", User.UserName), Param(":nos", ReadUpload(FileName).Select(f => f[0].Trim()).ToArray())) + " voucher(s) checked";
        }
    }
}
