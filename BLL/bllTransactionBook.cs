using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllTransactionBook : bllBase
    {
        public bllTransactionBook(modUser user) : base(user)
        {
        }

        // TODO saveSEBIMtfOTP (MasterService.saveSEBIMtfOTP in DayToDayService.5.svc.cs)
        public string saveSEBIMtfOTP(string cTradexmlfile, string tcMachineIP, string tcDoneAt, ModPledOTSave _param)
        {
            throw new NotImplementedException();
        }
    }
}
