/*
 * Lists, adds, edits and deletes the introducers of the login's firm. Both methods scope every
 * statement to User.FirmNumber, and saving passes all three SQL statements to SaveByAction along
 * with UserAction.
 */
using Model;

namespace BLL
{
    public class bllIntroducerMaster : bllBase
    {
        public bllIntroducerMaster(modUser user) : base(user)
        {
        }

        /// <summary>The introducers (with vCourierCode, that one's row).</summary>
        public clsZipFile GetIntroducerMaster(int? vRecordnumber, bool AllRecords, string vCourierCode, string tcOptionType, out int vCount)
        {
            // The single-row switch is on exactly when vCourierCode is non-empty. The rows stay
            // ordered by introducer code, the first column.
            return ViewLoad(GetDataTable("select introducercode, introducername, branchcode, pan, email, mobile, bankcode, bankaccount from introducermaster where firmnumber = :firm order by 1",
                Param(":firm", User?.FirmNumber)), vRecordnumber, AllRecords, !string.IsNullOrEmpty(vCourierCode), vCourierCode, out vCount, out int _);
        }

        public string SetIntroducerMaster(FullIntroducerMaster vIntroducerParam, string UserAction, out string gMessage)
        {
            FullIntroducerMaster i = vIntroducerParam;
            // The insert lists no columns, so the table's column order must match firm, code,
            // name, branch, PAN, email, mobile, bank and account. Because of "on conflict do
            // nothing", adding a code that already exists leaves the stored row as it was. The
            // result is also copied to gMessage.
            return gMessage = SaveByAction("Introducer " + i.IntroducerCode, UserAction,
                "insert into introducermaster values (:firm, :code, :name, :branch, :pan, :email, :mobile, :bank, :account) on conflict do nothing",
                "update introducermaster set introducername = :name, branchcode = :branch, pan = :pan, email = :email, mobile = :mobile, bankcode = :bank, bankaccount = :account " +
                "where firmnumber = :firm and introducercode = :code",
                "delete from introducermaster where firmnumber = :firm and introducercode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", i.IntroducerCode), Param(":name", i.IntroducerName), Param(":branch", i.BranchCode), Param(":pan", i.Pan),
                Param(":email", i.Email), Param(":mobile", i.Mobile), Param(":bank", i.BankCode), Param(":account", i.BankAccount));
        }
    }
}
