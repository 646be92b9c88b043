using System.Linq;
using Model;

namespace BLL
{
    public class bllImportHairCut : bllBase
    {
        public bllImportHairCut(modUser user) : base(user)
        {
        }

        /// <summary>Saves the file's "scrip|name" lines as the exchange's inactive scrips.</summary>
        public string GetImportInactScrip(string tcFilename, string tcExch)
        {
            int loaded = ReadUpload(tcFilename).Sum(f => ExecuteNonQuery("insert into inactivescrip values (:exch, :scrip, :name) on conflict (exchangecode, scripcode) do update set scripname = :name",
                Param(":exch", tcExch ?? ""), Param(":scrip", f[0].Trim()), Param(":name", f.Length > 1 ? f[1].Trim() : "")));
            return loaded + " scrip(s) imported";
        }
    }
}
