using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllReciptExsiting : bllBase
    {
        public bllReciptExsiting(modUser user) : base(user)
        {
        }

        // TODO InsertUpdateReceipt (MasterService.InsertUpdateReceipt in MasterService.8.svc.cs)
        public string InsertUpdateReceipt(string tcCode, string tcDesc, int tnreprocess, int tnhoreprocess, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getReciptExsitingDetails (MasterService.getReciptExsitingDetails in MasterService.8.svc.cs)
        public clsZipFile getReciptExsitingDetails(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
