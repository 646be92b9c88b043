using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllClientdpidmaster : bllBase
    {
        public bllClientdpidmaster(modUser user) : base(user)
        {
        }

        // TODO GetClientDMaster (MasterService.GetSplitDPMaster in MasterService.6.svc.cs)
        public clsZipFile GetClientDMaster(string dpid)
        {
            throw new NotImplementedException();
        }

        // TODO GetClientDPDetails (MasterService.GetClientMastDPID in MasterService.6.svc.cs)
        public clsZipFile GetClientDPDetails(int? vRecordnumber, bool AllRecords, string cclientcode, out int vCount, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetdpidDetails (MasterService.GetdpidDetails in MasterService.6.svc.cs)
        public string GetdpidDetails(ClientmasterSplitdpid vAddressParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getDematDetails (MasterService.DematDetailsCheck in MasterService.6.svc.cs)
        public clsZipFile getDematDetails(string lcClientcode)
        {
            throw new NotImplementedException();
        }

        // TODO getdpSearchMaster (MasterService.getdpSearchMaster in MasterService.6.svc.cs)
        public clsZipFile getdpSearchMaster(int tnAngleselection, string lcFilter)
        {
            throw new NotImplementedException();
        }
    }
}
