using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllCmsBank : bllBase
    {
        public bllCmsBank(modUser user) : base(user)
        {
        }

        // TODO CMSBankData (MasterService.CMSBank in MasterService.6.svc.cs)
        public clsZipFile CMSBankData(int? vRecordnumber, bool AllRecords, string tcOptionName, out int Count)
        {
            Count = default(int);
            throw new NotImplementedException();
        }

        // TODO DataModifyOperation (MasterService.ModifyDataOperation in MasterService.6.svc.cs)
        public string DataModifyOperation(modCMSBank mParams, string UserAction, string tcOptionName)
        {
            throw new NotImplementedException();
        }

        // TODO GetCMSBank (MasterService.GetCmsBank in MasterService.6.svc.cs)
        public clsZipFile GetCMSBank(int? vRecordnumber, bool AllRecords, string tcOptionName, out int vCount, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetCMSBankExcel (MasterService.GetExcelCmsBank in MasterService.6.svc.cs)
        public clsZipFile GetCMSBankExcel(int? vRecordnumber, string tcOptionType, out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetCmsBankDetails (MasterService.GetCmsBankDetails in MasterService.6.svc.cs)
        public string GetCmsBankDetails(FullIntroducerMaster vExchParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getBankCodeDetails (MasterService.getBankCodeDetails in MasterService.6.svc.cs)
        public clsZipFile getBankCodeDetails()
        {
            throw new NotImplementedException();
        }
    }
}
