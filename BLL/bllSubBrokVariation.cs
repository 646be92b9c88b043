using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllSubBrokVariation : bllBase
    {
        public bllSubBrokVariation(modUser user) : base(user)
        {
        }

        // TODO GetSubBrokVarUpdate (MasterService.GetSubBrokVariation in MasterService.8.svc.cs)
        public string GetSubBrokVarUpdate(SubBrokerageDetailSC vUccParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getSubBrokFillMaster (MasterService.getSubBrokFillMaster in MasterService.8.svc.cs)
        public clsZipFile getSubBrokFillMaster(string Cbranchcode, string lcFilter, string Criteria)
        {
            throw new NotImplementedException();
        }

        // TODO getSubBrokMasterDetails (MasterService.getSubBrokMasterDetail in MasterService.8.svc.cs)
        public clsZipFile getSubBrokMasterDetails()
        {
            throw new NotImplementedException();
        }
    }
}
