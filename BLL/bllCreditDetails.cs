/*
 * Lists the firm's dealers and exports the clients' credit as on a date to a CSV. The export can
 * be filtered by dealer and client list, and option C narrows it to clients in credit.
 */
using System.Data;
using Model;

namespace BLL
{
    public class bllCreditDetails : bllBase
    {
        public bllCreditDetails(modUser user) : base(user)
        {
        }

        /// <summary>The firm's dealers (the master ExportCreditDetails filters by).</summary>
        public clsZipFile GetCreditDetailsMaster()
        {
            return ToZipFile(GetDataTable("select dealercode, dealername from dealermaster where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>The clients' credit (ledger credit balance) as on the date; tcOption "C": only clients in credit.</summary>
        public clsZipFile ExportCreditDetails(CreditDetailsParam mMappingParamSC, string tcOption)
        {
            var p = mMappingParamSC;
            // The left join keeps clients with no ledger entry, whose credit is 0. Credit is the
            // negated sum, so a ledger total of -300 shows 300. With option C only sums below zero
            // pass; this also drops clients without entries, because their sum is null.
            DataTable rows = GetDataTable("select c.clientcode, c.clientname, c.dealercode, -coalesce(sum(l.amount), 0) credit from clientmaster c left join ledger l on l.firmnumber = c.firmnumber " +
                "and l.clientcode = c.clientcode and l.voucherdate <= :d where c.firmnumber = :firm and :dl in ('', c.dealercode) and (:cl = '' or c.clientcode = any(string_to_array(:cl, ','))) " +
                "group by 1, 2, 3 having :opt <> 'C' or sum(l.amount) < 0 order by 1", Param(":d", p.tdAsondate.Date), Param(":firm", User.FirmNumber), Param(":dl", p.tcDealercode ?? ""),
                Param(":cl", p.tcClientcode ?? ""), Param(":opt", tcOption ?? ""));
            // The given file name is CreditDetails_ followed by the date as ddMMyyyy.
            return WriteReportFile(rows, p.tcFilename, "CreditDetails_" + p.tdAsondate.ToString("ddMMyyyy") + ".csv", null);
        }
    }
}
