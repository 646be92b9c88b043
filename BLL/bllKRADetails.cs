using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllKRADetails : bllBase
    {
        public bllKRADetails(modUser user) : base(user)
        {
        }

        // TODO getKRALookup (MasterService.getKRALookup in MasterService.7.svc.cs)
        public clsZipFile getKRALookup()
        {
            throw new NotImplementedException();
        }
    }
}
