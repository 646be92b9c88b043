using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBeneficaryCharges : bllBase
    {
        public bllBeneficaryCharges(modUser user) : base(user)
        {
        }

        // TODO BookTypeCode (MasterService.BookTypeCode in DayToDayService.cs)
        public clsZipFile BookTypeCode(string ExchCode, string FirmNumber)
        {
            throw new NotImplementedException();
        }

        // TODO bllBenChargesFill (MasterService.FillBeneficaryCharges in DayToDayService.cs)
        public clsZipFile bllBenChargesFill(string pOptionName)
        {
            throw new NotImplementedException();
        }
    }
}
