using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllGlobalCharges : bllBase
    {
        public bllGlobalCharges(modUser user) : base(user)
        {
        }

        // TODO GetGlobalChargesDetails (MasterService.getGlobalChargesDetails in MasterService.7.svc.cs)
        public clsZipFile GetGlobalChargesDetails(int? RecordNum, bool AllRecords, string lcClientCode, string tcOptionType, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetGlobalChargesUpdate (MasterService.getGlobalChargesUpdate in MasterService.7.svc.cs)
        public string GetGlobalChargesUpdate(getglobalcharges vGlobalParm, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getChargesMasterGrid (MasterService.getChargesMasterGrid in MasterService.7.svc.cs)
        public clsZipFile getChargesMasterGrid()
        {
            throw new NotImplementedException();
        }

        // TODO getChargesUpdateGrid (MasterService.getChargesUpdateDetails in MasterService.7.svc.cs)
        public clsZipFile getChargesUpdateGrid(string lcClientCode)
        {
            throw new NotImplementedException();
        }
    }
}
