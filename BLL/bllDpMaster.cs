using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllDpMaster : bllBase
    {
        public bllDpMaster(modUser user) : base(user)
        {
        }

        // TODO GetBrokerAccCriteria (MasterService.getBrokerAccCriteria in MasterService.cs)
        public clsZipFile GetBrokerAccCriteria(string searchCriteria)
        {
            throw new NotImplementedException();
        }

        // TODO GetBrokerDetails (MasterService.GetBrokerMaster in MasterService.cs)
        public clsZipFile GetBrokerDetails(int? vRecordnumber, bool AllRecords, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetDpAccCriteria (MasterService.getDpAccCriteria in MasterService.2.svc.cs)
        public clsZipFile GetDpAccCriteria(string searchCriteria)
        {
            throw new NotImplementedException();
        }

        // TODO GetDpDetails (MasterService.GetDpMaster in MasterService.2.svc.cs)
        public clsZipFile GetDpDetails(int? vRecordnumber, bool AllRecords, string tcOptiontype, out int vCount, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetDpLookupDetails (MasterService.GetDpLookup in MasterService.2.svc.cs)
        public clsZipFile GetDpLookupDetails()
        {
            throw new NotImplementedException();
        }

        // TODO GetInternalCode (MasterService.GetInternalCodes in MasterService.2.svc.cs)
        public clsZipFile GetInternalCode(string tcOptionName)
        {
            throw new NotImplementedException();
        }

        // TODO UpdateBrokerMaster (MasterService.UpdateBrokerMaster in MasterService.cs)
        public string UpdateBrokerMaster(DpMasterParam vDpMaster, string useraction)
        {
            throw new NotImplementedException();
        }

        // TODO UpdateDpMaster (MasterService.UpdateDpMaster in MasterService.2.svc.cs)
        public string UpdateDpMaster(DpMasterParam vDpMaster, string useraction)
        {
            throw new NotImplementedException();
        }

        // TODO getBrokerDetails (MasterService.getBrokerDetails in MasterService.cs)
        public clsZipFile getBrokerDetails(string tcMainString, string tcOutputFileName, int tnNoOfCopies, string tcCompnayName, string tcAction)
        {
            throw new NotImplementedException();
        }

        // TODO getDpDetails (MasterService.getDpDetails in MasterService.2.svc.cs)
        public clsZipFile getDpDetails(string tcMainString, string tcOutputFileName, int tnNoOfCopies, string tcCompnayName, string tcAction)
        {
            throw new NotImplementedException();
        }
    }
}
