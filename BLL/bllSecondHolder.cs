using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllSecondHolder : bllBase
    {
        public bllSecondHolder(modUser user) : base(user)
        {
        }

        // TODO getsecondholder (MasterService.getSecondHolder in MasterService.7.svc.cs)
        public clsZipFile getsecondholder(string tcClientCode)
        {
            throw new NotImplementedException();
        }
    }
}
