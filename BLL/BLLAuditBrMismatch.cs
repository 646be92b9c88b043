/*
 * Finds and fixes clients whose trades carry a branch other than their master branch. The report
 * counts mismatched trades per client and branch pair. The save aligns both the client master and
 * the trades to the branch given in an uploaded file.
 */
using System.Linq;
using Model;

namespace BLL
{
    public class BLLAuditBrMismatch : bllBase
    {
        public BLLAuditBrMismatch(modUser user) : base(user)
        {
        }

        /// <summary>Clients' trades with a branch other than the client's.</summary>
        public clsZipFile getAuditBranch()
        {
            // "is distinct from" also counts a trade as mismatched when only one of the two
            // branches is null.
            return ToZipFile(GetDataTable(@"select t.clientcode, c.branchcode masterbranch, t.branchcode tradebranch, count(*) trades
 from trades t join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode
 where t.firmnumber = :firm and t.branchcode is distinct from c.branchcode group by 1, 2, 3 order by 1, 3", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Each line of the file (client|branch) sets the client's branch on its master and trades.</summary>
        public bool SaveAuditBranch(string tcBrMisMatchFile)
        {
            // Lines with fewer than two fields are ignored, and rows already on the given branch
            // are left alone. The method returns true when any line changed at least one row.
            return ReadUpload(tcBrMisMatchFile).Where(f => f.Length > 1).Sum(f => ExecuteNonQuery(@"update clientmaster set branchcode = :br, modifieddate = current_date
 where firmnumber = :firm and clientcode = :cl and branchcode is distinct from :br;
 update trades set branchcode = :br where firmnumber = :firm and clientcode = :cl and branchcode is distinct from :br", Param(":br", f[1].Trim()), Param(":firm", User.FirmNumber), Param(":cl", f[0].Trim()))) > 0;
        }
    }
}
