using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllDelSebiPayout : bllBase
    {
        public bllDelSebiPayout(modUser user) : base(user)
        {
        }

        /// <summary>The MTF file's lines (operation|client|scrip|quantity) of the operation, for the exchange's scrips; lcError names the clients not found.</summary>
        public clsZipFile GetSebiMtfdata(string tcExchange, string tcfilename, string tcOperation, ref string lcError)
        {
            DataTable rows = GetDataTable(@"select f[2] clientcode, c.clientname, f[3] scripcode, s.scripname, CAST(f[4] AS numeric) quantity from uploadrows(:f) u
 join scripmaster s on s.scripcode = f[3] and s.exchangecode = :ex left join clientmaster c on c.firmnumber = :firm and c.clientcode = f[2]
 where upper(f[1]) = upper(:op) order by n", Param(":f", bllBeneficiaryupload.FileText(tcfilename)), Param(":ex", tcExchange ?? ""), Param(":firm", User.FirmNumber), Param(":op", tcOperation ?? ""));
            lcError = string.Join(", ", rows.Select("clientname is null").Select(r => "Client " + r["clientcode"] + " not found"));
            return ToZipFile(rows);
        }
    }
}
