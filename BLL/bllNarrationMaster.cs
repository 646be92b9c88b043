using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllNarrationMaster : bllBase
    {
        public bllNarrationMaster(modUser user) : base(user)
        {
        }

        // TODO ExProcNarrtionMast (MasterService.ExProcNarrtionMast in MasterService.3.svc.cs)
        public string ExProcNarrtionMast(NarrationParam vGetProcsNarrationMastParam, string UserAction, string OptionName)
        {
            throw new NotImplementedException();
        }

        // TODO getDosNarrMast (MasterService.getDosNarrMast in MasterService.3.svc.cs)
        public clsZipFile getDosNarrMast(string tcfilename, int tncopies, int tnFileType, string tcFirmname, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }

        // TODO getNarrtionMasterDetails (MasterService.getNarrtionMasterDetails in MasterService.3.svc.cs)
        public clsZipFile getNarrtionMasterDetails(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
