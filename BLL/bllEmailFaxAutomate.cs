using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllEmailFaxAutomate : bllBase
    {
        public bllEmailFaxAutomate(modUser user) : base(user)
        {
        }

        // TODO ClientEmailFaxSave (MasterService.ClientEmailFaxSave in MasterService.3.svc.cs)
        public string ClientEmailFaxSave(List<EmailFaxAutomateSC> loemailfaxupdate, List<EmailreportlookupSC> loemailfaxinsert, bool saveupdate, string clientcode, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getEmailButtonEnDe (MasterService.getEmailButtonEnDe in MasterService.3.svc.cs)
        public string[] getEmailButtonEnDe(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getEmailFaxAutomate (MasterService.getEmailFaxAutomate in MasterService.3.svc.cs)
        public clsZipFile getEmailFaxAutomate(string tcMainstringClient)
        {
            throw new NotImplementedException();
        }

        // TODO getEmailFaxAutomateGrid (MasterService.getEmailFaxAutomateGrid in MasterService.3.svc.cs)
        public clsZipFile getEmailFaxAutomateGrid(string tcMainstring, bool DosReport, string tcfilename, string ctxtAlphaSelFrom, string ctxtAlphaSelTo, string ctxtCompNamFrom, string ctxtCompNamTo, string UDSstr, int tncopies, int tnFileType, int redAlpha, int redRange, int redUds, int chkEntAcc, int chkAlphaSel, string tcFirmname, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }
    }
}
