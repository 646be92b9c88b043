/*
 * Maintains the firm's trading members. A save hands SaveByAction the insert, update and delete
 * statements for one member, together with UserAction and one set of five binds. The list query
 * joins each member to its client's name, and client lookups for the member form go through
 * bllNBFCPoaClientSlipBMast.
 */
using Model;

namespace BLL
{
    public class bllTradingmemberMaster : bllBase
    {
        public bllTradingmemberMaster(modUser user) : base(user)
        {
        }

        public string ExProcTradingmemberMast(TradingMemberParam vGetProcsTradingMemParam, string UserAction)
        {
            var o = vGetProcsTradingMemParam;
            // The insert ends in on conflict do nothing, so adding a member code that already
            // exists leaves the stored row unchanged instead of raising an error.
            return SaveByAction("Trading member " + o.MemberCode, UserAction,
                "insert into tradingmember values (:firm, :code, :name, :exch, :client) on conflict do nothing",
                "update tradingmember set membername = :name, exchangecode = :exch, clientcode = :client where firmnumber = :firm and membercode = :code",
                "delete from tradingmember where firmnumber = :firm and membercode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", o.MemberCode), Param(":name", o.MemberName), Param(":exch", o.ExchangeCode), Param(":client", o.ClientCode));
        }

        public clsZipFile getTradingmemberMaster(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Trading Member Master");
            // The left join keeps members whose client code has no clientmaster row, showing a
            // null client name; order by 1 sorts by member code.
            return ToZipFile(GetDataTable("select t.membercode, t.membername, t.exchangecode, t.clientcode, c.clientname from tradingmember t " +
                "left join clientmaster c using (firmnumber, clientcode) where t.firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)));
        }

        /// <summary>The clients whose code or name holds tcMainstring, for a member's client account.</summary>
        public clsZipFile getTraidingClientDetails(string tcMainstring)
        {
            return new bllNBFCPoaClientSlipBMast(User).getClientMaster(tcMainstring);
        }
    }
}
