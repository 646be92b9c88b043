using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllCommoditySpecific : bllBase
    {
        public bllCommoditySpecific(modUser user) : base(user)
        {
        }

        // TODO GetCommoditySpecificBrowse (MasterService.GetCommoditySpecificBrowse in MasterService.4.svc.cs)
        public clsZipFile GetCommoditySpecificBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            throw new NotImplementedException();
        }

        // TODO GetCommoditySpecificExtraDetail (MasterService.GetCommoditySpecificExtraDetail in MasterService.4.svc.cs)
        public clsZipFile GetCommoditySpecificExtraDetail()
        {
            throw new NotImplementedException();
        }

        // TODO GetCommoditySpecificUpdate (MasterService.GetCommoditySpecificUpdate in MasterService.4.svc.cs)
        public string GetCommoditySpecificUpdate(CommoditySpecificParam vCommoditySpecificParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetCommoditySpecificView (MasterService.GetCommoditySpecificView in MasterService.4.svc.cs)
        public clsZipFile GetCommoditySpecificView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
