using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllNoDeliveryMarking : bllBase
    {
        public bllNoDeliveryMarking(modUser user) : base(user)
        {
        }

        // TODO NoDelGridData (MasterService.NoDeliveryInfo in DayToDayService.cs)
        public clsZipFile NoDelGridData(string ExchBookTypeSettle, int tnAngleSelection, string tcOptionName, DateTime vTransactionDate)
        {
            throw new NotImplementedException();
        }

        // TODO UpdateDelMark (MasterService.UpdateDelMarking in DayToDayService.cs)
        public string UpdateDelMark(string NoDelivery, string tcOptionName)
        {
            throw new NotImplementedException();
        }
    }
}
