using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllISINMaster : bllBase
    {
        public bllISINMaster(modUser user) : base(user)
        {
        }

        // TODO ExProcISINMast (MasterService.GetExProcISINMast in MasterService.2.svc.cs)
        public string ExProcISINMast(ISINMasterParam vGetProcISINMasterParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetDosISINMaster (MasterService.GetDosISINMaster in MasterService.2.svc.cs)
        public clsZipFile GetDosISINMaster(string tcfilename, string ctxtAlphaSelFrom, string ctxtAlphaSelTo, string ctxtCompNamFrom, string ctxtCompNamTo, string UDSstr, int tncopies, int tnFileType, int redAlpha, int redRange, int redUds, int chkEntAcc, int chkAlphaSel, string tcFirmname, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }

        // TODO GetISINMasterDetails (MasterService.GetISINMasterDetails in MasterService.2.svc.cs)
        public clsZipFile GetISINMasterDetails(string tcMainstring, out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO Getcompanylisttbl (MasterService.Getcompanylisttbl in MasterService.2.svc.cs)
        public clsZipFile Getcompanylisttbl(int tnAngleselection, string tcMainstring)
        {
            throw new NotImplementedException();
        }
    }
}
