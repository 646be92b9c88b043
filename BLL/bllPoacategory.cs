using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllPoacategory : bllBase
    {
        public bllPoacategory(modUser user) : base(user)
        {
        }

        // TODO getContentBranchFamily (MasterService.getContentBranchFamily in MasterService.cs)
        public clsZipFile getContentBranchFamily(int? vRecordnumber, bool AllRecords, bool Combo, out int Count)
        {
            Count = default(int);
            throw new NotImplementedException();
        }
    }
}
