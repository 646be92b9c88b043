using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllMasterCreation : bllBase
    {
        public bllMasterCreation(modUser user) : base(user)
        {
        }

        // TODO getClientCount (MasterService.getClientCount in MasterService.7.svc.cs)
        public clsZipFile getClientCount(int? CurrentRecord, bool AllRecords, out int Count)
        {
            Count = default(int);
            throw new NotImplementedException();
        }

        // TODO getClientMaster (MasterService.clientMaster in MasterService.7.svc.cs)
        public clsZipFile getClientMaster(string tcClientCode)
        {
            throw new NotImplementedException();
        }
    }
}
