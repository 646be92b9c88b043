using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllCourierMaster : bllBase
    {
        public bllCourierMaster(modUser user) : base(user)
        {
        }

        // TODO GetCourierMaster (MasterService.GetCourierMaster in MasterService.5.svc.cs)
        public clsZipFile GetCourierMaster(int? vRecordnumber, bool AllRecords, string vCourierCode, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SetCourierMaster (MasterService.SetCourierMaster in MasterService.5.svc.cs)
        public string SetCourierMaster(getCourierMaster vCourierParam, string UserAction, out string gMessage)
        {
            gMessage = default(string);
            throw new NotImplementedException();
        }
    }
}
