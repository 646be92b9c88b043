using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllCorporateCtctlDealer : bllBase
    {
        public bllCorporateCtctlDealer(modUser user) : base(user)
        {
        }

        // TODO GetBranchDealerCode (MasterService.getBranchDealerCode in MasterService.2.svc.cs)
        public clsZipFile GetBranchDealerCode()
        {
            throw new NotImplementedException();
        }

        // TODO GetCorporateCTCLDealer (MasterService.GetCorporateCTCLDealer in MasterService.2.svc.cs)
        public clsZipFile GetCorporateCTCLDealer(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SetCorporateCTCLDealer (MasterService.SetCorporateCTCLDealer in MasterService.2.svc.cs)
        public string SetCorporateCTCLDealer(string CTCLGroupCode, string CTCLDealerCode, string CTCLCurrDealerCode, string UserAction)
        {
            throw new NotImplementedException();
        }
    }
}
