using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllCliaddmodification : bllBase
    {
        public bllCliaddmodification(modUser user) : base(user)
        {
        }

        // TODO GetAddressDetails (MasterService.GetAddressDetails in MasterService.6.svc.cs)
        public string GetAddressDetails(CliAddModificationParam vAddressParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetClientAddress (MasterService.GetClientAddress in MasterService.6.svc.cs)
        public clsZipFile GetClientAddress(int? vRecordnumber, bool AllRecords, string cclientcode, out int vCount, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getSearchMaster (MasterService.getSearchMaster in MasterService.6.svc.cs)
        public clsZipFile getSearchMaster(int tnAngleselection, string lcFilter, int tnOptionNo, string tcSearchFor)
        {
            throw new NotImplementedException();
        }

        // TODO getstatecitylookup (MasterService.getstatecitylookup in MasterService.6.svc.cs)
        public clsZipFile getstatecitylookup()
        {
            throw new NotImplementedException();
        }
    }
}
