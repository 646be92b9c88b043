/*
 * Lists the firm's clients for a books inspection, keeping those that meet one of three
 * date-bounded tests chosen by OptionName.
 */
using System;
using Model;

namespace BLL
{
    public class bllInspOfBooks : bllBase
    {
        public bllInspOfBooks(modUser user) : base(user)
        {
        }

        /// <summary>Clients opened (OptionName OPENED), trading (TRADED), else with postings in the period.</summary>
        public clsZipFile getClientDetails(DateTime FromDate, DateTime ToDate, string OptionName)
        {
            // The option is compared in upper case. Any value other than OPENED or TRADED, null
            // included, falls to the ledger-postings test. Both date bounds are inclusive.
            return ToZipFile(GetDataTable(@"select clientcode, clientname, createddate from clientmaster c where firmnumber = :firm and
 case upper(:opt) when 'OPENED' then createddate between :sd and :ed
 when 'TRADED' then exists (select 1 from trades t where t.firmnumber = c.firmnumber and t.clientcode = c.clientcode and t.tradedate between :sd and :ed)
 else exists (select 1 from ledger l where l.firmnumber = c.firmnumber and l.clientcode = c.clientcode and l.voucherdate between :sd and :ed) end order by 1",
                Param(":firm", User.FirmNumber), Param(":opt", OptionName ?? ""), Param(":sd", FromDate.Date), Param(":ed", ToDate.Date)));
        }
    }
}
