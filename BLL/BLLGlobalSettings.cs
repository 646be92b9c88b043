using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class BLLGlobalSettings : bllBase
    {
        public BLLGlobalSettings(modUser user) : base(user)
        {
        }

        // TODO GetGlobalSelectionDetails (MasterService.GetGlobalSelectionDetails in MasterService.8.svc.cs)
        public clsZipFile GetGlobalSelectionDetails(string selectionCriteria)
        {
            throw new NotImplementedException();
        }

        // TODO GetMarginDetails (MasterService.GetMarginDetails in MasterService.8.svc.cs)
        public List<clsZipFile> GetMarginDetails(string fileName, string tcPeriodicity, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireFamily, string tcFamilyfilter, int tnEntiredealer, string tcDealerfilter, int tnEntireteam, string tcTeamfilter, int tnEntireintroducer, string tcIntrofilter, int tnEntireRelationship, string tcRelationfilter, int tnEntiresubfamily, string tcSubfamilyfilter, int tnSoftwareprovider, short tnignoreswprovider)
        {
            throw new NotImplementedException();
        }

        // TODO GetPeriodicity (MasterService.GetPeriodicity in MasterService.8.svc.cs)
        public clsZipFile GetPeriodicity(int ctclSoftwareProvider)
        {
            throw new NotImplementedException();
        }

        // TODO InsertMarginDetails (MasterService.InsertMarginDetails in MasterService.8.svc.cs)
        public string InsertMarginDetails(string fileName, string tcOptionName)
        {
            throw new NotImplementedException();
        }

        // TODO QuickSave (MasterService.QuickSaveMarginDetails in MasterService.8.svc.cs)
        public string QuickSave(string fileName)
        {
            throw new NotImplementedException();
        }
    }
}
