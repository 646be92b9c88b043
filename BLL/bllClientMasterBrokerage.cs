using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllClientMasterBrokerage : bllBase
    {
        public bllClientMasterBrokerage(modUser user) : base(user)
        {
        }

        // TODO GetBrokUpdate (MasterService.GetBrokUpdate in MasterService.6.svc.cs)
        public string GetBrokUpdate(CliMasterParam vUccParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetBrokeCodeMaster (MasterService.GetBrokMaster in MasterService.6.svc.cs)
        public clsZipFile GetBrokeCodeMaster(string Tablename)
        {
            throw new NotImplementedException();
        }

        // TODO GetChargeCodeMaster (MasterService.GetChargeCodeMaster in MasterService.6.svc.cs)
        public clsZipFile GetChargeCodeMaster(string Tablename)
        {
            throw new NotImplementedException();
        }

        // TODO GetClientBrokDetails (MasterService.GetClientMastBrok in MasterService.6.svc.cs)
        public clsZipFile GetClientBrokDetails(int? vRecordnumber, bool AllRecords, string cclientcode, string TableName, out int vCount, out string[] RoleButton, string brcode, string familycode)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
