using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllEmployerMaster : bllBase
    {
        public bllEmployerMaster(modUser user) : base(user)
        {
        }

        // TODO ExProcEmpMast (MasterService.ExProcEmpMast in MasterService.3.svc.cs)
        public string ExProcEmpMast(EmployerParam vGetProcEmpParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getEmployer (MasterService.getEmployer in MasterService.3.svc.cs)
        public clsZipFile getEmployer(out string[] RoleButton, string tcUseraction)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
