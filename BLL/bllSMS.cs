using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllSMS : bllBase
    {
        public bllSMS(modUser user) : base(user)
        {
        }

        // TODO InsertEmailLogDtls (MasterService.SendEmail in QweryDataService.cs)
        public string InsertEmailLogDtls(EmailParameter _EmailParam)
        {
            throw new NotImplementedException();
        }
    }
}
