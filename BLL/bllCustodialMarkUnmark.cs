using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    public class bllCustodialMarkUnmark : bllBase
    {
        public bllCustodialMarkUnmark(modUser user) : base(user)
        {
        }

        public string SaveCustodialMark(List<MarkUnmarkDetails> listMarkUnmark, modCustodialMarkUnmarkparam param)
        {
            int marked = listMarkUnmark.Sum(row => ExecuteNonQuery("update trades set custodial = :mark where firmnumber = :firm and tradeid = :id and tradedate = :d",
                Param(":mark", row.Custodial), Param(":firm", User?.FirmNumber), Param(":id", row.TradeId), Param(":d", param.TradeDate.Date)));
            return marked + " trade(s) saved";
        }

        public clsZipFile getCustodialMarkupdetails(modCustodialMarkUnmarkparam param, out string[] RoleButton)
        {
            RoleButton = RoleButtons("Custodial Mark Unmark");
            return ToZipFile(GetDataTable(@"select t.tradeid, t.clientcode, c.custodiancode, t.exchangecode, t.scripcode, t.quantity, t.rate, t.custodial from trades t
  join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode
 where t.firmnumber = :firm and t.tradedate = :d and c.custodiancode is not null and (:cl = '' or t.clientcode = :cl) order by t.clientcode, t.tradeid",
                Param(":firm", User?.FirmNumber), Param(":d", param.TradeDate.Date), Param(":cl", param.ClientCode ?? "")));
        }
    }
}
