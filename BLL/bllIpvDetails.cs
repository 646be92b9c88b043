using System;
using System.Collections.Generic;
using Model;

namespace BLL.DayToDay.General_Deductions
{
    public class bllIpvDetails : bllBase
    {
        public bllIpvDetails(modUser user) : base(user)
        {
        }

        // TODO GetIpvDetails (MasterService.GetIpvDetails in DayToDayService.6.svc.cs)
        public clsZipFile GetIpvDetails(DateTime dStartDate, DateTime dEndDate, string cClientCode, string cStatus)
        {
            throw new NotImplementedException();
        }

        // TODO GetIpvDocumentDetails (MasterService.GetIpvDocumentDetails in DayToDayService.6.svc.cs)
        public clsZipFile GetIpvDocumentDetails(DateTime dReceiptDate, string cClientCode, string cMobileNo, string cDocumentType, string cStatus)
        {
            throw new NotImplementedException();
        }

        // TODO SetIpvDetails (MasterService.SetIpvDetails in DayToDayService.6.svc.cs)
        public clsZipFile SetIpvDetails(DateTime dStartDate, DateTime dEndDate, string cClientCode, string cFileName)
        {
            throw new NotImplementedException();
        }
    }
}
