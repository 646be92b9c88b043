using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllSubGroupMaster : bllBase
    {
        public bllSubGroupMaster(modUser user) : base(user)
        {
        }

        // TODO GetSubGroupMaster (MasterService.GetSubGroupMaster in MasterService.5.svc.cs)
        public clsZipFile GetSubGroupMaster(int? vRecordnumber, bool AllRecords, string vSubGroupCode, bool IsLoadCountry, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetSubfamily (MasterService.GetSubfamily in MasterService.5.svc.cs)
        public clsZipFile GetSubfamily(int tnAngleselection, string tcMainString, string cOutputFileName, int NoOfCopies, string tcCompnayName, string cAction)
        {
            throw new NotImplementedException();
        }

        // TODO SetSubGroupMaster (MasterService.SetSubGroupMaster in MasterService.5.svc.cs)
        public string SetSubGroupMaster(FullFamilyMaster vSubGroupParam, string UserAction, out string gMessage)
        {
            gMessage = default(string);
            throw new NotImplementedException();
        }

        // TODO getSubGroupMasterSearch (MasterService.getSubGroupMasterSearch in MasterService.5.svc.cs)
        public clsZipFile getSubGroupMasterSearch(string tcMainstring)
        {
            throw new NotImplementedException();
        }
    }
}
