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
    }
}
