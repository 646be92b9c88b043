using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllMakerChecker : bllBase
    {
        public bllMakerChecker(modUser user) : base(user)
        {
        }

        // TODO PaymentCheckerMaker (MasterService.PaymentCheckerMaker in DayToDayService.3.svc.cs)
        public clsZipFile PaymentCheckerMaker(DateTime tdEffectiveDate, DateTime tdLastDate, int IncludeFO, int ThisrPartyCheque, string OptioName)
        {
            throw new NotImplementedException();
        }

        // TODO PaymentCheckerMakerDelete (MasterService.PaymentCheckerMakerDelete in DayToDayService.3.svc.cs)
        public string PaymentCheckerMakerDelete(string[] VouchrNumber)
        {
            throw new NotImplementedException();
        }

        // TODO PaymentMakerCheckerSave (MasterService.PaymentCheckerMakerSave in DayToDayService.3.svc.cs)
        public string PaymentMakerCheckerSave(string FileName, string OptionName)
        {
            throw new NotImplementedException();
        }
    }
}
