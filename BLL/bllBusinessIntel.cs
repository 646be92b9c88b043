using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllBusinessIntel : bllBase
    {
        public bllBusinessIntel(modUser user) : base(user)
        {
        }

        // TODO SaveModifyPledgeeCode (MasterService.SaveModifyPledgeeCode in MasterService.cs)
        public string SaveModifyPledgeeCode(List<modUnMkPledgeStk> lstUnMkPledgeStk)
        {
            throw new NotImplementedException();
        }

        // TODO SaveUnMarkPledgeStock (MasterService.SaveUnMarkPledgeStock in MasterService.cs)
        public string SaveUnMarkPledgeStock(List<modUnMkPledgeStk> lstUnMkPledgeStk)
        {
            throw new NotImplementedException();
        }

        // TODO getUnMarkPledgeStock (MasterService.getUnMarkPledgeStock in MasterService.cs)
        public clsZipFile getUnMarkPledgeStock(string tcPledgeCode, string tcScripCode, string tcincludemarginacc, string tcclearbalance)
        {
            throw new NotImplementedException();
        }

        // TODO submodifyPledge (MasterService.submodifyPledge in MasterService.cs)
        public clsZipFile submodifyPledge(List<modUnMkPledgeStk> lstsubmodifypledge)
        {
            throw new NotImplementedException();
        }
    }
}
