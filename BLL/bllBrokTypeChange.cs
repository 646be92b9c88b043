using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBrokTypeChange : bllBase
    {
        public bllBrokTypeChange(modUser user) : base(user)
        {
        }

        // TODO BrokTypeClientlist (MasterService.BrokTypeClientlist in MasterService.8.svc.cs)
        public clsZipFile BrokTypeClientlist(string tcFilter)
        {
            throw new NotImplementedException();
        }

        // TODO ClientCodeExist (MasterService.ClientCodeExist in MasterService.8.svc.cs)
        public string ClientCodeExist(string tcClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO GetBrokCode (MasterService.GetBrokeTypeBrokCode in MasterService.8.svc.cs)
        public clsZipFile GetBrokCode()
        {
            throw new NotImplementedException();
        }

        // TODO GetBrokTypeData (MasterService.GetBrokTypeData in MasterService.8.svc.cs)
        public clsZipFile GetBrokTypeData(string OptName)
        {
            throw new NotImplementedException();
        }

        // TODO GetClientNamelist (MasterService.GetClientNamelist in MasterService.8.svc.cs)
        public clsZipFile GetClientNamelist(string tcFilename)
        {
            throw new NotImplementedException();
        }

        // TODO GetExchangeList (MasterService.GetExchangeList in MasterService.8.svc.cs)
        public clsZipFile GetExchangeList(string DirFileType)
        {
            throw new NotImplementedException();
        }

        // TODO InsertBrokTypeData (MasterService.InsertBrokTypeData in MasterService.8.svc.cs)
        public clsZipFile InsertBrokTypeData(string tcfilename, string flag, string OptionName)
        {
            throw new NotImplementedException();
        }
    }
}
