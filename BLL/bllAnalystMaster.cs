using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllAnalystMaster : bllBase
    {
        public bllAnalystMaster(modUser user) : base(user)
        {
        }

        // TODO GetAnalystMaster (MasterService.GetAnalystMaster in MasterService.5.svc.cs)
        public clsZipFile GetAnalystMaster(int? vRecordnumber, bool AllRecords, string vAnalystCode, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetScripAnalystMaster (MasterService.GetScripAnalystMaster in MasterService.5.svc.cs)
        public clsZipFile GetScripAnalystMaster(int? vRecordnumber, bool AllRecords, string vAnalystCode, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SetAnalystMaster (MasterService.SetAnalystMaster in MasterService.5.svc.cs)
        public string SetAnalystMaster(getAnalystMaster vAnalystParam, string UserAction, out string gMessage)
        {
            gMessage = default(string);
            throw new NotImplementedException();
        }
    }
}
