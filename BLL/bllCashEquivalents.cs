using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllCashEquivalents : bllBase
    {
        public bllCashEquivalents(modUser user) : base(user)
        {
        }

        // TODO ColCashEquilanGridDetails (MasterService.ColCashEquilanGridDetails in DayToDayService.4.svc.cs)
        public clsZipFile ColCashEquilanGridDetails(string lcClienCode, string lcExchCode, string lcGroupCode, int lnProductCode, string OptionName)
        {
            throw new NotImplementedException();
        }

        // TODO UpdCashEquApprl (MasterService.UpdCashEquApprl in DayToDayService.4.svc.cs)
        public string UpdCashEquApprl(string CashEqulFile, string OptionName)
        {
            throw new NotImplementedException();
        }

        // TODO getColCashEquilanDetails (MasterService.getColCashEquilanDetails in DayToDayService.4.svc.cs)
        public clsZipFile getColCashEquilanDetails()
        {
            throw new NotImplementedException();
        }

        // TODO getCompanyDetails (MasterService.getCompanyDetails in DayToDayService.4.svc.cs)
        public clsZipFile getCompanyDetails(string tcMainstring)
        {
            throw new NotImplementedException();
        }
    }
}
