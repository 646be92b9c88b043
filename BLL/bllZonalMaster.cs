using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllZonalMaster : bllBase
    {
        public bllZonalMaster(modUser user) : base(user)
        {
        }

        // TODO GetZonal (MasterService.GetZonal in MasterService.6.svc.cs)
        public clsZipFile GetZonal(int? vRecordnumber, bool AllRecords, string tcOptionType, out int vCount)
        {
            vCount = default(int);
            throw new NotImplementedException();
        }

        // TODO GetZoneDetails (MasterService.GetZoneDetails in MasterService.6.svc.cs)
        public string GetZoneDetails(ZonalParam vZonalParam, string UserAction)
        {
            throw new NotImplementedException();
        }
    }
}
