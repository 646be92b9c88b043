using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllClientScripBrokerage : bllBase
    {
        public bllClientScripBrokerage(modUser user) : base(user)
        {
        }

        // TODO GetClientScripBrokerageBrowse (MasterService.GetClientScripBrokerageBrowse in MasterService.5.svc.cs)
        public clsZipFile GetClientScripBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, string lcDeviceNM, ref string p_Error)
        {
            throw new NotImplementedException();
        }

        // TODO GetClientScripBrokerageUpdate (MasterService.GetClientScripBrokerageUpdate in MasterService.5.svc.cs)
        public string GetClientScripBrokerageUpdate(ClientScripBrokerageParam vClientScripBrokerageParam, string UserAction, string tcOptionType)
        {
            throw new NotImplementedException();
        }

        // TODO GetClientScripView (MasterService.GetClientScripBrokerageView in MasterService.5.svc.cs)
        public clsZipFile GetClientScripView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcScripCode, string lcDevice, string tcOptionType, out int vCount, out double vMaxBrok, out string[] RoleButton)
        {
            vCount = default(int);
            vMaxBrok = default(double);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetClientScripnName (MasterService.GetClientScripnName in MasterService.5.svc.cs)
        public clsZipFile GetClientScripnName(string tcSearchType, string tcSearchCode)
        {
            throw new NotImplementedException();
        }

        // TODO GetDosClientScripBrokerage (MasterService.GetDosClientScripBrokerage in MasterService.5.svc.cs)
        public clsZipFile GetDosClientScripBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, string tcOptionType, ref string p_OutputType)
        {
            throw new NotImplementedException();
        }

        // TODO SearchClientScripBrokerage (MasterService.SearchClientScripBrokerage in MasterService.5.svc.cs)
        public clsZipFile SearchClientScripBrokerage(string lcSearchstring, string lcSubString)
        {
            throw new NotImplementedException();
        }

        // TODO getClientScripCompany (MasterService.getClientScripCompany in MasterService.5.svc.cs)
        public clsZipFile getClientScripCompany(string lcSearchstring, string lcSubString)
        {
            throw new NotImplementedException();
        }
    }
}
