/*
 * Lists one day's trades of clients that have a custodian and saves each trade's custodial mark.
 */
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
            // Each row is one update keyed by trade id and limited to the param's date, and the
            // sum counts the rows changed. Three rows, one with an id from another date, give "2
            // trade(s) saved".
            return listMarkUnmark.Sum(row => ExecuteNonQuery("update trades set custodial = :mark where firmnumber = :firm and tradeid = :id and tradedate = :d",
                Param(":mark", row.Custodial), Param(":firm", User?.FirmNumber), Param(":id", row.TradeId), Param(":d", param.TradeDate.Date))) + " trade(s) saved";
        }

        public clsZipFile getCustodialMarkupdetails(modCustodialMarkUnmarkparam param, out string[] RoleButton)
        {
            RoleButton = RoleButtons("Custodial Mark Unmark");
            // An empty or null client code lists all clients. Rows are ordered by client and then
            // by trade id.
            return ToZipFile(GetDataTable(@"select tradeid, clientcode, custodiancode, exchangecode, scripcode, quantity, rate, custodial from trades join clientmaster using (firmnumber, clientcode)
 where firmnumber = :firm and tradedate = :d and custodiancode is not null and (:cl = '' or clientcode = :cl) order by 2, 1",
                Param(":firm", User?.FirmNumber), Param(":d", param.TradeDate.Date), Param(":cl", param.ClientCode ?? "")));
        }
    }
}
