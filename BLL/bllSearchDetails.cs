using Model;

namespace BLL
{
    public class bllSearchDetails : bllBase
    {
        public bllSearchDetails(modUser user) : base(user)
        {
        }

        /// <summary>Cash and bank vouchers (their cash/bank rows) whose number, account, cheque or narration holds the filter, in the branch ('' all).</summary>
        public clsZipFile CashBankPay(string vFilter, string vBranchCode)
        {
            return ToZipFile(GetDataTable("select voucherno, vouchertype, voucherdate, clientcode as cashbankcode, -amount as amount, chequeno, branchcode, narration from ledger " +
                "where firmnumber = :firm and cashbank and (:branch = '' or branchcode = :branch) " +
                "and upper(concat_ws(' ', voucherno, clientcode, chequeno, narration)) like '%' || upper(:filter) || '%' order by voucherdate, voucherno",
                Param(":firm", User.FirmNumber), Param(":branch", vBranchCode ?? ""), Param(":filter", vFilter ?? "")));
        }
    }
}
