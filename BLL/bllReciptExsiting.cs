/*
 * Keeps the firm's receipt reprocess codes. One method hands SaveByAction an insert, an update and
 * a delete statement together with the user's action; the other lists the codes along with the
 * screen's role buttons.
 */
using Model;

namespace BLL
{
    public class bllReciptExsiting : bllBase
    {
        public bllReciptExsiting(modUser user) : base(user)
        {
        }

        /// <summary>Saves a receipt code with its description and its reprocess and head-office reprocess flags (1 yes, 0 no).</summary>
        public string InsertUpdateReceipt(string tcCode, string tcDesc, int tnreprocess, int tnhoreprocess, string UserAction)
        {
            // The insert names no columns, so its values follow the table order: firm, code,
            // description, reprocess, head-office reprocess. Any conflict makes the insert do
            // nothing.
            return SaveByAction("Receipt code " + tcCode, UserAction,
                "insert into receiptreprocess values (:firm, :code, :descr, :re, :hore) on conflict do nothing",
                "update receiptreprocess set description = :descr, reprocess = :re, horeprocess = :hore where firmnumber = :firm and code = :code",
                "delete from receiptreprocess where firmnumber = :firm and code = :code",
                Param(":firm", User?.FirmNumber), Param(":code", tcCode), Param(":descr", tcDesc), Param(":re", tnreprocess), Param(":hore", tnhoreprocess));
        }

        public clsZipFile getReciptExsitingDetails(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Receipt Reprocess Master");
            return ToZipFile(GetDataTable("select code, description, reprocess, horeprocess from receiptreprocess where firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)));
        }
    }
}
