/*
 * Lists the firm's team leaders through the shared view loader and adds, edits or deletes one
 * according to the requested action.
 */
using Model;

namespace BLL
{
    public class bllTeamLeaderMaster : bllBase
    {
        public bllTeamLeaderMaster(modUser user) : base(user)
        {
        }

        /// <summary>The team leaders (with vCourierCode, that one's row).</summary>
        public clsZipFile GetTeamLeaderMaster(int? vRecordnumber, bool AllRecords, string vCourierCode, string tcOptionType, out int vCount)
        {
            // The code goes to ViewLoad with a flag that is true only when the code is non-empty;
            // rows come ordered by team leader code.
            return ViewLoad(GetDataTable("select teamleadercode, teamleadername, branchcode, email, mobile from teamleadermaster where firmnumber = :firm order by 1",
                Param(":firm", User?.FirmNumber)), vRecordnumber, AllRecords, !string.IsNullOrEmpty(vCourierCode), vCourierCode, out vCount, out int _);
        }

        public string SetTeamLeaderMaster(FullTeamLederMaster vTeamLeaderMasterParam, string UserAction, out string gMessage)
        {
            FullTeamLederMaster t = vTeamLeaderMasterParam;
            // The key is firm and team leader code, so an edit rewrites the name, branch, email
            // and mobile. gMessage and the return value carry the same message.
            return gMessage = SaveByAction("Team leader " + t.TeamLeaderCode, UserAction,
                "insert into teamleadermaster values (:firm, :code, :name, :branch, :email, :mobile) on conflict do nothing",
                "update teamleadermaster set teamleadername = :name, branchcode = :branch, email = :email, mobile = :mobile where firmnumber = :firm and teamleadercode = :code",
                "delete from teamleadermaster where firmnumber = :firm and teamleadercode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", t.TeamLeaderCode), Param(":name", t.TeamLeaderName), Param(":branch", t.BranchCode),
                Param(":email", t.Email), Param(":mobile", t.Mobile));
        }
    }
}
