using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Model;

namespace BLL
{
    public class bllScripSpecificValuation : bllBase
    {
        public bllScripSpecificValuation(modUser user) : base(user)
        {
        }

        /// <summary>Saves the valuations of the uploaded file that fileName names, one a line: client code|scrip code|valuation percentage.</summary>
        public string ImportScripFile(string fileName)
        {
            return Saveclientscripval(ReadUpload(fileName).Select(field => new ScripValuationGrid { ClientCode = field[0].Trim(), ScripCode = field[1].Trim(), Valuation = decimal.Parse(field[2], CultureInfo.InvariantCulture) }).ToList());
        }

        /// <summary>Saves each client's valuation of a scrip, changing one already saved.</summary>
        public string Saveclientscripval(List<ScripValuationGrid> listScrip)
        {
            int saved = 0;
            foreach (ScripValuationGrid row in listScrip)
                saved += ExecuteNonQuery("insert into scripvaluation values (:firm, :client, :scrip, :val) on conflict (firmnumber, clientcode, scripcode) do update set valuation = :val",
                    Param(":firm", User?.FirmNumber), Param(":client", row.ClientCode), Param(":scrip", row.ScripCode), Param(":val", row.Valuation));
            return saved + " scrip valuation(s) saved";
        }

        /// <summary>The firm's valuations, of the client and of the scrip where they are given.</summary>
        public clsZipFile getScripvaluation(ScripSpecificValuationParam param)
        {
            return ToZipFile(GetDataTable("select v.clientcode, c.clientname, v.scripcode, s.scripname, v.valuation from scripvaluation v left join clientmaster c using (firmnumber, clientcode) " +
                "left join scripmaster s using (scripcode) where v.firmnumber = :firm and :client in ('', v.clientcode) and :scrip in ('', v.scripcode) order by 1, 3",
                Param(":firm", User?.FirmNumber), Param(":client", param.ClientCode ?? ""), Param(":scrip", param.ScripCode ?? "")));
        }
    }
}
