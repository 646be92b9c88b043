using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllReliFrontendpref : bllBase
    {
        public bllReliFrontendpref(modUser user) : base(user)
        {
        }

        // TODO GetExportedClforFrontendPref (MasterService.ExportFrontendpref in MasterService.8.svc.cs)
        public clsZipFile GetExportedClforFrontendPref(int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireFamily, string tcFamilyfilter, int tnEntiredealer, string tcDealerfilter, int tnEntireteam, string tcTeamfilter, int tnEntireintroducer, string tcIntrofilter, int tnEntireRelationship, string tcRelationfilter, int tnEntiresubfamily, string tcSubfamilyfilter, int tnSoftwareprovider, string tcComFirmnumber, string tcPeriodicityfilter, string tcVersionControl, int tnTemplateselection)
        {
            throw new NotImplementedException();
        }

        // TODO UpdateFrontendpre (MasterService.Updatefrontndpref in MasterService.8.svc.cs)
        public string UpdateFrontendpre(string tcFilename)
        {
            throw new NotImplementedException();
        }

        // TODO getExchRule (MasterService.getExchRule in MasterService.8.svc.cs)
        public clsZipFile getExchRule(int tnctclsoftware, string lcOption)
        {
            throw new NotImplementedException();
        }

        // TODO getrelifrontendprf (MasterService.GetRelifrontendpref in MasterService.8.svc.cs)
        public clsZipFile getrelifrontendprf(string tcPeriodicity, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireFamily, string tcFamilyfilter, int tnEntiredealer, string tcDealerfilter, int tnEntireteam, string tcTeamfilter, int tnEntireintroducer, string tcIntrofilter, int tnEntireRelationship, string tcRelationfilter, int tnEntiresubfamily, string tcSubfamilyfilter, int tnSoftwareprovider, int tnTemplateselection)
        {
            throw new NotImplementedException();
        }
    }
}
