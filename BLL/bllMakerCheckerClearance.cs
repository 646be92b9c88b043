/*
 * Approves or deletes journal vouchers that are waiting for a second person, and lists them. The
 * shared Pending filter stops users from clearing vouchers they entered themselves.
 */
using Model;

namespace BLL
{
    public class bllMakerCheckerClearance : bllBase
    {
        public bllMakerCheckerClearance(modUser user) : base(user)
        {
        }

        const string Pending = " where firmnumber = :firm and vouchertype = 'JV' and makerpending and coalesce(enteredby, '') <> :usr";

        public string InsertMakerChecker(int indeleteanswer, string icjvdetail)
        {
            // icjvdetail is a comma list with its spaces stripped, so "JV1, JV2" matches JV1 and
            // JV2. The count returned is ledger rows, not vouchers.
            int rows = ExecuteNonQuery((indeleteanswer == 1 ? "delete from ledger" : "update ledger set makerpending = false") + Pending + " and voucherno = any(string_to_array(:nos, ','))",
                Param(":firm", User?.FirmNumber), Param(":usr", User?.UserName), Param(":nos", (icjvdetail ?? "").Replace(" ", "")));
            return rows + " JV row(s) " + (indeleteanswer == 1 ? "deleted" : "approved");
        }

        public clsZipFile getJVCheckerMakerData(modMakerCheckerClearanceparam param)
        {
            return ToZipFile(GetDataTable("select voucherno, voucherdate, clientcode, amount, narration, enteredby from ledger" + Pending + " and voucherdate between :fd and :td order by voucherno, entryid",
                Param(":firm", User?.FirmNumber), Param(":usr", User?.UserName), Param(":fd", param.FromDate.Date), Param(":td", param.ToDate.Date)));
        }
    }
}
