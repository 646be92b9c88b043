/*
 * Reads, in one SQL statement over trades and ledger, each client's cash holdings value,
 * derivatives result and finance balance, and lists clients for picking. The angle selection
 * decides whether the main and sub search strings match the client code or the client name. Every
 * other filter is bound as a parameter, and an empty value turns that filter off.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    public class bllCashDerFinPortfolio : bllBase
    {
        public bllCashDerFinPortfolio(modUser user) : base(user)
        {
        }

        /// <summary>Per client the cash holdings (CM) at the last rate on the POA date, the derivatives' (FO) result between the dates at the
        /// last rate and the finance ledger balance from the financial start to the end date; tcClientfilter lists codes (empty = all); the code (with
        /// tnAngleselection 1, name) starts with tcMainstring and holds tcSubstring.</summary>
        public clsZipFile GetCashDerFinPortfolio(DateTime tdStartdate, DateTime tdEnddate, DateTime tdPoadate, DateTime tdFinancialstartdate, int tnAngleselection, string tcBackend, string tcMainstring, string tcSubstring, string tcClientfilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname)
        {
            // This column name is spliced into the SQL text rather than bound as a parameter. The
            // ternary limits it to these two fixed names.
            string column = tnAngleselection == 1 ? "c.clientname" : "v.clientcode";
            // For each trade, lastrate is the rate of the latest trade in the same scrip, segment
            // and strike on or before the POA date for CM, or on or before the end date otherwise.
            // Ties on date go to the highest tradeid. For example, a CM holding of 10 with
            // lastrate 120 adds 1200 to cashvalue, and an FO buy of 10 at 100 with lastrate 120
            // adds 10 × (120 − 100) = 200 to derivatives. The ledger rows come in through union
            // all with zeros in the other two columns, so the outer group adds the three figures
            // per client. Clients with no clientmaster row drop out at the join.
            return ToZipFile(GetDataTable(@"with r as (
    select t.clientcode, t.segment, t.tradedate, t.quantity, t.rate,
           (select x.rate from trades x where x.scripcode = t.scripcode and x.segment = t.segment and x.strikeprice is not distinct from t.strikeprice and x.tradedate <= case when t.segment = 'CM' then :poa else :ed end order by x.tradedate desc, x.tradeid desc limit 1) as lastrate
      from trades t where t.firmnumber = :firm),
v as (
    select clientcode, sum(case when segment = 'CM' and tradedate <= :poa then quantity * lastrate else 0 end) as cashvalue,
           sum(case when segment <> 'CM' and tradedate between :sd and :ed then quantity * (lastrate - rate) else 0 end) as derivatives, 0 as finance
      from r group by clientcode
    union all
    select clientcode, 0, 0, sum(amount) from ledger where firmnumber = :firm and voucherdate between :fsd and :ed group by clientcode)
select v.clientcode, c.clientname, round(sum(cashvalue), 2) as cashvalue, round(sum(derivatives), 2) as derivatives, round(sum(finance), 2) as finance
  from v join clientmaster c on c.firmnumber = :firm and c.clientcode = v.clientcode
 where (:clients = '' or v.clientcode = any(string_to_array(:clients, ','))) and (:cfrom = '' or v.clientcode >= :cfrom) and (:cto = '' or v.clientcode <= :cto)
   and (:nfrom = '' or upper(c.clientname) >= upper(:nfrom)) and (:nto = '' or upper(c.clientname) <= upper(:nto))
   and " + column + " ilike :main || '%' and " + column + @" ilike '%' || :sub || '%'
 group by v.clientcode, c.clientname order by v.clientcode",
                Param(":firm", User.FirmNumber), Param(":sd", tdStartdate.Date), Param(":ed", tdEnddate.Date), Param(":poa", tdPoadate.Date), Param(":fsd", tdFinancialstartdate.Date),
                Param(":clients", tcClientfilter ?? ""), Param(":cfrom", tcStartclientcode ?? ""), Param(":cto", tcEndclientcode ?? ""), Param(":nfrom", tcStartclientname ?? ""), Param(":nto", tcEndclientname ?? ""),
                Param(":main", tcMainstring ?? ""), Param(":sub", tcSubstring ?? "")));
        }

        /// <summary>
        /// The sort is applied only when OrderCriteria is the name of an existing column. A null,
        /// unknown or compound value such as "clientname desc" leaves the order ClientPickList
        /// returned. ToTable turns the possibly sorted view into a new table for zipping.
        /// </summary>
        public clsZipFile GetClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string OrderCriteria, string tcMainstring, string tcSubstring, string tcBackend, string tcFirmfilter)
        {
            DataTable rows = ClientPickList(tnAngleselection, tcMainstring, tcSubstring);
            if (rows.Columns.Contains(OrderCriteria ?? ""))
                rows.DefaultView.Sort = OrderCriteria;
            return ToZipFile(rows.DefaultView.ToTable());
        }
    }
}
