using Model;

namespace BLL
{
    public class bllRequestProcessMaster : bllBase
    {
        public bllRequestProcessMaster(modUser user) : base(user)
        {
        }

        public clsZipFile GetData()
        {
            return ToZipFile(GetDataTable("select processcode, processname from requestprocess where firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)));
        }

        /// <summary>Adds, changes or deletes (by useraction) a request process of firm tcFirmNumber (the user's firm when none is given).</summary>
        public string InsertRequestprocMas(ProcessMasterSC _lstobj, string tcFirmNumber, string useraction)
        {
            return SaveByAction("Request process " + _lstobj.ProcessCode, useraction,
                "insert into requestprocess values (:firm, :code, :name) on conflict do nothing",
                "update requestprocess set processname = :name where firmnumber = :firm and processcode = :code",
                "delete from requestprocess where firmnumber = :firm and processcode = :code",
                Param(":firm", string.IsNullOrWhiteSpace(tcFirmNumber) ? User?.FirmNumber : tcFirmNumber), Param(":code", _lstobj.ProcessCode), Param(":name", _lstobj.ProcessName));
        }

        /// <summary>The user's rights on the Request Process Master screen, both returned and in RoleButton.</summary>
        public string[] RoleCheck(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Request Process Master");
            return RoleButton;
        }
    }
}
