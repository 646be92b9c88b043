using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllReferenceMaster : bllBase
    {
        public bllReferenceMaster(modUser user) : base(user)
        {
        }

        // TODO GenerateStateList (MasterService.GenerateRefStateList in MasterService.6.svc.cs)
        public clsZipFile GenerateStateList()
        {
            throw new NotImplementedException();
        }

        // TODO GetAddProof (MasterService.GetAddProof in MasterService.6.svc.cs)
        public clsZipFile GetAddProof()
        {
            throw new NotImplementedException();
        }

        // TODO GetDesignation (MasterService.GetDesignation in MasterService.6.svc.cs)
        public clsZipFile GetDesignation()
        {
            throw new NotImplementedException();
        }

        // TODO GetFatcaMasters (MasterService.GetFatcaMasters in MasterService.6.svc.cs)
        public clsZipFile GetFatcaMasters()
        {
            throw new NotImplementedException();
        }

        // TODO GetOccupation (MasterService.GetOccupation in MasterService.6.svc.cs)
        public clsZipFile GetOccupation()
        {
            throw new NotImplementedException();
        }

        // TODO GetReferenceMaster (MasterService.GetReferenceMaster in MasterService.6.svc.cs)
        public clsZipFile GetReferenceMaster(int? vRecordnumber, bool AllRecords, string vCourierCode, out int vCount, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SetReferenceMaster (MasterService.SetReferenceMaster in MasterService.6.svc.cs)
        public string SetReferenceMaster(getReferenceMaster vReferenceMasterParam, string UserAction, out string gMessage)
        {
            gMessage = default(string);
            throw new NotImplementedException();
        }
    }
}
