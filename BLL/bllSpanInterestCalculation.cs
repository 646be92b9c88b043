using System;
using System.Data;
using System.Globalization;
using Model;

namespace BLL
{
    public class bllSpanInterestCalculation : bllBase
    {
        public bllSpanInterestCalculation(modUser user) : base(user)
        {
        }

        /// <summary>The screen's choices: exchanges with tcOptionType "E", firms with "F", else the firm's clients; RoleButton the user's rights on it.</summary>
        public clsZipFile SpanIntCalFillDetails(string tcOptionType, out string[] RoleButton)
        {
            RoleButton = RoleButtons("SpanInterestCalculation");
            string option = (tcOptionType ?? "").Trim().ToUpper();
            return ToZipFile(option.StartsWith("E") ? GetDataTable("select exchangecode, exchangename, segment from exchangemaster order by 1")
                : option.StartsWith("F") ? GetDataTable("select firmnumber, firmname from multicompany order by 1")
                : ClientPickList(0, "", ""));
        }

        /// <summary>Per client and day from fromDate to toDate (toDate itself when interestToDate is "Y"): the span margin in force (clientmargin) less the
        /// client's ledger credit, when above the threshold, charged at the client's rate (interestrate) a year; with isRateCode 1 code is the rate for every
        /// client, else code picks one client ("" all). billingType 1 sums each client's days. The rows go to the CSV named resultPath in the download folder.</summary>
        public void Spaninterestcalculation(string boardStatusDir, DateTime fromDate, DateTime toDate, int userKey, int userLevel, int roleType, string code, int isRateCode, double contractAmount, int billingType, SpanInterest threshold, string level, string spanInterestURL, string interestToDate, string localPath, ref string resultPath, string d, string p, string z, string x, int interestException, string listSettlementType, ref clsZipFile zipFile)
        {
            DataTable rows = GetDataTable(@"with k as (select c.clientcode, c.clientname, case when :rc = 1 then :rate else r.rate end rate from clientmaster c
 left join interestrate r using (firmnumber, clientcode) where c.firmnumber = :firm and (:rc = 1 or :code = '' or c.clientcode = :code)),
s as (select clientcode, clientname, rate, dt, greatest(coalesce((select marginamount from clientmargin m where m.firmnumber = :firm and m.clientcode = k.clientcode
 and m.margindate <= dt order by margindate desc limit 1), 0) - greatest(-coalesce((select sum(amount) from ledger l where l.firmnumber = :firm
 and l.clientcode = k.clientcode and l.voucherdate <= dt), 0), 0), 0) funded from k, generate_series(cast(:fd as date), cast(:td as date), interval '1 day') g(dt) where rate is not null)
select clientcode, clientname, min(dt)::date fromdate, max(dt)::date todate, sum(funded) funded, round(sum(funded * rate / 36500), 2) interest from s where funded > :th
 group by 1, 2, case when :bill = 1 then null else dt end order by 1, 3", Param(":rc", isRateCode), Param(":rate", isRateCode == 1 ? Convert.ToDecimal(code, CultureInfo.InvariantCulture) : 0m),
                Param(":firm", User.FirmNumber), Param(":code", (code ?? "").Trim()), Param(":fd", fromDate.Date), Param(":td", toDate.Date.AddDays("Y".Equals(interestToDate, StringComparison.OrdinalIgnoreCase) ? 0 : -1)),
                Param(":th", (int)threshold), Param(":bill", billingType));
            clsZipFile csv = WriteReportFile(rows.Copy(), "SpanInterest_" + Guid.NewGuid().ToString("N") + ".csv", "SpanInterest.csv", null);
            resultPath = csv == null ? "" : csv.ZipName;
            zipFile = ToZipFile(rows);
        }
    }
}
