using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllCommodityTurnOver : bllBase
    {
        public bllCommodityTurnOver(modUser user) : base(user)
        {
        }

        // TODO GetCommodityTurnOverBrowse (MasterService.GetCommodityTurnOverBrowse in MasterService.4.svc.cs)
        public clsZipFile GetCommodityTurnOverBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            throw new NotImplementedException();
        }

        // TODO GetCommodityTurnOverExtraDetail (MasterService.GetCommodityTurnOverExtraDetail in MasterService.4.svc.cs)
        public clsZipFile GetCommodityTurnOverExtraDetail()
        {
            throw new NotImplementedException();
        }

        // TODO GetCommodityTurnOverUpdate (MasterService.GetCommodityTurnOverUpdate in MasterService.4.svc.cs)
        public string GetCommodityTurnOverUpdate(CommodityTurnOverParam vCommodityTurnOverParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetCommodityTurnOverView (MasterService.GetCommodityTurnOverView in MasterService.4.svc.cs)
        public clsZipFile GetCommodityTurnOverView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string tcOptionType, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
