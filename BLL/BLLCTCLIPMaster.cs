using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class BLLCTCLIPMaster : bllBase
    {
        public BLLCTCLIPMaster(modUser user) : base(user)
        {
        }

        // TODO SaveCTCLIPMast (MasterService.SaveCTCLIPMast in MasterService.cs)
        public string SaveCTCLIPMast(string tcOptionName, string tcAction, string tcIpAddr, string tcBranchCode)
        {
            throw new NotImplementedException();
        }

        // TODO getCTCLIPMaster (MasterService.getCTCLIPMaster in MasterService.cs)
        public clsZipFile getCTCLIPMaster(string tcOptionName)
        {
            throw new NotImplementedException();
        }
    }
}
