using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllAccountGroup : bllBase
    {
        public bllAccountGroup(modUser user) : base(user)
        {
        }

        // TODO CheckGroupCodeDetails (MasterService.CheckGroupCode in MasterService.7.svc.cs)
        public clsZipFile CheckGroupCodeDetails(string ActGroupCode)
        {
            throw new NotImplementedException();
        }

        // TODO GetAccountGroupDetail (MasterService.getAccountGroupDetail in MasterService.6.svc.cs)
        public clsZipFile GetAccountGroupDetail(int? RecordNum, bool AllRecords, string OptionType, out int count, out string[] RoleButton, out clsZipFile AccountGroup)
        {
            count = default(int);
            RoleButton = default(string[]);
            AccountGroup = default(clsZipFile);
            throw new NotImplementedException();
        }

        // TODO GetAccountGroupMaster (MasterService.getAccountGroupMaster in MasterService.6.svc.cs)
        public string GetAccountGroupMaster(getAccountGroup vExchParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetActGroupUpdate (MasterService.getGroupCodeUpdate in MasterService.6.svc.cs)
        public string GetActGroupUpdate(getAccountGroup vActGrpParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetGroupComboDetails (MasterService.getAccountGroupCombo in MasterService.7.svc.cs)
        public clsZipFile GetGroupComboDetails()
        {
            throw new NotImplementedException();
        }
    }
}
