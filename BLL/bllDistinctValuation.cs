using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllDistinctValuation : bllBase
    {
        public bllDistinctValuation(modUser user) : base(user)
        {
        }

        // TODO GetDistinctValuation (MasterService.GetDistinctValuation in MasterService.2.svc.cs)
        public clsZipFile GetDistinctValuation(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO UpDelDistinctValuation (MasterService.UpDelDistinctValuation in MasterService.2.svc.cs)
        public string UpDelDistinctValuation(string UpdatingString, string ROWID)
        {
            throw new NotImplementedException();
        }
    }
}
