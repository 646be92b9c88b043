using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllCTCLterminal : bllBase
    {
        public bllCTCLterminal(modUser user) : base(user)
        {
        }

        // TODO ExProcCTCLterminal (MasterService.ExProcCTCLterminal in MasterService.3.svc.cs)
        public string ExProcCTCLterminal(CTCLterminalParam vGetProcCTCLtermParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetDosCTCLTerminal (MasterService.GetDosCTCLTerminal in MasterService.3.svc.cs)
        public clsZipFile GetDosCTCLTerminal(string tcfilename, int tncopies, int tnFileType, string tcFirmname, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }

        // TODO getCTCLterminal (MasterService.getCTCLterminalDetails in MasterService.3.svc.cs)
        public clsZipFile getCTCLterminal(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
