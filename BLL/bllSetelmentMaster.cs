using System;
using System.Collections.Generic;
using Model;
using Model.TransactionModel;

namespace BLL
{
    public class bllSetelmentMaster : bllBase
    {
        public bllSetelmentMaster(modUser user) : base(user)
        {
        }

        // TODO ExProcSettleMast (MasterService.ExProcSettleMast in DayToDayService.2.svc.cs)
        public string ExProcSettleMast(SettelmentParam vGetProcSettleParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getClearingExchdet (MasterService.getClearingExchdet in DayToDayService.2.svc.cs)
        public clsZipFile getClearingExchdet(string tcExchange, string tcBooktypecode)
        {
            throw new NotImplementedException();
        }

        // TODO getDosReportSettelmentMaster (MasterService.getDosReportSettelmentMaster in DayToDayService.2.svc.cs)
        public clsZipFile getDosReportSettelmentMaster(string tcExchange, string tcBooktype, int tnFileType, int tncopies, string tcfilename, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }

        // TODO getSettelmentMasterDetails (MasterService.getSettelmentMasterDetails in DayToDayService.2.svc.cs)
        public clsZipFile getSettelmentMasterDetails(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
