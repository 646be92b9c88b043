/*
 * Lists the current firm's market rates between two dates, joined to the scrip name, optionally
 * narrowed by a scrip prefix, and returns them as a zipped table.
 */
using System;
using Model;

namespace BLL
{
    public class bllMarketRate : bllBase
    {
        public bllMarketRate(modUser user) : base(user) { }

        /// <summary>Scrips whose code (angle 1: name) starts with tcScripfilter.</summary>
        public clsZipFile getMarketRate(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, string tcScripfilter)
        {
            // With :a = 1 the prefix is matched against scripname, otherwise against scripcode.
            // ilike makes the match case-insensitive, and a null or empty filter becomes '%' so
            // every rate in the range matches.
            return ToZipFile(GetDataTable(@"select m.*, scripname from marketrate m left join scripmaster using (scripcode) where firmnumber = :firm and ratedate between :d1 and :d2
 and (case when :a = 1 then scripname else scripcode end) ilike :f || '%' order by ratedate, scripcode", Param(":firm", User.FirmNumber), Param(":d1", tdStartdate), Param(":d2", tdEnddate),
                Param(":a", tnAngleselection), Param(":f", tcScripfilter ?? "")));
        }
    }
}
