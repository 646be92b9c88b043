using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllCodeChange : bllBase
    {
        public bllCodeChange(modUser user) : base(user)
        {
        }

        // TODO GetCodeChangeConstraints (MasterService.GetCodeChangeConstraints in MasterService.4.svc.cs)
        public clsZipFile GetCodeChangeConstraints()
        {
            throw new NotImplementedException();
        }

        // TODO GetCodeChangeUpdate (MasterService.GetCodeChangeUpdate in MasterService.4.svc.cs)
        public string GetCodeChangeUpdate(ModClientCodeChange vCodeChangeParam, string OptionName)
        {
            throw new NotImplementedException();
        }
    }
}
