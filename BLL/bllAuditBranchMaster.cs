using System;
using Model;

namespace BLL
{
    public class bllAuditBranchMaster : bllBase
    {
        public bllAuditBranchMaster(modUser user) : base(user)
        {
        }

        public clsZipFile getAuditBranchMaster(DateTime tdStartdate, DateTime tdEnddate, string tcOperator, int tnSelectioncriteria)
        {
            string error = null;
            return new bllService1(User).AuditBranchMaster(tdStartdate, tdEnddate, tcOperator, null, tnSelectioncriteria, null, null, null, null, ref error);
        }

        // TODO getAuditReceiptRequest (MasterService.AuditReceiptRequest in DayToDayService.4.svc.cs)
        public clsZipFile getAuditReceiptRequest(DateTime tdStartdate, DateTime tdEnddate, string tcOperator, int tnEntireOperator)
        {
            throw new NotImplementedException();
        }
    }
}
