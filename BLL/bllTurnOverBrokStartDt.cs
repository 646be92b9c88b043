using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllTurnOverBrokStartDt : bllBase
    {
        public bllTurnOverBrokStartDt(modUser user) : base(user)
        {
        }

        // TODO CheckClientMaster (MasterService.CheckClientMaster in MasterService.8.svc.cs)
        public string CheckClientMaster(string tcClientcode)
        {
            throw new NotImplementedException();
        }

        // TODO DeleteData (MasterService.DeleteData in MasterService.8.svc.cs)
        public string DeleteData(string tcClientcode)
        {
            throw new NotImplementedException();
        }

        // TODO GetJournalDetail (MasterService.GetJournalDetail in MasterService.8.svc.cs)
        public clsZipFile GetJournalDetail(string tcOptionType)
        {
            throw new NotImplementedException();
        }

        // TODO GetTurnBrokClilist (MasterService.GetTurnBrokClilist in MasterService.8.svc.cs)
        public clsZipFile GetTurnBrokClilist(string tcMainList)
        {
            throw new NotImplementedException();
        }

        // TODO InsertData (MasterService.InsertData in MasterService.8.svc.cs)
        public string InsertData(string tcClientcode, DateTime dtStartDate, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO RoleCheck (MasterService.RoleCheckforTurnBrokStDt in MasterService.8.svc.cs)
        public string[] RoleCheck(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
