using Model;

namespace BLL
{
    public class BLLNCDClientBen : bllBase
    {
        public BLLNCDClientBen(modUser user) : base(user)
        {
        }

        /// <summary>The demat accounts of clients holding NCDs (ISIN security type NCD): per account and scrip the net demat quantity.</summary>
        public clsZipFile getNCDClientBen()
        {
            return ToZipFile(GetDataTable(@"select d.clientcode, c.clientname, d.dpid, d.beneficiaryid, d.scripcode, s.isin, sum(case d.trantype when 'I' then d.quantity else -d.quantity end) quantity
  from dematinout d join clientmaster c using (firmnumber, clientcode) join scripmaster s on s.scripcode = d.scripcode join isinmaster i on i.isin = s.isin
 where d.firmnumber = :firm and i.securitytype ilike 'NCD%' group by 1, 2, 3, 4, 5, 6 having sum(case d.trantype when 'I' then d.quantity else -d.quantity end) > 0 order by 1, 5",
                Param(":firm", User.FirmNumber)));
        }
    }
}
