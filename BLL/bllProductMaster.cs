using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllProductMaster : bllBase
    {
        public bllProductMaster(modUser user) : base(user)
        {
        }

        // TODO GetFullProductMaster (MasterService.GetFullProductMaster in MasterService.6.svc.cs)
        public clsZipFile GetFullProductMaster(int? vRecordnumber, bool AllRecords, string vProductCode, string tcOptionType, out int vCount)
        {
            vCount = default(int);
            throw new NotImplementedException();
        }

        // TODO SetProductMaster (MasterService.SetProductMaster in MasterService.6.svc.cs)
        public string SetProductMaster(GetProductMaster vProductParam, string UserAction, out string gMessage)
        {
            gMessage = default(string);
            throw new NotImplementedException();
        }
    }
}
