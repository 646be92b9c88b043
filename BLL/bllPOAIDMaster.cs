using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllPOAIDMaster : bllBase
    {
        public bllPOAIDMaster(modUser user) : base(user)
        {
        }

        // TODO GetSubProductDetails (MasterService.GetSubProductDetails in MasterService.cs)
        public string GetSubProductDetails(SubProductMasterSC vSubProductParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetSubProductMaster (MasterService.getSubProductMaster in MasterService.cs)
        public clsZipFile GetSubProductMaster(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
