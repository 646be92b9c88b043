using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllPoolDetails : bllBase
    {
        public bllPoolDetails(modUser user) : base(user)
        {
        }

        // TODO getPoolDetails (MasterService.getPoolDetails in QweryDataService.cs)
        public clsZipFile getPoolDetails(PoolDetailsparam param)
        {
            throw new NotImplementedException();
        }

        // TODO getPoolDetailsDosfile (MasterService.DOSPoolDetails in QweryDataService.cs)
        public clsZipFile getPoolDetailsDosfile(PoolDetailsparam param)
        {
            throw new NotImplementedException();
        }
    }
}
