using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllRelationshipMaster : bllBase
    {
        public bllRelationshipMaster(modUser user) : base(user)
        {
        }

        // TODO GetRelationshipMaster (MasterService.GetRelationshipMaster in MasterService.6.svc.cs)
        public clsZipFile GetRelationshipMaster(int? vRecordnumber, bool AllRecords, string vCourierCode, string tcOptionType, out int vCount)
        {
            vCount = default(int);
            throw new NotImplementedException();
        }

        // TODO SetRelationshipMaster (MasterService.SetRelationshipMaster in MasterService.6.svc.cs)
        public string SetRelationshipMaster(GetRelationshipMaster vRelationshipMasterParam, string UserAction, out string gMessage)
        {
            gMessage = default(string);
            throw new NotImplementedException();
        }
    }
}
