using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllScripWiseMarkupDelivery : bllBase
    {
        public bllScripWiseMarkupDelivery(modUser user) : base(user)
        {
        }

        // TODO GetXMLFileName (MasterService.GetXMLFileName in DayToDayService.3.svc.cs)
        public string GetXMLFileName(string FileName, string RateOfAmount, string FilterCriteria)
        {
            throw new NotImplementedException();
        }

        // TODO getClientlisttable (MasterService.getClientlisttable in DayToDayService.3.svc.cs)
        public clsZipFile getClientlisttable(string tcCashstring, string tcFostring, int tnclientcodeAngle, int tnScripCodeAngle, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter)
        {
            throw new NotImplementedException();
        }

        // TODO getNoDeliveryInformation (MasterService.getNoDeliveryInformation in DayToDayService.3.svc.cs)
        public clsZipFile getNoDeliveryInformation(string SettlementFilter, string OptionName, string FilterString, out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
