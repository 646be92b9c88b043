using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllEkycHelperfile : bllBase
    {
        public bllEkycHelperfile(modUser user) : base(user)
        {
        }

        // TODO GetEkychelperfile (MasterService.GetEkychelperfile in MasterService.cs)
        public clsZipFile GetEkychelperfile()
        {
            throw new NotImplementedException();
        }

        // TODO saveEkychelperfiledetails (MasterService.saveEkychelperfiledetails in MasterService.cs)
        public string saveEkychelperfiledetails(Ekychelperfiledetails param)
        {
            throw new NotImplementedException();
        }
    }
}
