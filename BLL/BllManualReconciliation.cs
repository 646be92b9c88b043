using System;
using System.Collections.Generic;
using Model;
using Model.TransactionModel;

namespace BLL
{
    public class BllManualReconciliation : bllBase
    {
        public BllManualReconciliation(modUser user) : base(user)
        {
        }

        // TODO GetMannualRecoDetails (MasterService.GetMannualRecoDetails in DayToDayService.2.svc.cs)
        public clsZipFile GetMannualRecoDetails(MannualBankRecoParam MannualBankParam, string tcBankcode)
        {
            throw new NotImplementedException();
        }

        // TODO SaveMannualRecoDetails (MasterService.SaveMannualRecoDetails in DayToDayService.2.svc.cs)
        public string SaveMannualRecoDetails(string tcBankrecoxmlfile, string vBankCode, DateTime vClearenceDate)
        {
            throw new NotImplementedException();
        }

        // TODO getBankDetails (MasterService.getBankDetails in DayToDayService.2.svc.cs)
        public clsZipFile getBankDetails()
        {
            throw new NotImplementedException();
        }

        // TODO getMonthYearDetails (MasterService.getMonthYearDetails in DayToDayService.2.svc.cs)
        public clsZipFile getMonthYearDetails(int tnStartYear, int tnEndYear)
        {
            throw new NotImplementedException();
        }
    }
}
