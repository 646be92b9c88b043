using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBeneficiaryIDMap : bllBase
    {
        public bllBeneficiaryIDMap(modUser user) : base(user)
        {
        }

        // TODO SetBeneFiciaryIDMap (MasterService.SetBeneFiciaryIDMap in MasterService.8.svc.cs)
        public string SetBeneFiciaryIDMap(string ExchangeCode, string BranchCode, string DPID, string DPCODE)
        {
            throw new NotImplementedException();
        }

        // TODO getExchangesBranch (MasterService.getExchangesBranch in MasterService.8.svc.cs)
        public clsZipFile getExchangesBranch()
        {
            throw new NotImplementedException();
        }
    }
}
