using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllSetupAccountsMaster : bllBase
    {
        public bllSetupAccountsMaster(modUser user) : base(user)
        {
        }

        // TODO GetDosSetupAccountsMaster (MasterService.GetDosSetupAccountsMaster in MasterService.4.svc.cs)
        public clsZipFile GetDosSetupAccountsMaster(string lcMainString, string tcfilename, int tncopies, int tnFileType, string tcFirmname, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }

        // TODO GetSetupAccountMasterUpdate (MasterService.GetSetupAccountMasterUpdate in MasterService.4.svc.cs)
        public string GetSetupAccountMasterUpdate(SetupAccountsParam vSetupAccountsParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetSetupAccountsDetails (MasterService.GetSetupAccountsDetails in MasterService.4.svc.cs)
        public clsZipFile GetSetupAccountsDetails(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetSetupAccountsMaster (MasterService.GetSetupAccountsMaster in MasterService.4.svc.cs)
        public clsZipFile GetSetupAccountsMaster(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string tcOptionType, out string CsvFileName, out int SearchRecNo)
        {
            vCount = default(int);
            CsvFileName = default(string);
            SearchRecNo = default(int);
            throw new NotImplementedException();
        }

        // TODO GetSetupBankUniqueNo (MasterService.GetSetupBankUniqueNo in MasterService.4.svc.cs)
        public clsZipFile GetSetupBankUniqueNo()
        {
            throw new NotImplementedException();
        }

        // TODO SearchSetupAccountMaster (MasterService.SearchSetupAccountMaster in MasterService.4.svc.cs)
        public clsZipFile SearchSetupAccountMaster(string lcSearchstring, string lcSubString)
        {
            throw new NotImplementedException();
        }
    }
}
