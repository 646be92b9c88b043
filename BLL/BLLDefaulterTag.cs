using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class BLLDefaulterTag : bllBase
    {
        public BLLDefaulterTag(modUser user) : base(user)
        {
        }

        // TODO getClientdefaulter (MasterService.getClientdefaulter in DayToDayService.4.svc.cs)
        public clsZipFile getClientdefaulter(DateTime dtTrDate)
        {
            throw new NotImplementedException();
        }

        // TODO updateDefTag (MasterService.updateDefTag in DayToDayService.4.svc.cs)
        public string updateDefTag(List<string> lstDefaulter)
        {
            throw new NotImplementedException();
        }
    }
}
