using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllBeneficiaryPOAStock : bllBase
    {
        public bllBeneficiaryPOAStock(modUser user) : base(user)
        {
        }

        // TODO getExchangeDetails (MasterService.getExchangeDetails in MasterService.svc.cs)
        public clsZipFile getExchangeDetails()
        {
            throw new NotImplementedException();
        }

        // TODO getProductMaster (MasterService.getProductMaster in MasterService.svc.cs)
        public clsZipFile getProductMaster(string tcOptionType)
        {
            throw new NotImplementedException();
        }
    }
}
