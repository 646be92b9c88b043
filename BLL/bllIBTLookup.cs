/*
 * Lists the firm's pending inter-branch transfers and approves or rejects one, recording the user.
 */
using Model;

namespace BLL
{
    /// <summary>Inter-branch transfers: status P pending, A approved, R rejected.</summary>
    public class bllIBTLookup : bllBase
    {
        public bllIBTLookup(modUser user) : base(user)
        {
        }

        public clsZipFile GetIBTLookup()
        {
            return ToZipFile(GetDataTable("select ibtid, frombranch, tobranch, clientcode, amount, entrydate from ibtentry where firmnumber = :firm and status = 'P' order by ibtid",
                Param(":firm", User.FirmNumber)));
        }

        public string UpdateIBT(ScIBTLookup vIBT)
        {
            // Only R rejects; any other status, blank included, approves.
            string status = (vIBT.Status ?? "").Trim().ToUpper() == "R" ? "R" : "A";
            // The status = 'P' condition means a second decision on the same entry changes
            // nothing.
            int rows = ExecuteNonQuery("update ibtentry set status = :st, approvedby = :usr where firmnumber = :firm and ibtid = :id and status = 'P'",
                Param(":st", status), Param(":usr", User.UserName), Param(":firm", User.FirmNumber), Param(":id", vIBT.IbtId));
            // Zero rows gives "is not pending", which also covers an id that does not exist.
            return "IBT entry " + vIBT.IbtId + (rows == 0 ? " is not pending" : status == "R" ? " rejected" : " approved");
        }
    }
}
