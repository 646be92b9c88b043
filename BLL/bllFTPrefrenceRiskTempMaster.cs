using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllFTPrefrenceRiskTempMaster : bllBase
    {
        public bllFTPrefrenceRiskTempMaster(modUser user) : base(user)
        {
        }

        // TODO CheckConcateString (MasterService.CheckConcateString in MasterService.2.svc.cs)
        public clsZipFile CheckConcateString(string ConcateString)
        {
            throw new NotImplementedException();
        }

        // TODO GetFTPrefrenceRiskTempMaster (MasterService.GetFTPrefrenceRiskTempMaster in MasterService.2.svc.cs)
        public clsZipFile GetFTPrefrenceRiskTempMaster(string tcOptionType, out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SetFTPrefrenceRiskTempMaster (MasterService.SetFTPrefrenceRiskTempMaster in MasterService.2.svc.cs)
        public string SetFTPrefrenceRiskTempMaster(ModFTPrefRiskTemplate vFTParam, string UserAction)
        {
            throw new NotImplementedException();
        }
    }
}
