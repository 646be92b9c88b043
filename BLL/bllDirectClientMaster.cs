using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllDirectClientMaster : bllBase
    {
        public bllDirectClientMaster(modUser user) : base(user)
        {
        }

        // TODO ExProcDirectClientMast (MasterService.ExProcDirectClientMast in MasterService.3.svc.cs)
        public string ExProcDirectClientMast(DirectClientMParam vGetProcsDirectclientParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetDiectDPmaster (MasterService.GetDiectDPmaster in MasterService.3.svc.cs)
        public clsZipFile GetDiectDPmaster(string DPMainString)
        {
            throw new NotImplementedException();
        }

        // TODO GetDirectClientMasterDetails (MasterService.getDirectClientMasterDetails in MasterService.3.svc.cs)
        public clsZipFile GetDirectClientMasterDetails(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetDosDirectClientMaster (MasterService.GetDosDirectClientMaster in MasterService.4.svc.cs)
        public clsZipFile GetDosDirectClientMaster(string tcfilename, string ctxtAlphaSelFrom, string ctxtAlphaSelTo, string ctxtCompNamFrom, string ctxtCompNamTo, string UDSstr, int tncopies, int tnFileType, int redAlpha, int redRange, int redUds, int chkEntAcc, int chkAlphaSel, string tcFirmname, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }

        // TODO GetInstitutionalClient (MasterService.GetInstitutionalClient in MasterService.3.svc.cs)
        public clsZipFile GetInstitutionalClient(string ClientMainString)
        {
            throw new NotImplementedException();
        }

        // TODO GetMainClient (MasterService.GetMainClient in MasterService.3.svc.cs)
        public clsZipFile GetMainClient(string ClientMainString)
        {
            throw new NotImplementedException();
        }
    }
}
