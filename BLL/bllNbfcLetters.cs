using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllNbfcLetters : bllBase
    {
        public bllNbfcLetters(modUser user) : base(user)
        {
        }

        // TODO GetFirmNumber (MasterService.GetFirmNUmber in DayToDayService.4.svc.cs)
        public clsZipFile GetFirmNumber()
        {
            throw new NotImplementedException();
        }
    }
}
