using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllScripWiseDematDetails : bllBase
    {
        public bllScripWiseDematDetails(modUser user) : base(user)
        {
        }

        // TODO CheckRole (MasterService.CheckRole in DayToDayService.5.svc.cs)
        public string CheckRole(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO CheckSettlement (MasterService.CheckSettlement in DayToDayService.5.svc.cs)
        public string CheckSettlement(getSettlementMaster SelectedBseEXchItem)
        {
            throw new NotImplementedException();
        }

        // TODO InsertScripData (MasterService.InsertScripData in DayToDayService.5.svc.cs)
        public string InsertScripData(string tcOption, string fileName, string tcExchange, string tcSettlement, DateTime tdTransactionDate, int tnUniqueMenuID)
        {
            throw new NotImplementedException();
        }

        // TODO getSharesDematDetails (MasterService.getSharesDematDetails in DayToDayService.5.svc.cs)
        public clsZipFile getSharesDematDetails(ScripWiseDematDetailsparam param, int tnAngleSelction)
        {
            throw new NotImplementedException();
        }
    }
}
