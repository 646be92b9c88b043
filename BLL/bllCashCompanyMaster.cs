using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllCashCompanyMaster : bllBase
    {
        public bllCashCompanyMaster(modUser user) : base(user)
        {
        }

        // TODO GetCashCompanyMasterDetails (MasterService.GetCashCompanyMasterDetails in MasterService.4.svc.cs)
        public clsZipFile GetCashCompanyMasterDetails(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetCashCompanyMasterUpdate (MasterService.GetCashCompanyMasterUpdate in MasterService.4.svc.cs)
        public string GetCashCompanyMasterUpdate(CashCompanyMasterParam vCashCompanyMasterParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetCashCompanyMasterView (MasterService.GetCashCompanyMasterView in MasterService.4.svc.cs)
        public clsZipFile GetCashCompanyMasterView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string tcOptionType, out int SearchRecNo)
        {
            vCount = default(int);
            SearchRecNo = default(int);
            throw new NotImplementedException();
        }

        // TODO GetDosCashCompanyMaster (MasterService.GetDosCashCompanyMaster in MasterService.4.svc.cs)
        public clsZipFile GetDosCashCompanyMaster(string lcMainString, string tcfilename, int tncopies, int tnFileType, string tcFirmname, string tcOrderBy, string lcStartCode, string lcEndCode, string lcStartName, string lcEndName, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }

        // TODO SearchCashCompanyMaster (MasterService.SearchCashCompanyMaster in MasterService.4.svc.cs)
        public clsZipFile SearchCashCompanyMaster(string lcSearchstring, string lcSubString)
        {
            throw new NotImplementedException();
        }
    }
}
