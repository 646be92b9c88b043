using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllCtclTerminalMaster : bllBase
    {
        public bllCtclTerminalMaster(modUser user) : base(user)
        {
        }

        // TODO CtclTermMappingUpdate (MasterService.CtclTermMappingUpdate in MasterService.svc.cs)
        public string CtclTermMappingUpdate(string tcOptionType, string tcExchange, string tcTerminal, string tcTerminalID, string tcDealercode, string lcOptionType)
        {
            throw new NotImplementedException();
        }

        // TODO GetCTCLTerminalOprbll (MasterService.GetCTCLTerminalOpr in MasterService.svc.cs)
        public string GetCTCLTerminalOprbll(GetCtclTerminalMaster vCTCLParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetbllCtclTerminalLoad (MasterService.getCTCLTerminalLoad in MasterService.svc.cs)
        public clsZipFile GetbllCtclTerminalLoad(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getCTCLDosFile (MasterService.getCTCLDosFile in MasterService.svc.cs)
        public clsZipFile getCTCLDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName)
        {
            throw new NotImplementedException();
        }

        // TODO getClientListSearch (MasterService.getClientListTableCTCL in MasterService.svc.cs)
        public clsZipFile getClientListSearch(int angle, string str2)
        {
            throw new NotImplementedException();
        }

        // TODO getClientName (MasterService.getClientName in MasterService.svc.cs)
        public clsZipFile getClientName(GetCtclTerminalMaster client)
        {
            throw new NotImplementedException();
        }

        // TODO getWholeCTCLDetailsbll (MasterService.getWholeCTCLTerminal in MasterService.svc.cs)
        public clsZipFile getWholeCTCLDetailsbll(string tcOptionName, string tcOptionType)
        {
            throw new NotImplementedException();
        }
    }
}
