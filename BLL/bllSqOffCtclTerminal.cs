using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllSqOffCtclTerminal : bllBase
    {
        public bllSqOffCtclTerminal(modUser user) : base(user)
        {
        }

        // TODO ExProcSqOffTermMast (MasterService.ExProcSqOffTermMast in MasterService.3.svc.cs)
        public string ExProcSqOffTermMast(SqOffCtclTerminalParam vGetProcSqOffTermParam, string OptionTyp)
        {
            throw new NotImplementedException();
        }

        // TODO getSqOffCtclTerminalDetails (MasterService.getSqOffCtclTerminalDetails in MasterService.3.svc.cs)
        public clsZipFile getSqOffCtclTerminalDetails(string Optiontyp, out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
