using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class balLiquidation : bllBase
    {
        public balLiquidation(modUser user) : base(user)
        {
        }

        // TODO GetLiqLetterExtraDetails (MasterService.GetLiqLetterExtraDetails in MasterService.4.svc.cs)
        public clsZipFile GetLiqLetterExtraDetails(DateTime tdStartDate, string tcLetterName, string tcUserState)
        {
            throw new NotImplementedException();
        }
    }
}
