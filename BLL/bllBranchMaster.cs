using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBranchMaster : bllBase
    {
        public bllBranchMaster(modUser user) : base(user)
        {
        }

        // TODO GetBranchMasterDetails (MasterService.GetBranchMasterDetails in MasterService.4.svc.cs)
        public clsZipFile GetBranchMasterDetails(string OptionType, out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetBranchMasterUpdate (MasterService.GetBranchMasterUpdate in MasterService.4.svc.cs)
        public string GetBranchMasterUpdate(BranchMasterParam vBranchMasterParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetBranchMasterView (MasterService.GetBranchMasterView in MasterService.4.svc.cs)
        public clsZipFile GetBranchMasterView(int? vRecordnumber, bool AllRecords, string tcOptionType, out int vCount, bool SearchRecord, string lcOownCode)
        {
            vCount = default(int);
            throw new NotImplementedException();
        }
    }
}
