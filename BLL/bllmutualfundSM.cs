using System;
using Model;

namespace BLL
{
    public class bllmutualfundSM : bllBase
    {
        public bllmutualfundSM(modUser user) : base(user)
        {
        }

        /// <summary>The exchanges the scrip is listed on: the scrips sharing its ISIN, with their exchange.</summary>
        public clsZipFile getMFscripexchange(modmutualfundSM vmutualfsm)
        {
            return ToZipFile(GetDataTable("select s.scripcode, s.scripname, s.isin, s.exchangecode, e.exchangename from scripmaster m join scripmaster s on s.isin = m.isin " +
                "left join exchangemaster e on e.exchangecode = s.exchangecode where m.scripcode = :scrip order by s.exchangecode", Param(":scrip", vmutualfsm.ScripCode)));
        }

        // TODO getregofsec (MasterService.getregofsec in QweryDataService.cs)
        public clsZipFile getregofsec(DateTime tdStartDate, DateTime tdEndDate, string tcStartclientcode, string tcEndclientcode, string tcClientfilter, int tnAngleselection, string tcFirmfilter, string tcoptname, int tnEntireProduct, string tcProductfilter, out string lcuccrecofile)
        {
            lcuccrecofile = default(string);
            throw new NotImplementedException();
        }
    }
}
