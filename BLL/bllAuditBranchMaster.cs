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

        public clsZipFile getAuditReceiptRequest(DateTime tdStartdate, DateTime tdEnddate, string tcOperator, int tnEntireOperator)
        {
            return ToZipFile(GetDataTable(@"select requestid, clientcode, amount, status, action, operator, changedon from receiptrequestaudit
 where firmnumber = :firm and changedon::date between :sd and :ed and (:all = 1 or operator = :op) order by changedon, auditid",
                Param(":firm", User.FirmNumber), Param(":sd", tdStartdate.Date), Param(":ed", tdEnddate.Date), Param(":all", tnEntireOperator), Param(":op", tcOperator ?? "")));
        }
    }
}
