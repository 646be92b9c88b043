using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class BLLEnamDataMig : bllBase
    {
        public BLLEnamDataMig(modUser user) : base(user)
        {
        }

        // TODO getEnamDetails (MasterService.getEnamDetails in DayToDayService.4.svc.cs)
        public clsZipFile getEnamDetails(int tnAngleSelection, string Filename)
        {
            throw new NotImplementedException();
        }
    }
}
