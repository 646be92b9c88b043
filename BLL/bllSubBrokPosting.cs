using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllSubBrokPosting : bllBase
    {
        public bllSubBrokPosting(modUser user) : base(user)
        {
        }

        // TODO UpdateSubBrokPosting (MasterService.UpdateSubBrokPosting in QweryDataService.cs)
        public clsZipFile UpdateSubBrokPosting(string tcSubBrokFile, string tcBrokPostingFile, int tnEntirebranch, string tcBranchcode, int tnRegisteredsubroker, int Position, int tnUseselectedSeries, double tnTdspercentage, string tcTdsperaccount, DateTime tdStartdate, DateTime tdEnddate, int tnApplygst, string tcCgstAccountcode, string tcSgstAccountcode, string tcIgstAccountcode, string tcUgstAccountcode, int tnUseStoreddata)
        {
            throw new NotImplementedException();
        }

        // TODO getClientValidate (MasterService.getClientValidate in QweryDataService.cs)
        public clsZipFile getClientValidate(string tcSubstring)
        {
            throw new NotImplementedException();
        }

        // TODO getExchBookDetails (MasterService.getExchBookDetails in QweryDataService.cs)
        public clsZipFile getExchBookDetails(DateTime tdStartDate, DateTime tdEndDate, out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getSubBrokerage (MasterService.getSubBrokerage in QweryDataService.cs)
        public clsZipFile getSubBrokerage(string FileName, int tnEntirebranch, string tcBranchcode, int tnRegisteredsubroker, int Position, ref string mResult)
        {
            throw new NotImplementedException();
        }
    }
}
