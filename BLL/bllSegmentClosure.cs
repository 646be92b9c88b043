using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllSegmentClosure : bllBase
    {
        public bllSegmentClosure(modUser user) : base(user)
        {
        }

        // TODO GetClientListTable (MasterService.getClientClosingList in MasterService.8.svc.cs)
        public clsZipFile GetClientListTable(DateTime startDate, DateTime endDate)
        {
            throw new NotImplementedException();
        }

        // TODO getSegmentClosureDocument (MasterService.getSegmentClosureDocument in MasterService.8.svc.cs)
        public clsZipFile getSegmentClosureDocument()
        {
            throw new NotImplementedException();
        }
    }
}
