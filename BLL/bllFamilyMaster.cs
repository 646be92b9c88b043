using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllFamilyMaster : bllBase
    {
        public bllFamilyMaster(modUser user) : base(user)
        {
        }

        // TODO GetBlankFamilySegmentActivation (MasterService.GetBlankFamilySegmentActivation in MasterService.5.svc.cs)
        public clsZipFile GetBlankFamilySegmentActivation(string tcOptionName)
        {
            throw new NotImplementedException();
        }

        // TODO GetFamilyDetails (MasterService.GetFamilyDetails in MasterService.5.svc.cs)
        public clsZipFile GetFamilyDetails(int? vRecordnumber, bool AllRecords, string vFamilyCode, bool IsLoadCountry, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetFamilyOtherDetails (MasterService.GetFamilyOtherDetails in MasterService.5.svc.cs)
        public clsZipFile GetFamilyOtherDetails()
        {
            throw new NotImplementedException();
        }

        // TODO GetFamilySegmentActivation (MasterService.GetFamilySegmentActivation in MasterService.5.svc.cs)
        public clsZipFile GetFamilySegmentActivation(string vFamilyCode, int tnActive)
        {
            throw new NotImplementedException();
        }

        // TODO SetFamilyDetails (MasterService.SetFamilyDetails in MasterService.5.svc.cs)
        public string SetFamilyDetails(FullFamilyMaster vFamilyParam, string UserAction, out string gMessage)
        {
            gMessage = default(string);
            throw new NotImplementedException();
        }

        // TODO getfamily (MasterService.getfamily in MasterService.5.svc.cs)
        public clsZipFile getfamily(string tcMainString, int tnAngleSelection, string tcOutputFileName, int tnNoOfCopies, string tcCompnayName, string tcAction)
        {
            throw new NotImplementedException();
        }

        // TODO getfamilyMasterSearch (MasterService.getfamilyMasterSearch in MasterService.5.svc.cs)
        public clsZipFile getfamilyMasterSearch(string tcMainstring)
        {
            throw new NotImplementedException();
        }
    }
}
