using Model;

namespace BLL
{
    public class bllMasterFileTransmission : bllBase
    {
        public bllMasterFileTransmission(modUser user) : base(user)
        {
        }

        /// <summary>The client master file of the branch (blank: all) with the clients added or changed over the dates, as FileType asks (2 XML, else CSV).</summary>
        public clsZipFile GetMasterFileTransmissionUpdate(MasterFileTransmissionPara vMasterFileTransmissionPara)
        {
            MasterFileTransmissionPara p = vMasterFileTransmissionPara;
            return PrintFile(GetDataTable(@"select clientcode, clientname, branchcode, pan, email, mobileno from clientmaster where firmnumber = :firm and (:br = '' or branchcode = :br)
 and coalesce(modifieddate, createddate) between :sd and :ed order by 1", Param(":firm", User.FirmNumber), Param(":br", p.BranchCode ?? ""), Param(":sd", p.FromDate.Date), Param(":ed", p.ToDate.Date)),
                p.FileName, p.FileType, "ClientMaster", null, out string outputType);
        }
    }
}
