using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllRequestProcessMaster : bllBase
    {
        public bllRequestProcessMaster(modUser user) : base(user)
        {
        }

        // TODO GetData (MasterService.Getdata in MasterService.8.svc.cs)
        public clsZipFile GetData()
        {
            throw new NotImplementedException();
        }

        // TODO InsertRequestprocMas (MasterService.InsertRequestprocMas in MasterService.8.svc.cs)
        public string InsertRequestprocMas(ProcessMasterSC _lstobj, string tcFirmNumber, string useraction)
        {
            throw new NotImplementedException();
        }

        // TODO RoleCheck (MasterService.RoleCheckforReqprocmast in MasterService.8.svc.cs)
        public string[] RoleCheck(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
