using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllMenuLevelSecurities : bllBase
    {
        public bllMenuLevelSecurities(modUser user) : base(user)
        {
        }

        // TODO MenuLevel (MasterService.MenuLevel in DayToDayService.cs)
        public clsZipFile MenuLevel(out int SessionLimit)
        {
            SessionLimit = default(int);
            throw new NotImplementedException();
        }
    }
}
