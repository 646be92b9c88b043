using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllVoucharSeriesMaster : bllBase
    {
        public bllVoucharSeriesMaster(modUser user) : base(user)
        {
        }

        // TODO ExProcVovSeriesMast (MasterService.GetExProcVovSeriesMast in MasterService.2.svc.cs)
        public string ExProcVovSeriesMast(GetVoucharSeriesParam vGetProcVovSeriesMastExeParm, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getClientlisttable (MasterService.getClientlisttable in MasterService.2.svc.cs)
        public clsZipFile getClientlisttable(string lcBankcode)
        {
            throw new NotImplementedException();
        }

        // TODO getVovSeriesMaster (MasterService.getVovSeriesMaster in MasterService.2.svc.cs)
        public clsZipFile getVovSeriesMaster(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
