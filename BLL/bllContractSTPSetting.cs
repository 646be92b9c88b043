using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllContractSTPSetting : bllBase
    {
        public bllContractSTPSetting(modUser user) : base(user)
        {
        }

        // TODO GetContractSTPDetails (MasterService.GetContractSTPSetting in MasterService.6.svc.cs)
        public clsZipFile GetContractSTPDetails(int? vRecordnumber, bool AllRecords, string cclientcode, out int vCount, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetContractStpDetails (MasterService.GetContractSTPDetails in MasterService.6.svc.cs)
        public string GetContractStpDetails(ClientContractSTPParam vAddressParam)
        {
            throw new NotImplementedException();
        }
    }
}
