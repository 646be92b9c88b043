/*
 * Works out interest on each client's daily debit balances over a date range and totals
 * institutional clients' trades by month. Each of the two methods runs one SQL query. Firm and
 * client filter strings are normalised by BLLDuplicateEntryReports.List before they are bound. An
 * empty firm list falls back to the user's own firm. Arbitrageinterest returns its rows twice: as
 * a written CSV report, named through the out parameter, and as a zip.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllArbitrageInterest : bllBase
    {
        public bllArbitrageInterest(modUser user) : base(user)
        {
        }

        /// <summary>Per client: the days in debit and the interest on each day's balance at its dpcrate, as bllClientWiseDPCSummary computes it.</summary>
        public clsZipFile Arbitrageinterest(int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, int tnIncludemargin,
            string tcFirmFilter, string tcClientfilter, out string CsvFileName)
        {
            // d holds one row per day. k holds the filtered clients. s repeats every ledger entry
            // for each day on or after its voucher date, so summing gives that day's running
            // balance. With :margin 1, s also adds the client's latest margin on or before each
            // day. With :setoff 1 all exchanges net into one daily balance; otherwise each
            // exchange keeps its own, and margin sits under ''. A debit day is counted once even
            // if several balances are in debit. Each balance earns bal * dpcrate / 36500: 100000
            // at dpcrate 18 gives about 49.32 a day, rounded only after summing. With :credit 1,
            // credit balances subtract.
            DataTable rows = GetDataTable(@"with d as (select generate_series(cast(:sd as date), cast(:ed as date), interval '1 day')::date dt),
k as (select firmnumber, clientcode, clientname, dpcrate from clientmaster where firmnumber = any(string_to_array(:firms, ',')) and (:cl = '' or clientcode = any(string_to_array(:cl, ',')))),
s as (select firmnumber, clientcode, dt, coalesce(exchangecode, '') ex, amount from ledger join k using (firmnumber, clientcode) join d on voucherdate <= dt
 where (:ex = '' or exchangecode = :ex) and (:nofo = 0 or coalesce(exchangecode, '') not in (select exchangecode from exchangemaster where segment <> 'CM'))
 union all select firmnumber, clientcode, dt, '', marginamount from clientmargin m join k using (firmnumber, clientcode) join d on :margin = 1
 and margindate = (select max(margindate) from clientmargin x where x.firmnumber = m.firmnumber and x.clientcode = m.clientcode and x.margindate <= dt)),
b as (select firmnumber, clientcode, dt, sum(amount) bal from s group by 1, 2, 3, case when :setoff = 1 then '' else ex end),
r as (select firmnumber, clientcode, clientname, dpcrate, count(distinct dt) filter (where bal > 0) debitdays,
 round(sum(case when bal > 0 or :credit = 1 then bal else 0 end * dpcrate / 36500), 2) interest from b join k using (firmnumber, clientcode) group by 1, 2, 3, 4)
select * from r where interest <> 0 order by 1, 2", Param(":firms", BLLDuplicateEntryReports.List(tcFirmFilter) == "" ? User.FirmNumber : BLLDuplicateEntryReports.List(tcFirmFilter)),
                Param(":cl", BLLDuplicateEntryReports.List(tcClientfilter)), Param(":sd", tdIntstartdate.Date), Param(":ed", tdIntenddate.Date), Param(":ex", tcExchangecode ?? ""),
                Param(":nofo", tnExcludefo), Param(":margin", tnIncludemargin), Param(":setoff", tnSetoff), Param(":credit", tnCreditInterest));
            // The writer gets a copy, so whatever it does to its table leaves rows unchanged for
            // the zip below. The GUID makes each run's stored file name unique.
            clsZipFile csv = WriteReportFile(rows.Copy(), "ArbitrageInterest_" + Guid.NewGuid().ToString("N") + ".csv", "ArbitrageInterest.csv", "");
            // If the report writer returns null, the caller gets an empty name but still receives
            // the zip.
            CsvFileName = csv == null ? "" : csv.ZipName;
            return ToZipFile(rows);
        }

        /// <summary>Institutional clients' turnover and brokerage per month; with tnInclstkprice 1 their net position's value.</summary>
        public clsZipFile getInstturnbrokerage(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            // Stockvalue values the month's net quantity at the last rate of the same scrip,
            // segment and strike on or before the end date. Null strikes match each other, and
            // ties go to the highest tradeid. Buying 100 and selling 40 with a last rate of 50
            // gives 60 * 50 = 3000. Multiplying by :stk makes the column 0 unless tnInclstkprice
            // is 1. Turnover uses absolute quantities, so buys and sales both add.
            return ToZipFile(GetDataTable(@"select t.firmnumber, t.clientcode, c.clientname, to_char(t.tradedate, 'yyyy-MM') tradingmonth,
       round(sum(abs(t.quantity) * t.rate), 2) turnover, round(sum(t.brokerage), 2) brokerage,
       round(:stk * sum(t.quantity * (select x.rate from trades x where x.scripcode = t.scripcode and x.segment = t.segment and x.strikeprice is not distinct from t.strikeprice and x.tradedate <= :ed order by x.tradedate desc, x.tradeid desc limit 1)), 2) stockvalue
  from trades t join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode
 where c.isinstitution and t.tradedate between :sd and :ed and (:firms = '' or t.firmnumber = any(string_to_array(:firms, ',')))
   and (:br = '' or c.branchcode = any(string_to_array(:br, ','))) and (:pr = '' or t.productcode = any(string_to_array(:pr, ',')))
 group by 1, 2, 3, 4 order by 1, 2, 4",
                Param(":stk", tnInclstkprice), Param(":sd", tdStartdate.Date), Param(":ed", tdEnddate.Date), Param(":firms", BLLDuplicateEntryReports.List(tcFirmfilter) == "" ? User.FirmNumber : BLLDuplicateEntryReports.List(tcFirmfilter)), Param(":br", BLLDuplicateEntryReports.List(tcBranchFilter)), Param(":pr", BLLDuplicateEntryReports.List(tcProductFilter))));
        }
    }
}
