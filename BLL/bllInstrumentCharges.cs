using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllInstrumentCharges : bllBase
    {
        public bllInstrumentCharges(modUser user) : base(user)
        {
        }

        // TODO GetIntruCharge (MasterService.GetInstruCharge in MasterService.6.svc.cs)
        public clsZipFile GetIntruCharge(int? vRecordnumber, bool AllRecords, string tcOptionType, out int vCount)
        {
            vCount = default(int);
            throw new NotImplementedException();
        }

        // TODO LoadExchInstru (MasterService.GetExchInstrAdd in MasterService.6.svc.cs)
        public clsZipFile LoadExchInstru()
        {
            throw new NotImplementedException();
        }

        // TODO SaveInstrumentDetails (MasterService.SaveInstruCharge in MasterService.6.svc.cs)
        public string SaveInstrumentDetails(modInstruChargesParam modInstruCharge, string UserAction)
        {
            throw new NotImplementedException();
        }
    }
}
