using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllCustodialMarkUnmark : bllBase
    {
        public bllCustodialMarkUnmark(modUser user) : base(user)
        {
        }

        // TODO SaveCustodialMark (MasterService.SaveCustodialMark in DayToDayService.5.svc.cs)
        public string SaveCustodialMark(List<MarkUnmarkDetails> listMarkUnmark, modCustodialMarkUnmarkparam param)
        {
            throw new NotImplementedException();
        }

        // TODO getCustodialMarkupdetails (MasterService.getCustodialMarkupdetails in DayToDayService.5.svc.cs)
        public clsZipFile getCustodialMarkupdetails(modCustodialMarkUnmarkparam param, out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
