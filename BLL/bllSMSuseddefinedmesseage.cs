using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllSMSuseddefinedmesseage : bllBase
    {
        public bllSMSuseddefinedmesseage(modUser user) : base(user)
        {
        }

        // TODO SMSuseddefinedSave (MasterService.SMSuseddefinedSave in MasterService.3.svc.cs)
        public string SMSuseddefinedSave(string SaveFileName, string OptTyp)
        {
            throw new NotImplementedException();
        }

        // TODO getSMSUseddefinedmessage (MasterService.getSMSUseddefinedmessage in MasterService.3.svc.cs)
        public clsZipFile getSMSUseddefinedmessage(string OptionTyp)
        {
            throw new NotImplementedException();
        }
    }
}
