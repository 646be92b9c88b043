using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class BLLBranchGrpMaster : bllBase
    {
        public BLLBranchGrpMaster(modUser user) : base(user)
        {
        }

        // TODO DelBranchGrp (MasterService.DelBranchGrp in MasterService.cs)
        public string DelBranchGrp(string tcCtclBrCode, string OptionName)
        {
            throw new NotImplementedException();
        }

        // TODO InsertBrGroup (MasterService.InsertBrGroup in MasterService.cs)
        public string InsertBrGroup(string tcCtclBrCode, string tcAdminGrpCode, string OptionName, string tcAction)
        {
            throw new NotImplementedException();
        }

        // TODO getBranchGrpMaster (MasterService.getBranchGrpMaster in MasterService.cs)
        public clsZipFile getBranchGrpMaster(string OptionName, out string[] RoleButton, out string lcResult)
        {
            RoleButton = default(string[]);
            lcResult = default(string);
            throw new NotImplementedException();
        }
    }
}
