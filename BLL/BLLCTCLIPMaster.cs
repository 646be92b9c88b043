/*
 * Maintains the IP addresses registered to CTCL branches of the user's firm and lists them with
 * their branch names.
 */
using Model;

namespace BLL
{
    public class BLLCTCLIPMaster : bllBase
    {
        public BLLCTCLIPMaster(modUser user) : base(user)
        {
        }

        /// <summary>Adds the IP for the branch, moves it to the branch (change) or deletes it, by tcAction.</summary>
        public string SaveCTCLIPMast(string tcOptionName, string tcAction, string tcIpAddr, string tcBranchCode)
        {
            // An IP is identified by firm and address only. A change therefore moves it to
            // tcBranchCode, a delete ignores the branch, and adding an address that conflicts does
            // nothing.
            return SaveByAction("CTCL IP " + tcIpAddr, tcAction, "insert into ctclip values (:firm, :branch, :ip) on conflict do nothing",
                "update ctclip set branchcode = :branch where firmnumber = :firm and ipaddress = :ip",
                "delete from ctclip where firmnumber = :firm and ipaddress = :ip",
                Param(":firm", User?.FirmNumber), Param(":branch", tcBranchCode), Param(":ip", tcIpAddr));
        }

        public clsZipFile getCTCLIPMaster(string tcOptionName)
        {
            // IPs whose branch is missing from branchmaster are still listed, with a null name.
            return ToZipFile(GetDataTable("select i.branchcode, b.branchname, i.ipaddress from ctclip i left join branchmaster b on b.firmnumber = i.firmnumber " +
                "and b.branchcode = i.branchcode where i.firmnumber = :firm order by 1, 3", Param(":firm", User?.FirmNumber)));
        }
    }
}
