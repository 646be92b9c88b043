using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllCustodian : bllBase
    {
        public bllCustodian(modUser user) : base(user)
        {
        }

        // TODO ExProcCustdionMast (MasterService.ExProcCustdionMast in MasterService.3.svc.cs)
        public string ExProcCustdionMast(CustodianParam vGetProcCustodianParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getClientList (MasterService.getClientList in MasterService.3.svc.cs)
        public clsZipFile getClientList(string tcMainstring)
        {
            throw new NotImplementedException();
        }

        // TODO getCustodian (MasterService.getCustodian in MasterService.3.svc.cs)
        public clsZipFile getCustodian(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
