using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllCustodianDVPTradeBreakup : bllBase
    {
        public bllCustodianDVPTradeBreakup(modUser user) : base(user)
        {
        }

        // TODO SetCustodialDVPBreakup (MasterService.SetCustodialDVPBreakup in DayToDayService.3.svc.cs)
        public string SetCustodialDVPBreakup(string Exchcode, string Groupcode, int Vallan, string ClientCode, string ScripCode, string Operation)
        {
            throw new NotImplementedException();
        }

        // TODO getCustodialClientlisttable (MasterService.getCustodialClientlisttable in DayToDayService.3.svc.cs)
        public clsZipFile getCustodialClientlisttable(string tcCashstring, string tcFostring, int tnclientcodeAngle, int tnScripCodeAngle)
        {
            throw new NotImplementedException();
        }
    }
}
