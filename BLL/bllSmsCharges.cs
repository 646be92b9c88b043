using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllSmsCharges : bllBase
    {
        public bllSmsCharges(modUser user) : base(user)
        {
        }

        // TODO GenerateSmsCharges (MasterService.GenerateSmsCharges in DayToDayService.4.svc.cs)
        public clsZipFile GenerateSmsCharges(DateTime tdJournaldate, string tcSpecialjv, string tcSeriescode, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcCreditAccount, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, int tnFilegeneration)
        {
            throw new NotImplementedException();
        }

        // TODO getMasterDtls (MasterService.getSmsMasterDtls in DayToDayService.4.svc.cs)
        public clsZipFile getMasterDtls()
        {
            throw new NotImplementedException();
        }

        // TODO getSmsClientDtls (MasterService.getSmsClientDtls in DayToDayService.4.svc.cs)
        public clsZipFile getSmsClientDtls(string tcMainString)
        {
            throw new NotImplementedException();
        }
    }
}
