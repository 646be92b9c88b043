using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllSearchData : bllBase
    {
        public bllSearchData(modUser user) : base(user)
        {
        }

        // TODO getSeachDetail (MasterService.getSearchMasterDetail in MasterService.7.svc.cs)
        public clsZipFile getSeachDetail(string lcfilter)
        {
            throw new NotImplementedException();
        }
    }
}
