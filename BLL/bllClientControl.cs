using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllClientControl : bllBase
    {
        public bllClientControl(modUser user) : base(user)
        {
        }

        // TODO ClientControl (MasterService.ClientControl in QweryDataService.cs)
        public clsZipFile ClientControl(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnorefirmnumber, int tnIgnoresubbroker, DateTime tdSpandate, int tnApplycredit, int tnIncludebenbalance, DateTime tdPoadate, string tcFirmfilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcFamilyfilter, string tcSubgroupfilter, string tcTeamleaderfilter, string tcIntroducerfilter, string tcRelmanagerfilter, string tcDealerfilter, DateTime tdMarketdate, int tnUptodate, string PreFinancialYear, out string p_OutputType, int tnApprovedscrips, bool tlApprovedOnly, int tnIgnoreCuspastocks, int tnIncludecashmargin, int tnCompletemaster)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }

        // TODO ClientControlDetails (MasterService.ClientControlDetails in QweryDataService.cs)
        public clsZipFile ClientControlDetails()
        {
            throw new NotImplementedException();
        }

        // TODO ClientControlExchPref (MasterService.ClientControlExchPref in QweryDataService.cs)
        public clsZipFile ClientControlExchPref()
        {
            throw new NotImplementedException();
        }

        // TODO Clientcontrolbreakup (MasterService.Clientcontrolbreakup in QweryDataService.cs)
        public clsZipFile Clientcontrolbreakup(int tnAngleselection, string tcMainstring, string tcSubstring, string tcFirmFilter, DateTime tdPoadate, int tnProductgroup, string tcClientcode, string tcBranchcode, int tnIgnorecusaaccount, double tnAboveage, DateTime tdMarketdate, DateTime tdSpandate)
        {
            throw new NotImplementedException();
        }

        // TODO GetClientEmailDetails (MasterService.GetClientEmailDetails in QweryDataService.cs)
        public EmailParameter GetClientEmailDetails(string cClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO GetDosClientControl (MasterService.GetDosClientControl in QweryDataService.cs)
        public clsZipFile GetDosClientControl(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnorefirmnumber, int tnIgnoresubbroker, DateTime tdSpandate, int tnApplycredit, int tnIncludebenbalance, DateTime tdPoadate, string tcFirmfilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcFirstExch, string tcSecondExch, string tcThirdExch, string tcFourthExch, string tnOrderBy, int tnAscending, string tcFilterBy, string tcfilename, int tncopies, int tnFileType, string tcFirmname, string tcFamilyfilter, string tcSubgroupfilter, string tcTeamleaderfilter, string tcIntroducerfilter, string tcRelmanagerfilter, string tcDealerfilter, DateTime tdMarketdate, int tnUptodate, string PreFinancialYear, out string p_OutputType, int tnApprovedscrips, int tnIgnoreCuspastocks, int tnIncludecashmargin, int tnCompletemaster)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }
    }
}
