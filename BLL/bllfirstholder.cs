using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllfirstholder : bllBase
    {
        public bllfirstholder(modUser user) : base(user)
        {
        }

        // TODO getfirstholder (MasterService.getFirstHolder in MasterService.7.svc.cs)
        public clsZipFile getfirstholder(string tcClientCode)
        {
            throw new NotImplementedException();
        }
    }
}
