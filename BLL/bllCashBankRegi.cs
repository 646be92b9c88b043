using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllCashBankRegi : bllBase
    {
        public bllCashBankRegi(modUser user) : base(user)
        {
        }

        /// <summary>The account's receipts (debits) and payments (credits) in the dates, with each voucher's other accounts; with a unit (day, month), totals a unit.</summary>
        DataTable Register(string account, DateTime start, DateTime end, int particularExchange, string exchange, int entireBranch, string branches, int entireZone, string zones,
            int entireRegion, string regions, string unit = null)
        {
            Func<int, string, string> list = (entire, filter) => entire == 1 ? "" : bllTransactionDeletion.Keys(filter);
            return GetDataTable((unit == null ? "select * " : "select date_trunc(:unit, voucherdate)::date as period, sum(receipt) as receipt, sum(payment) as payment, sum(receipt - payment) as net ") +
                @"from (select l.voucherdate, l.voucherno, l.vouchertype, l.chequeno, (select string_agg(o.clientcode, ',') from ledger o where o.firmnumber = l.firmnumber
 and o.voucherno = l.voucherno and o.entryid <> l.entryid) as account, l.narration, greatest(l.amount, 0) as receipt, greatest(-l.amount, 0) as payment
 from ledger l left join branchmaster b on b.firmnumber = l.firmnumber and b.branchcode = l.branchcode left join regionmaster r on r.firmnumber = b.firmnumber and r.regioncode = b.regioncode
 where l.firmnumber = :firm and l.clientcode = :account and l.voucherdate between :start and :end and (:particular = 0 or l.exchangecode = :ex)
 and (:branches = '' or l.branchcode = any(string_to_array(:branches, ','))) and (:zones = '' or r.zonecode = any(string_to_array(:zones, ',')))
 and (:regions = '' or b.regioncode = any(string_to_array(:regions, ',')))) r " + (unit == null ? "order by 1, 2" : "group by 1 order by 1"),
                Param(":firm", User.FirmNumber), Param(":account", account ?? ""), Param(":start", start.Date), Param(":end", end.Date), Param(":particular", particularExchange),
                Param(":ex", exchange ?? ""), Param(":branches", list(entireBranch, branches)), Param(":zones", list(entireZone, zones)), Param(":regions", list(entireRegion, regions)), Param(":unit", unit ?? ""));
        }

        public clsZipFile getCBankSummary(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string PreFinancialYear)
        {
            return ToZipFile(Register(tcCashbankcode, tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter));
        }

        public clsZipFile getCBankSummaryDos(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, string tcBranchcode, int tnProductcode, string p_OutputType, string p_XmlFileName, string lcDosFileName, int tnCopies, string tcCashbankName, int tncopgReportoutput, int tnEntireexchange, int tnEntirebranch, string CompanyName, int tnEntFirm, string Firmname, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string tcproductDisp, string tcPrOption)
        {
            string outputType;
            return PrintFile(Register(tcCashbankcode, tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter),
                string.IsNullOrWhiteSpace(lcDosFileName) ? p_XmlFileName : lcDosFileName, p_OutputType == "XML" ? 2 : 1, "CashBankRegister", null, out outputType, CompanyName, tnCopies);
        }

        public clsZipFile getCashBankSummary(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, string tcOption, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string PreFinancialYear, out string p_OutputType)
        {
            p_OutputType = (tcOption ?? "").Trim().ToUpper() == "M" ? "month" : "day";
            return ToZipFile(Register(tcCashbankcode, tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnEntireZone, tcZonefilter, tnEntireregion,
                tcRegionfilter, p_OutputType));
        }
    }
}
