/*
 * Reads and maintains two firm-scoped tables: paymentdetermination, which maps a branch or
 * head-office code to a bank, and exceptionaldealerbranch, which holds from-branch and to-branch
 * pairs with a validity date. The grid loads pair PagedLoad with the role buttons of the option
 * type. The print file and the search reuse the Payments query. Changes pass an insert, an update
 * and a delete statement to SaveByAction with the same binds. Every query binds :firm to the
 * user's firm number.
 */
using System;
using Model;

namespace BLL
{
    /// <summary>Payment determination (the bank a branch or the head office pays from) and exceptional dealer branches.</summary>
    public class bllPaymentDetermination : bllBase
    {
        /// <summary>
        /// Ends with the firm condition, so callers append "and ..." filters or "order by". The
        /// left join keeps determinations whose bank code has no bankmaster row; their bankname is
        /// null.
        /// </summary>
        const string Payments = "select p.branchcode, p.bankcode, b.bankname from paymentdetermination p left join bankmaster b on b.firmnumber = p.firmnumber and b.bankcode = p.bankcode where p.firmnumber = :firm";

        public bllPaymentDetermination(modUser user) : base(user)
        {
        }

        public clsZipFile GetExceptionalDealerBranch(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            // A blank or null option type falls back to the screen name for the role buttons.
            RoleButton = RoleButtons(string.IsNullOrWhiteSpace(tcOptionType) ? "ExceptionalDealerBranch" : tcOptionType);
            return PagedLoad(GetDataTable("select frombranch, tobranch, validitydate from exceptionaldealerbranch where firmnumber = :firm order by frombranch, tobranch", Param(":firm", User?.FirmNumber)),
                RecordNum, AllRecords, out count);
        }

        public clsZipFile GetPaymentDetermination(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            RoleButton = RoleButtons(string.IsNullOrWhiteSpace(tcOptionType) ? "PaymentDetermination" : tcOptionType);
            return PagedLoad(GetDataTable(Payments + " order by p.branchcode", Param(":firm", User?.FirmNumber)), RecordNum, AllRecords, out count);
        }

        /// <summary>Adds, changes (the validity date) or deletes the from-branch and to-branch pair.</summary>
        public string SetExceptionalDealerBranch(string FromBranch, string ToBranch, DateTime ValidityDate, string UserAction)
        {
            // The insert names no columns, so the table's column order must be firm, from-branch,
            // to-branch, validity date. With "on conflict do nothing", adding an existing pair
            // inserts nothing. The validity date is bound without its time of day.
            return SaveByAction("Branch " + FromBranch + " to " + ToBranch, UserAction, "insert into exceptionaldealerbranch values (:firm, :from, :to, :valid) on conflict do nothing",
                "update exceptionaldealerbranch set validitydate = :valid where firmnumber = :firm and frombranch = :from and tobranch = :to",
                "delete from exceptionaldealerbranch where firmnumber = :firm and frombranch = :from and tobranch = :to",
                Param(":firm", User?.FirmNumber), Param(":from", FromBranch), Param(":to", ToBranch), Param(":valid", ValidityDate.Date));
        }

        /// <summary>Adds, changes (the bank) or deletes the branch or head-office code's bank.</summary>
        public string SetPaymentDetermiantion(string BranchHOCode, string BankCode, string UserAction)
        {
            // Adding a code that already has a row inserts nothing and leaves its bank unchanged;
            // only the update action changes the bank.
            return SaveByAction("Payment determination of " + BranchHOCode, UserAction, "insert into paymentdetermination values (:firm, :branch, :bank) on conflict do nothing",
                "update paymentdetermination set bankcode = :bank where firmnumber = :firm and branchcode = :branch",
                "delete from paymentdetermination where firmnumber = :firm and branchcode = :branch",
                Param(":firm", User?.FirmNumber), Param(":branch", BranchHOCode), Param(":bank", BankCode));
        }

        public clsZipFile getBranchCodes()
        {
            return ToZipFile(GetDataTable("select branchcode, branchname from branchmaster where firmnumber = :firm order by branchcode", Param(":firm", User?.FirmNumber)));
        }

        public clsZipFile getPaymentDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName)
        {
            // The header's three names follow the three columns of Payments in order.
            return PrintFile(GetDataTable(Payments + " order by p.branchcode", Param(":firm", User?.FirmNumber)), tcOutputFileName, 1, "PaymentDetermination", "Branch/HO Code,Bank Code,Bank Name", out _, tcCompnayName, tnNoOfCopies);
        }

        public clsZipFile getPaymentSearch(string lcSearchFilter)
        {
            // The filter is wrapped in % and matched with ilike, so it matches any
            // case-insensitive substring of the branch code, bank code or bank name; for example
            // "12" matches branch "B120". A null filter becomes "%%".
            return ToZipFile(GetDataTable(Payments + " and (p.branchcode ilike :f or p.bankcode ilike :f or b.bankname ilike :f) order by p.branchcode",
                Param(":firm", User?.FirmNumber), Param(":f", "%" + lcSearchFilter + "%")));
        }
    }
}
