using System.Data;
using Model;

namespace BLL
{
    public class bllIVRMaster : bllBase
    {
        public bllIVRMaster(modUser user) : base(user)
        {
        }

        /// <summary>The IVR master: the clients with an IVR code, of the user's firm and the commodity firms listed (comma-separated),
        /// with their mobile and default demat account; tcOutputFile / vFileDetail the file (IvrMaster.csv).</summary>
        public clsZipFile GetIvrMasterDetails(string tcCommodityFirmFilter, out string tcOutputFile, out clsZipFile vFileDetail)
        {
            DataTable rows = GetDataTable("select c.firmnumber, c.clientcode, c.clientname, c.ivrcode, c.mobileno, d.dpid, d.beneficiaryid from clientmaster c " +
                "left join clientdpaccount d on d.firmnumber = c.firmnumber and d.clientcode = c.clientcode and d.isdefault " +
                "where coalesce(c.ivrcode, '') <> '' and (c.firmnumber = :firm or c.firmnumber = any(string_to_array(:firms, ','))) order by c.ivrcode, c.firmnumber",
                Param(":firm", User.FirmNumber), Param(":firms", (tcCommodityFirmFilter ?? "").Replace(" ", "")));
            vFileDetail = WriteReportFile(rows.Copy(), "IvrMaster.csv", "IvrMaster.csv", null);
            tcOutputFile = vFileDetail == null ? "" : vFileDetail.ZipName;
            return ToZipFile(rows);
        }
    }
}
