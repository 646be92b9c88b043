using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllOdinVarMargin : bllBase
    {
        public bllOdinVarMargin(modUser user) : base(user)
        {
        }

        // TODO OdinMarginDataView (MasterService.OdinMarginDataView in MasterService.6.svc.cs)
        public clsZipFile OdinMarginDataView(int? RecordNum, bool AllRecords, string tcOptionType, out int vcount)
        {
            vcount = default(int);
            throw new NotImplementedException();
        }

        // TODO odinMarginSave (MasterService.OdinMarginSave in MasterService.6.svc.cs)
        public string odinMarginSave(modOdionVarMarginParam Modvarmarginparam, string cCalledFor)
        {
            throw new NotImplementedException();
        }
    }
}
