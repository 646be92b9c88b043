using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllTeamLeaderMaster : bllBase
    {
        public bllTeamLeaderMaster(modUser user) : base(user)
        {
        }

        // TODO GetTeamLeaderMaster (MasterService.GetTeamLeaderMaster in MasterService.6.svc.cs)
        public clsZipFile GetTeamLeaderMaster(int? vRecordnumber, bool AllRecords, string vCourierCode, string tcOptionType, out int vCount)
        {
            vCount = default(int);
            throw new NotImplementedException();
        }

        // TODO SetTeamLeaderMaster (MasterService.SetTeamLeaderMaster in MasterService.6.svc.cs)
        public string SetTeamLeaderMaster(FullTeamLederMaster vTeamLeaderMasterParam, string UserAction, out string gMessage)
        {
            gMessage = default(string);
            throw new NotImplementedException();
        }
    }
}
