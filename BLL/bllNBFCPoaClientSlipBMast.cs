using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllNBFCPoaClientSlipBMast : bllBase
    {
        public bllNBFCPoaClientSlipBMast(modUser user) : base(user)
        {
        }

        // TODO ExProcNbfcpoaSlipMast (MasterService.ExProcNbfcpoaSlipMast in MasterService.3.svc.cs)
        public string ExProcNbfcpoaSlipMast(getNBFCpoaslipParam vGetProcsNbfcpoaParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getClientMaster (MasterService.getClientMaster in MasterService.3.svc.cs)
        public clsZipFile getClientMaster(string tcMainstring)
        {
            throw new NotImplementedException();
        }

        // TODO getNBFCPoaClientSlipBookMaster (MasterService.getNBFCPoaClientSlipBookMaster in MasterService.3.svc.cs)
        public clsZipFile getNBFCPoaClientSlipBookMaster(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
