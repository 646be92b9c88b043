using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllAuditBranchMaster : bllBase
    {
        public bllAuditBranchMaster(modUser user) : base(user)
        {
        }

        // TODO getAuditBranchMaster (MasterService.AuditBranchMaster in MasterService.svc.cs)
        public clsZipFile getAuditBranchMaster(DateTime tdStartdate, DateTime tdEnddate, string tcOperator, int tnSelectioncriteria)
        {
            throw new NotImplementedException();
        }
    }
}
