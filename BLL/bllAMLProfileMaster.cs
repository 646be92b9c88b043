/*
 * Maintains the AML profile table: a paged list, a single add, change or delete that then returns
 * the row, and a printed listing.
 */
using Model;

namespace BLL
{
    public class bllAMLProfileMaster : bllBase
    {
        /// <summary>
        /// The trailing space lets the order or where clause be appended directly.
        /// </summary>
        const string Rows = "select profilecode, description, risklevel from amlprofile ";

        public bllAMLProfileMaster(modUser user) : base(user)
        {
        }

        public clsZipFile GetbllAMLLoad(int? RecordNum, bool AllRecords, string tcCalledFor, out int count, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcCalledFor, "AML Profile");
            // PagedLoad pages the full ordered list and reports the total through count.
            return PagedLoad(GetDataTable(Rows + "order by profilecode"), RecordNum, AllRecords, out count);
        }

        /// <summary>Adds, changes or deletes (by UserAction) the profile; gives its row as it then stands (null once deleted).</summary>
        public clsZipFile GetbllAMLProfileOpr(GetAMLProfileCode vAMLParam, string UserAction)
        {
            // A → 0 (insert), E → 1 (update), D → 2 (delete). Any other letter gives −1, and
            // nothing is written.
            int action = "AED".IndexOf(UserActionOf(UserAction));
            if (action >= 0)
                ExecuteNonQuery(new[] { "insert into amlprofile values (:code, :descr, :risk) on conflict do nothing",
                    "update amlprofile set description = :descr, risklevel = :risk where profilecode = :code", "delete from amlprofile where profilecode = :code" }[action],
                    Param(":code", vAMLParam.ProfileCode), Param(":descr", vAMLParam.Description), Param(":risk", vAMLParam.RiskLevel));
            // The row is read back after the write. Adding an existing code changes nothing, so
            // the old row comes back; after a delete, no row comes back.
            return ToZipFile(GetDataTable(Rows + "where profilecode = :code", Param(":code", vAMLParam.ProfileCode)));
        }

        public clsZipFile getAMLDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName)
        {
            // Prints the whole list under the header "Profile Code,Description,Risk Level".
            return PrintFile(GetDataTable(Rows + "order by profilecode"), tcOutputFileName, 1, "AMLProfile", "Profile Code,Description,Risk Level", out _, tcCompnayName, tnNoOfCopies);
        }
    }
}
