/*
 * Keeps the firm's relationship managers. The getter lists them through ViewLoad, and the setter
 * hands SaveByAction the insert, update and delete statements and returns its message.
 */
using Model;

namespace BLL
{
    public class bllRelationshipMaster : bllBase
    {
        public bllRelationshipMaster(modUser user) : base(user)
        {
        }

        /// <summary>The relationship managers (with vCourierCode, that one's row).</summary>
        public clsZipFile GetRelationshipMaster(int? vRecordnumber, bool AllRecords, string vCourierCode, string tcOptionType, out int vCount)
        {
            // A non-empty vCourierCode goes to ViewLoad with its flag set, and ViewLoad's last out
            // value is dropped.
            return ViewLoad(GetDataTable("select rmcode, rmname, branchcode, email, mobile from relationshipmaster where firmnumber = :firm order by 1",
                Param(":firm", User?.FirmNumber)), vRecordnumber, AllRecords, !string.IsNullOrEmpty(vCourierCode), vCourierCode, out vCount, out int _);
        }

        public string SetRelationshipMaster(GetRelationshipMaster vRelationshipMasterParam, string UserAction, out string gMessage)
        {
            GetRelationshipMaster r = vRelationshipMasterParam;
            // Insert values follow the table order firm, code, name, branch, email, mobile, and
            // any conflict makes the insert do nothing. The message is both returned and set in
            // gMessage.
            return gMessage = SaveByAction("Relationship manager " + r.RmCode, UserAction,
                "insert into relationshipmaster values (:firm, :code, :name, :branch, :email, :mobile) on conflict do nothing",
                "update relationshipmaster set rmname = :name, branchcode = :branch, email = :email, mobile = :mobile where firmnumber = :firm and rmcode = :code",
                "delete from relationshipmaster where firmnumber = :firm and rmcode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", r.RmCode), Param(":name", r.RmName), Param(":branch", r.BranchCode),
                Param(":email", r.Email), Param(":mobile", r.Mobile));
        }
    }
}
