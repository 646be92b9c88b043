using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllAccountOpeningLetter : bllBase
    {
        public bllAccountOpeningLetter(modUser user) : base(user)
        {
        }

        // TODO GetClientListTable (MasterService.GetClientListTableAccount in MasterService.2.svc.cs)
        public clsZipFile GetClientListTable(DateTime StartDate, DateTime EndDate)
        {
            throw new NotImplementedException();
        }

        // TODO getDocument (MasterService.getDocument in MasterService.2.svc.cs)
        public clsZipFile getDocument()
        {
            throw new NotImplementedException();
        }
    }
}
