using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBeneficiarydetails : bllBase
    {
        public bllBeneficiarydetails(modUser user) : base(user)
        {
        }

        // TODO GetBeneficiarydet (MasterService.getBeneficiarydetails in QweryDataService.cs)
        public clsZipFile GetBeneficiarydet(int tnEntireexchange, string tcExchange, DateTime tdStartdate, DateTime tdEnddate, string tcBeneficiaryfilter, int tnInclDirectpayout, string tcUploadTrantype, string tcScripfilter, string tcClientfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, string tcOptionType, DateTime tdMarketdate, int tnIncludenotionalentries)
        {
            throw new NotImplementedException();
        }

        // TODO GetScriplist (MasterService.getScrip in QweryDataService.cs)
        public clsZipFile GetScriplist(string tcoption, string tcBranchfilter, DateTime tdPoadate)
        {
            throw new NotImplementedException();
        }

        // TODO getBenDetailsDosfile (MasterService.getBeneficiaryDetDosprint in QweryDataService.cs)
        public clsZipFile getBenDetailsDosfile(int tnEntireexchange, string tcExchange, DateTime tdStartdate, DateTime tdEnddate, string tcBeneficiaryfilter, string tcFileName, int tnCopies, string p_OutputType, string tcBendpcode, int tnInclDirectpayout, string tcUploadTrantype, string tcScripfilter, string tcClientfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, string tcOptionType, DateTime tdMarketdate, int tnIncludenotionalentries)
        {
            throw new NotImplementedException();
        }
    }
}
