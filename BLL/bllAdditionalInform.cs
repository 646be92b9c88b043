using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllAdditionalInform : bllBase
    {
        public bllAdditionalInform(modUser user) : base(user)
        {
        }

        // TODO getAdditionalInformation (MasterService.getAdditionalInform in MasterService.7.svc.cs)
        public clsZipFile getAdditionalInformation(string tcClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO getKRAAdditionalGrid (MasterService.getAddnlGridLookup in MasterService.7.svc.cs)
        public clsZipFile getKRAAdditionalGrid()
        {
            throw new NotImplementedException();
        }
    }
}
