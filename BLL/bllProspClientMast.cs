/*
 * Maintains the firm's prospect clients in prospectclient through SaveByAction. It also lists them
 * with their branch names and the user's role buttons for the screen.
 */
using Model;

namespace BLL
{
    public class bllProspClientMast : bllBase
    {
        public bllProspClientMast(modUser user) : base(user)
        {
        }

        public string ExProcProsClientMast(ProspClientMastParam vGetProcPrClientParam, string UserAction)
        {
            var o = vGetProcPrClientParam;
            // The insert has no column list, so the binds must follow the table order: firm, code,
            // name, branch, mobile, email. An existing code is left unchanged.
            return SaveByAction("Prospect " + o.ProspectCode, UserAction,
                "insert into prospectclient values (:firm, :code, :name, :branch, :mobile, :email) on conflict do nothing",
                "update prospectclient set prospectname = :name, branchcode = :branch, mobile = :mobile, email = :email where firmnumber = :firm and prospectcode = :code",
                "delete from prospectclient where firmnumber = :firm and prospectcode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", o.ProspectCode), Param(":name", o.ProspectName), Param(":branch", o.BranchCode), Param(":mobile", o.Mobile), Param(":email", o.Email));
        }

        public clsZipFile getProspClientDetails(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Prospect Client Master");
            // The left join keeps prospects whose branch is missing from branchmaster; their
            // branchname comes back null.
            return ToZipFile(GetDataTable("select p.prospectcode, p.prospectname, p.branchcode, b.branchname, p.mobile, p.email from prospectclient p " +
                "left join branchmaster b using (firmnumber, branchcode) where p.firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)));
        }
    }
}
