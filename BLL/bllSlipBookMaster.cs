using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllSlipBookMaster : bllBase
    {
        public bllSlipBookMaster(modUser user) : base(user)
        {
        }

        // TODO ExProcSlipBookMast (MasterService.GetExProcSlipBookMast in MasterService.2.svc.cs)
        public string ExProcSlipBookMast(slipbookdetailsParam vGetProcSlipBookExeParm, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetDosSlipMaster (MasterService.GetDosSlipMaster in MasterService.2.svc.cs)
        public clsZipFile GetDosSlipMaster(string ccboDepository, string ccboDepositoryBooktype, string tcfilename, int tncopies, int tnFileType, int nchkentDepo, int nchkentSliptype, string tcFirmname, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }

        // TODO getslipbook (MasterService.getSlipBookMaster in MasterService.2.svc.cs)
        public clsZipFile getslipbook(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
