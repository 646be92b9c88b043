using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllExchangeMaster : bllBase
    {
        public bllExchangeMaster(modUser user) : base(user)
        {
        }

        // TODO GetEmployeeMaster (MasterService.getEmployeeTargetMaster in MasterService.6.svc.cs)
        public clsZipFile GetEmployeeMaster(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetExchangeDetails (MasterService.GetExchangeMasterDetail in MasterService.6.svc.cs)
        public string GetExchangeDetails(getExchangeMast vExchParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetExchangeMaster (MasterService.getExchangeMaster in MasterService.6.svc.cs)
        public clsZipFile GetExchangeMaster(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SetEmpTargetMaster (MasterService.SetEmpTargetMaster in MasterService.6.svc.cs)
        public string SetEmpTargetMaster(EmployeeTargetMaster vExchParam)
        {
            throw new NotImplementedException();
        }
    }
}
