using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllCategoryMaster : bllBase
    {
        public bllCategoryMaster(modUser user) : base(user)
        {
        }

        // TODO InsertUpdateAppPerson (MasterService.InsertUpdateAppPerson in MasterService.cs)
        public string InsertUpdateAppPerson(int Noptionprovider, string Cregionhead, string Crmchead, string Cceohead, string Cstockhead, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO InsertUpdateChqRetMaster (MasterService.InsertUpdateChqRetMaster in MasterService.cs)
        public string InsertUpdateChqRetMaster(string returncode, string statusI, string statusII, string statusIII, string Finalstatus, int DefaultStatus, string UserAction)
        {
            throw new NotImplementedException();
        }
    }
}
