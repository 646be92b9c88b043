using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllPostingAccountDetails : bllBase
    {
        public bllPostingAccountDetails(modUser user) : base(user)
        {
        }

        // TODO GetPostAccountDtlUpdate (MasterService.GetPostAccountDtlUpdate in MasterService.4.svc.cs)
        public string GetPostAccountDtlUpdate(PostingAccountDetailSC vPostingAccountDetailSC, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetPostingAccount (MasterService.GetPostingAccount in MasterService.4.svc.cs)
        public clsZipFile GetPostingAccount(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcChargeCode, string lcOptionType)
        {
            vCount = default(int);
            throw new NotImplementedException();
        }

        // TODO GetPostingAccountDetail (MasterService.GetPostingAccountDetail in MasterService.4.svc.cs)
        public clsZipFile GetPostingAccountDetail(string tcCallModule, out string vCBDetail)
        {
            vCBDetail = default(string);
            throw new NotImplementedException();
        }
    }
}
