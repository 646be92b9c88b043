using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllDematCharges : bllBase
    {
        public bllDematCharges(modUser user) : base(user)
        {
        }

        // TODO bllBenChargesFill (MasterService.FillDelayedExchChg in QweryDataService.cs)
        public clsZipFile bllBenChargesFill()
        {
            throw new NotImplementedException();
        }
    }
}
