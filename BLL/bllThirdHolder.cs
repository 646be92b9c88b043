using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllThirdHolder : bllBase
    {
        public bllThirdHolder(modUser user) : base(user)
        {
        }

        // TODO getThirdholder (MasterService.getThirdHolder in MasterService.7.svc.cs)
        public clsZipFile getThirdholder(string tcClientCode)
        {
            throw new NotImplementedException();
        }
    }
}
