using System;
using System.Collections.Generic;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>Charges on orders placed through the dealer (trades not online): a rate an order (orderassistcharge), by product ('' any other).</summary>
    public class bllOrderAssistCharges : bllBase
    {
        public bllOrderAssistCharges(modUser user) : base(user)
        {
        }

        public clsZipFile OrdAssistChrgDetails()
        {
            return ToZipFile(GetDataTable("select o.productcode, p.productname, o.rate from orderassistcharge o left join productmaster p on p.productcode::text = o.productcode " +
                "where o.firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)));
        }

        /// <summary>Per client and product: assisted orders (an order number, else a trade, each counted once), the rate, the charge, turnover and brokerage.</summary>
        public clsZipFile getOrderAssistcharges(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            var b = new List<OracleParameter>();
            string from = BLLCTCLTerminalBrok.Trades(b, User?.FirmNumber, tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnInclstkprice);
            return ToZipFile(GetDataTable("select a.*, a.orders * a.rate charge from (select t.firmnumber, t.clientcode, max(c.clientname) clientname, t.productcode, " +
                "count(distinct coalesce(t.orderno, t.tradeid::text)) orders, coalesce((select o.rate from orderassistcharge o where o.firmnumber = t.firmnumber and o.productcode in (t.productcode, '') " +
                "order by o.productcode desc limit 1), 0) rate, " + BLLCTCLTerminalBrok.Turnover + " turnover, sum(t.brokerage) brokerage" + from + "and not t.online group by 1, 2, 4) a order by 1, 2, 4",
                b.ToArray()));
        }
    }
}
