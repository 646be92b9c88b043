using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllDealerMaster : bllBase
    {
        public bllDealerMaster(modUser user) : base(user)
        {
        }

        // TODO GetDealerMasterDetails (MasterService.GetDealerMasterDetails in MasterService.4.svc.cs)
        public clsZipFile GetDealerMasterDetails(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetDealerMasterUpdate (MasterService.GetDealerMasterUpdate in MasterService.4.svc.cs)
        public string GetDealerMasterUpdate(DealerMasterParam vDealerMasterParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetDealerMasterView (MasterService.GetDealerMasterView in MasterService.4.svc.cs)
        public clsZipFile GetDealerMasterView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string lcOptionType, out int SearchRecNo)
        {
            vCount = default(int);
            SearchRecNo = default(int);
            throw new NotImplementedException();
        }

        // TODO SearchDealerMaster (MasterService.SearchDealerMaster in MasterService.4.svc.cs)
        public clsZipFile SearchDealerMaster(string lcSearchstring, string lcSubString)
        {
            throw new NotImplementedException();
        }
    }
}
