using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllAppendInformation : bllBase
    {
        public bllAppendInformation(modUser user) : base(user)
        {
        }

        // TODO CreateFirm (MasterService.CreateFirm in MasterService.svc.cs)
        public bool CreateFirm(AppendInformationSC mAppendInformationSC)
        {
            throw new NotImplementedException();
        }

        // TODO GetFirmList (MasterService.GetFirmList in MasterService.svc.cs)
        public clsZipFile GetFirmList()
        {
            throw new NotImplementedException();
        }

        // TODO SaveFirmList (MasterService.SaveFirmList in MasterService.svc.cs)
        public string SaveFirmList(AppendInformationSC mData)
        {
            throw new NotImplementedException();
        }
    }
}
