using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllClientInformation : bllBase
    {
        public bllClientInformation(modUser user) : base(user)
        {
        }

        // TODO CheckVolBrokCode (MasterService.CheckVolBrokCode in MasterService.cs)
        public string CheckVolBrokCode(string vDuplicateValue, string vCheckFor)
        {
            throw new NotImplementedException();
        }

        // TODO GetClientGuardianDetails (MasterService.GetClientGuardianDetails in MasterService.cs)
        public clsZipFile GetClientGuardianDetails(int RecordNo, ref string Clientcode, out string tcClientName)
        {
            tcClientName = default(string);
            throw new NotImplementedException();
        }

        // TODO UpdateCluserdefined (MasterService.UpdateCluserdefined in MasterService.cs)
        public string UpdateCluserdefined(string tcClientcode, UserdefinedDetailsSC mUserDefine)
        {
            throw new NotImplementedException();
        }

        // TODO getBulkBankandDpDetails (MasterService.getBulkBankandDpDetails in MasterService.cs)
        public clsZipFile getBulkBankandDpDetails(List<CLDetMasterSC> _list)
        {
            throw new NotImplementedException();
        }

        // TODO getUserdefinedModirec (MasterService.getUserdefinedModirec in MasterService.cs)
        public clsZipFile getUserdefinedModirec(string tcClientcode)
        {
            throw new NotImplementedException();
        }
    }
}
