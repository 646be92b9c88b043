using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllOpeningBalances : bllBase
    {
        public bllOpeningBalances(modUser user) : base(user)
        {
        }

        // TODO GetDosOpbalMaster (MasterService.GetDosOpbalMaster in MasterService.3.svc.cs)
        public clsZipFile GetDosOpbalMaster(string ccboExch, string ccboBranch, string tcfilename, int tncopies, int tnFileType, int nchkentExch, int nchkentBranch, string tcFirmname, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }

        // TODO OpningBalSave (MasterService.OpningBalSave in MasterService.3.svc.cs)
        public string OpningBalSave(string loOpBal, bool DrCREqual, string ccboBranch, string ccboExch, string CSEGMENTPERMITTED, string FinStartdate, int tnProductcode)
        {
            throw new NotImplementedException();
        }

        // TODO getOpeningBalDetails (MasterService.getOpeningBalDetails in MasterService.3.svc.cs)
        public clsZipFile getOpeningBalDetails()
        {
            throw new NotImplementedException();
        }

        // TODO getOpeningBalances (MasterService.getOpeningBalances in MasterService.3.svc.cs)
        public clsZipFile getOpeningBalances(string tcBranchcode, string tcExchangecode, string tcProductCode)
        {
            throw new NotImplementedException();
        }
    }
}
