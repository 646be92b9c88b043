using Model;

namespace BLL
{
    public class bllNotionalProfitLossSummary : bllBase
    {
        public bllNotionalProfitLossSummary(modUser user) : base(user)
        {
        }

        static string Side(string type)
        {
            return string.IsNullOrWhiteSpace(type) ? "" : type.Trim().Substring(0, 1).ToUpper();
        }

        /// <summary>Per client and scrip of the settlements listed (blank: all), the open quantity of buys or sales as the cash (CM) and FO
        /// transaction types say ('B', 'S'; else both), its cost, its value at the latest strike price (else last traded rate) and the notional profit (negative: loss);
        /// sorted by scrip with angle selection 2, else by client.</summary>
        public clsZipFile getNotionalProfitLossSummary(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter)
        {
            const string type = "case when t.segment = 'CM' then :ctype else :ftype end";
            return ToZipFile(GetDataTable(@"select clientcode, scripcode, netqty, cost, round(netqty * mktrate, 2) marketvalue, mktrate, round(netqty * mktrate - cost, 2) notionalpl from (
select t.clientcode, t.scripcode, sum(t.quantity) netqty, round(sum(t.quantity * t.rate), 2) cost,
       coalesce((select strikeprice from strikeprice where firmnumber = :firm and scripcode = t.scripcode order by transdate desc limit 1),
                (select rate from trades where scripcode = t.scripcode order by tradedate desc, tradeid desc limit 1)) mktrate
  from trades t where t.firmnumber = :firm and (:clients = '' or t.clientcode = any(string_to_array(:clients, ','))) and (:scrips = '' or t.scripcode = any(string_to_array(:scrips, ',')))
   and " + bllTransactionDeletion.SettlementIn + " and (" + type + " not in ('B', 'S') or (" + type + @" = 'B') = (t.quantity > 0))
 group by 1, 2 having sum(t.quantity) <> 0) p order by case when :angle = 2 then scripcode else clientcode end, 1, 2",
                Param(":firm", User.FirmNumber), Param(":clients", bllTransactionDeletion.Keys(tcClientfilter)), Param(":scrips", bllTransactionDeletion.Keys(tcScripfilter)),
                Param(":setl", bllTransactionDeletion.Keys(tcCashsettlementfilter, tcFosettlementfilter)), Param(":ctype", Side(tcCashTransactiontype)), Param(":ftype", Side(tcFoTransactiontype)), Param(":angle", tnAngleselection)));
        }
    }
}
