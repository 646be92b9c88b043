using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllClientBankAccounts : bllBase
    {
        public bllClientBankAccounts(modUser user) : base(user)
        {
        }

        // TODO UpdateBankDetails (MasterService.UpdateClientBankDetails in MasterService.2.svc.cs)
        public string UpdateBankDetails(ClientBankDetails o, string strGridRows)
        {
            throw new NotImplementedException();
        }

        // TODO getBankNames (MasterService.getBankMaster in MasterService.2.svc.cs)
        public clsZipFile getBankNames()
        {
            throw new NotImplementedException();
        }

        // TODO getClientBankDetails (MasterService.getClientBankDetails in MasterService.2.svc.cs)
        public clsZipFile getClientBankDetails(string strClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO getClients (MasterService.getClients in MasterService.2.svc.cs)
        public clsZipFile getClients(int RecordNumber, string strClientCode, out int TotalCount, out string[] RoleButton)
        {
            TotalCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
