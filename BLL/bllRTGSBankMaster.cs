using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllRTGSBankMaster : bllBase
    {
        public bllRTGSBankMaster(modUser user) : base(user)
        {
        }

        // TODO GetRTGSBankMaster (MasterService.GetRTGSBankMaster in MasterService.2.svc.cs)
        public clsZipFile GetRTGSBankMaster(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SetRTGSBankMaster (MasterService.SetRTGSBankMaster in MasterService.2.svc.cs)
        public string SetRTGSBankMaster(string RTGSBankName, string IFSCCode, string Branch, string City, string State, string RTGSBankAddress, string MICRcode, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getBankSearch (MasterService.getRTGSBankSearch in MasterService.2.svc.cs)
        public clsZipFile getBankSearch(string lcSearchFilter)
        {
            throw new NotImplementedException();
        }

        // TODO getRTGSBankDosFile (MasterService.getRTGSBankDosFile in MasterService.2.svc.cs)
        public clsZipFile getRTGSBankDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName)
        {
            throw new NotImplementedException();
        }
    }
}
