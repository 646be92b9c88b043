using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllClientGlobalOption : bllBase
    {
        public bllClientGlobalOption(modUser user) : base(user)
        {
        }

        // TODO getClientGlobalDetails (MasterService.getClientGlobalOption in MasterService.6.svc.cs)
        public clsZipFile getClientGlobalDetails(string OptionName, out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getclientglobalupdate (MasterService.GetGlobalOptUpdate in MasterService.6.svc.cs)
        public string getclientglobalupdate(CliGlobalOptionParam vGlobalParam, string UserAction)
        {
            throw new NotImplementedException();
        }
    }
}
