using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    public class BLLRakshak : bllBase
    {
        public BLLRakshak(modUser user) : base(user)
        {
        }

        /// <summary>Per client and scrip of the segment (FO with vUseFoQuery, read from the F&amp;O back end, else CM from the cash one): the date's bought and
        /// sold quantities, the net up to the date, the ledger balance and, with vIncludespan, the date's margin; vError the failure's text.</summary>
        public clsZipFile getClientSnapShot(DateTime vTransactionDate, string vClientCode, string vBranchCode, bool vIncludespan, bool vUseFoQuery, string gsBackendLocal, string gsFoBackendLocal, string gsMonuBackendLocal, out string vError)
        {
            vError = "";
            try
            {
                UseLogin(User?.UserName, User?.Password, vUseFoQuery ? gsFoBackendLocal : gsBackendLocal);
                return ToZipFile(GetDataTable(@"select t.clientcode, c.clientname, c.branchcode, t.scripcode, coalesce(sum(t.quantity) filter (where t.tradedate = :d and t.quantity > 0), 0) bought,
 coalesce(-sum(t.quantity) filter (where t.tradedate = :d and t.quantity < 0), 0) sold, sum(t.quantity) netqty,
 (select coalesce(sum(amount), 0) from ledger l where l.firmnumber = t.firmnumber and l.clientcode = t.clientcode and l.voucherdate <= :d) ledgerbalance,
 case when :span then (select coalesce(sum(amount), 0) from marginbreakup m where m.firmnumber = t.firmnumber and m.clientcode = t.clientcode and m.margindate = :d) end span
 from trades t join clientmaster c using (firmnumber, clientcode) where t.firmnumber = :firm and t.tradedate <= :d and t.segment = :seg
 and :client in ('', t.clientcode) and :branch in ('', c.branchcode) group by t.firmnumber, t.clientcode, c.clientname, c.branchcode, t.scripcode order by 1, 4",
                    Param(":d", vTransactionDate.Date), Param(":span", vIncludespan), Param(":firm", User?.FirmNumber), Param(":seg", vUseFoQuery ? "FO" : "CM"),
                    Param(":client", vClientCode ?? ""), Param(":branch", vBranchCode ?? "")));
            }
            catch (Exception e)
            {
                vError = e.Message;
                return null;
            }
        }
    }
}
