using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllNEATreaminal : bllBase
    {
        public bllNEATreaminal(modUser user) : base(user)
        {
        }

        // TODO ExProcNeatMast (MasterService.ExProcNeatMast in MasterService.3.svc.cs)
        public string ExProcNeatMast(NEATerminalParam vGetProcNeatParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getNEATeminalreg (MasterService.getNEATeminalreg in MasterService.3.svc.cs)
        public clsZipFile getNEATeminalreg(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
