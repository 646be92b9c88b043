using Model;

namespace BLL
{
    public class bllSTTAnnexurePrintOut : bllBase
    {
        public bllSTTAnnexurePrintOut(modUser user) : base(user)
        {
        }

        /// <summary>Clients whose code (angle 1: name) starts with the filter; those with e-contracts (contractmode E) only with tnIgnoreconfirm 1.</summary>
        public clsZipFile getSttClientSearch(int tnAngleSelection, string tcFilterString, int tnIgnoreconfirm)
        {
            string column = tnAngleSelection == 1 ? "clientname" : "clientcode";
            return ToZipFile(GetDataTable("select clientcode, clientname, branchcode, contractmode from clientmaster where firmnumber = :firm and " + column + " ilike :filter || '%' " +
                "and (:all or coalesce(contractmode, '') <> 'E') order by " + column, Param(":firm", User?.FirmNumber), Param(":filter", tcFilterString ?? ""), Param(":all", tnIgnoreconfirm == 1)));
        }
    }
}
