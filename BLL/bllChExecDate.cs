using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllChExecDate : bllBase
    {
        public bllChExecDate(modUser user) : base(user)
        {
        }

        // TODO GetChangeExecdateDet (MasterService.GetChangeExecdateDet in DayToDayService.5.svc.cs)
        public clsZipFile GetChangeExecdateDet(string tcDepository, string tcExchangecode, int tnEntireserialno, long tnStartserialno, long tnEndserialno, DateTime tdOldExecutiondate, int tnOnlybentoclient, int tnPledgeinstruction, int tnEntirebatch, long tnStartbatchnumber, long tnEndbatchnumber)
        {
            throw new NotImplementedException();
        }

        // TODO SaveChangeExecDate (MasterService.SaveChangeExecDate in DayToDayService.5.svc.cs)
        public bool SaveChangeExecDate(DateTime tdNewExecutiondate, string FileName, int tnPledgeinstruction, string tcOptionType, string tcCurrentstatus)
        {
            throw new NotImplementedException();
        }
    }
}
