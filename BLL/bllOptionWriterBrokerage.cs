using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllOptionWriterBrokerage : bllBase
    {
        public bllOptionWriterBrokerage(modUser user) : base(user)
        {
        }

        // TODO GetDosOptionWriterBrokerage (MasterService.GetDosOptionWriterBrokerage in MasterService.5.svc.cs)
        public clsZipFile GetDosOptionWriterBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, ref string p_OutputType)
        {
            throw new NotImplementedException();
        }

        // TODO GetOptionWriterBrokerageBrowse (MasterService.GetOptionWriterBrokerageBrowse in MasterService.5.svc.cs)
        public clsZipFile GetOptionWriterBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            throw new NotImplementedException();
        }

        // TODO GetOptionWriterBrokerageUpdate (MasterService.GetOptionWriterBrokerageUpdate in MasterService.5.svc.cs)
        public string GetOptionWriterBrokerageUpdate(OptionWriterBrokerageParam vOptionWriterBrokerageParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetOptionWriterBrokerageView (MasterService.GetOptionWriterBrokerageView in MasterService.5.svc.cs)
        public clsZipFile GetOptionWriterBrokerageView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getBSETranBasicDtls (MasterService.getBSETranBasicDtls in MasterService.5.svc.cs)
        public clsZipFile getBSETranBasicDtls(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getBSETranBasicDtlsBrowse (MasterService.getBSETranBasicDtlsBrowse in MasterService.5.svc.cs)
        public clsZipFile getBSETranBasicDtlsBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            throw new NotImplementedException();
        }

        // TODO getBSETranBasicDtlsCrud (MasterService.getBSETranBasicDtlsCrud in MasterService.5.svc.cs)
        public string getBSETranBasicDtlsCrud(List<getBSETransDtls> _BSETrnDtls, string tcOptionType, string tcExchange)
        {
            throw new NotImplementedException();
        }

        // TODO getBSETranBasicDtlsView (MasterService.getBSETranBasicDtlsView in MasterService.5.svc.cs)
        public clsZipFile getBSETranBasicDtlsView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
