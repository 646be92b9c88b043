using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllCliUccDetails : bllBase
    {
        public bllCliUccDetails(modUser user) : base(user)
        {
        }

        // TODO GetNomineeUpdate (MasterService.GetNomineeUpdate in MasterService.6.svc.cs)
        public string GetNomineeUpdate(CliNomineeDetailsParam vNomineeParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetUccDetails (MasterService.GetUccDetails in MasterService.6.svc.cs)
        public clsZipFile GetUccDetails(int? vRecordnumber, bool AllRecords, string cclientcode, out int vCount, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetUccUpdate (MasterService.GetUccUpdate in MasterService.6.svc.cs)
        public string GetUccUpdate(CliUccDetailsParam vUccParam, string UserAction)
        {
            throw new NotImplementedException();
        }
    }
}
