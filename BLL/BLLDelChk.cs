using System.Linq;
using Model;

namespace BLL
{
    public class BLLDelChk : bllBase
    {
        public BLLDelChk(modUser user) : base(user)
        {
        }

        /// <summary>The file's "client|flag" lines: Y, 1 or true makes the client active, anything else inactive.</summary>
        public string SaveActiveflag(string lcFileName)
        {
            int saved = ReadUpload(lcFileName).Where(f => f.Length > 1).Sum(f => ExecuteNonQuery("update clientmaster set active = :on, modifieddate = current_date where firmnumber = :firm and clientcode = :c",
                Param(":on", new[] { "Y", "1", "TRUE" }.Contains(f[1].Trim().ToUpper())), Param(":firm", User.FirmNumber), Param(":c", f[0].Trim())));
            return saved + " active flag(s) saved";
        }
    }
}
