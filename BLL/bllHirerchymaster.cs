using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllHirerchymaster : bllBase
    {
        public bllHirerchymaster(modUser user) : base(user)
        {
        }

        // TODO GetStateAccDetails (MasterService.GetStateAccDetails in MasterService.8.svc.cs)
        public clsZipFile GetStateAccDetails(int? RecordNum, bool AllRecords, string tcOptionType, string tcOptionName, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetStateGstAccDet (MasterService.GetStateGstAccDet in MasterService.8.svc.cs)
        public clsZipFile GetStateGstAccDet(string tcMainstring)
        {
            throw new NotImplementedException();
        }

        // TODO SaveStateGstAcc (MasterService.SaveStateGstAcc in MasterService.8.svc.cs)
        public string SaveStateGstAcc(modStateGstAcc param)
        {
            throw new NotImplementedException();
        }
    }
}
