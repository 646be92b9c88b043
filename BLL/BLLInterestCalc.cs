/*
 * Calculates interest on client ledger balances and builds the journal that posts it. InterestCalc
 * runs one query that rebuilds each client's balance for every day of the range and turns the
 * summed balances into interest. It then adds GST columns and writes a pipe-separated journal in
 * which each client's lines net to zero. SaveIntCalc later reads that journal file back into the
 * ledger, so both must keep the same field order. The remaining methods fill the page's lookup
 * lists.
 */
using System;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class BLLInterestCalc : bllBase
    {
        public BLLInterestCalc(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Interest at lnInterestAmt % a year on each client's daily ledger balance over the dates (debit balances; credit ones too
        /// when lnCreditInterest is 1), by the filters; one balance across exchanges when lnSetOffExch is 1. With tnapplygst 1, 18% GST:
        /// CGST and SGST for clients of tcServicestate, else IGST. JvImport is the journal (firm|voucher|account|exchange|amount|narration)
        /// that SaveIntCalc posts; vFileDetail the CSV when lnFileGen is 1.
        /// </summary>
        public clsZipFile InterestCalc(DateTime dtJournal, DateTime dtStartDate, DateTime dtEndDate, double lnInterestAmt, string lcSeriesCode,
            string lcAccountCode, int lnEntireBranch, string lcBranchCode, int lnSetOffExch, string lcExchCode, int lnExcludeDerivative,
            int lnEntireFirm, string lcFirmNum, int lnSetOffCashAcc, int lnEntireProduct, int lnProductCode, int lnCreditInterest,
            string lcNarr1, string lcNarr2, string lcNarr3, string lcNarr4, int lnIgnoreFamily, int lnFileGen, int lnProductInterest,
            string lcProductString, string lnInterestFreq, int lnIgnoreInactive, int lnclearbalance, int lnIgnoreMutualfund, string tcBlockomgeo,
            out clsZipFile vFileDetail, string tccgstaccount, string tcsgstaccount, string tcigstaccount, string tcugstaccount, int tnapplygst,
            string tcProductcode, string tcClientFilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname,
            string tcServicestate, string tcIncomeIntoffsetaccount, out clsZipFile GstIntDet, out clsZipFile JvImport, int tnreceiptonrealized,
            int tnMarkettype, int tnUsePaymentstop, int tnNewformat, int tnInterstonInt, out clsZipFile ClientZip)
        {
            // Each day's balance is the sum of all ledger amounts dated on or before that day, so
            // entries before the start date count too. Interest is the sum of daily balances times
            // rate over 36500, a yearly rate on a 365-day year. For example, 10000 held for 30
            // days at 18 gives 300000 × 18 / 36500 = 147.95. Negative balances count only when
            // credit interest is on, and then they reduce the total. Clients whose rounded
            // interest is zero are dropped. Client filter C limits by code range, N by
            // case-insensitive name range, and any other value applies no limit.
            DataTable rows = GetDataTable(@"with l as (
  select l.firmnumber, l.clientcode, case when :setoff = 1 then '' else coalesce(l.exchangecode, '') end as exch, l.voucherdate, l.amount
    from ledger l join clientmaster c on c.firmnumber = l.firmnumber and c.clientcode = l.clientcode
    left join exchangemaster e on e.exchangecode = l.exchangecode
   where l.voucherdate <= :t and (:allfirm = 1 or l.firmnumber = :firm) and (:allbr = 1 or c.branchcode = :br)
     and (:ex = '' or l.exchangecode = any(string_to_array(:ex, ','))) and (:noder = 0 or coalesce(e.segment, '') <> 'FO')
     and (:nomf = 0 or coalesce(e.segment, '') <> 'MF') and (:allprod = 1 or l.productcode = :prod) and (:fam = 0 or c.familycode is null)
     and (:inact = 0 or c.active) and (:real = 0 or l.amount > 0 or l.reconciled)
     and (:cf not in ('C', 'N') or (:cf = 'C' and c.clientcode between :c1 and :c2) or (:cf = 'N' and upper(c.clientname) between upper(:n1) and upper(:n2)))),
b as (select l.firmnumber, l.clientcode, l.exch, d.day, sum(l.amount) as bal
  from l join (select cast(g as date) as day from generate_series(cast(:f as date), cast(:t as date), interval '1 day') g) d on l.voucherdate <= d.day
  group by 1, 2, 3, 4)
select b.firmnumber, b.clientcode, b.exch as exchangecode, c.clientname, coalesce(c.state, '') as state,
       round(sum(case when b.bal > 0 or :cr = 1 then b.bal else 0 end) * cast(:rate as numeric) / 36500, 2) as interest
  from b join clientmaster c on c.firmnumber = b.firmnumber and c.clientcode = b.clientcode
 group by 1, 2, 3, 4, 5 having round(sum(case when b.bal > 0 or :cr = 1 then b.bal else 0 end) * cast(:rate as numeric) / 36500, 2) <> 0 order by 2, 3",
                Param(":setoff", lnSetOffExch), Param(":f", dtStartDate.Date), Param(":t", dtEndDate.Date), Param(":allfirm", lnEntireFirm), Param(":firm", lcFirmNum ?? ""),
                Param(":allbr", lnEntireBranch), Param(":br", lcBranchCode ?? ""), Param(":ex", lcExchCode ?? ""), Param(":noder", lnExcludeDerivative),
                Param(":nomf", lnIgnoreMutualfund), Param(":allprod", lnEntireProduct), Param(":prod", lnProductCode), Param(":fam", lnIgnoreFamily),
                Param(":inact", lnIgnoreInactive), Param(":real", tnreceiptonrealized), Param(":cf", tcClientFilter ?? ""), Param(":c1", tcStartclientcode ?? ""),
                Param(":c2", tcEndclientcode ?? ""), Param(":n1", tcStartclientname ?? ""), Param(":n2", tcEndclientname ?? ""), Param(":cr", lnCreditInterest), Param(":rate", lnInterestAmt));
            // The GST columns are added to the same table, so the CSV and the GST zip carry them.
            foreach (string column in new[] { "cgst", "sgst", "igst" })
                rows.Columns.Add(column, typeof(decimal));
            var jv = new DataTable();
            foreach (string column in new[] { "firmnumber", "voucherno", "account", "exchangecode", "amount", "narration" })
                jv.Columns.Add(column);
            // Every line of one run shares the voucher: the series code followed by the journal
            // date as yyyyMMdd. Blank narrations are left out of the joined text.
            string voucher = lcSeriesCode + dtJournal.ToString("yyyyMMdd"), narration = string.Join(" ", new[] { lcNarr1, lcNarr2, lcNarr3, lcNarr4 }.Where(n => !string.IsNullOrWhiteSpace(n)));
            foreach (DataRow row in rows.Rows)
            {
                // half is 9% of the interest, rounded to 2 places, and 0 without GST. For example,
                // 147.95 gives 13.32.
                decimal interest = (decimal)row["interest"], half = tnapplygst == 1 ? Math.Round(interest * 0.09m, 2) : 0;
                // The compare is exact. A null service state matches only clients with no state,
                // because the query turns a missing state into empty text.
                bool local = (string)row["state"] == (tcServicestate ?? "");
                row["cgst"] = local ? half : 0;
                row["sgst"] = local ? half : 0;
                row["igst"] = local ? 0 : 2 * half;
                // The client is debited interest plus 18% GST, and the lines below credit the
                // income account and each GST account. For example, 174.59 is balanced by 147.95,
                // 13.32 and 13.32, or by 147.95 and 26.64 IGST.
                jv.Rows.Add(row["firmnumber"], voucher, row["clientcode"], row["exchangecode"], interest + 2 * half, narration);
                jv.Rows.Add(row["firmnumber"], voucher, lcAccountCode, row["exchangecode"], -interest, narration);
                // GST components that are zero get no line, so without GST each client has just
                // two lines.
                foreach (var gst in new[] { Tuple.Create(tccgstaccount, "cgst"), Tuple.Create(tcsgstaccount, "sgst"), Tuple.Create(tcigstaccount, "igst") })
                    if ((decimal)row[gst.Item2] != 0)
                        jv.Rows.Add(row["firmnumber"], voucher, gst.Item1, row["exchangecode"], -(decimal)row[gst.Item2], narration);
            }
            // A stamp down to milliseconds keeps the file names of separate runs apart.
            string stamp = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            vFileDetail = lnFileGen == 1 ? WriteReportFile(rows, "Interest" + stamp + ".csv", "Interest.csv", "") : null;
            GstIntDet = tnapplygst == 1 ? ToZipFile(rows.DefaultView.ToTable(false, "clientcode", "exchangecode", "interest", "cgst", "sgst", "igst")) : null;
            // The journal is null when no client has interest, and there is then nothing for
            // SaveIntCalc to post.
            JvImport = jv.Rows.Count == 0 ? null : WriteExportFile("InterestJV" + stamp + ".txt", jv, "|", false);
            // The list is made distinct because a client has one row per exchange unless exchanges
            // are set off.
            ClientZip = ToZipFile(rows.DefaultView.ToTable(true, "clientcode", "clientname"));
            return ToZipFile(rows);
        }

        public clsZipFile getDetails(out string[] RoleButton)
        {
            // Fills the page's allowed buttons for the InterestCalc screen before loading the
            // accounts.
            RoleButton = RoleButtons("InterestCalc");
            return ToZipFile(GetDataTable("select accountcode, accountname from setupaccounts where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile getIntCalcFirm()
        {
            // Lists every firm, not only the login's, to match the all-firm option of
            // InterestCalc.
            return ToZipFile(GetDataTable("select firmnumber, firmname from multicompany order by 1"));
        }

        public clsZipFile getIntCalcBranch()
        {
            return ToZipFile(GetDataTable("select branchcode, branchname from branchmaster where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile getIntCalcProduct()
        {
            return ToZipFile(GetDataTable("select productcode, productname from productmaster order by 1"));
        }

        public clsZipFile getClientList()
        {
            return ToZipFile(GetDataTable("select clientcode, clientname from clientmaster where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        public string getClientName(string lcClientCode)
        {
            return Convert.ToString(ExecuteScalar("select clientname from clientmaster where firmnumber = :firm and clientcode = :cl",
                Param(":firm", User.FirmNumber), Param(":cl", lcClientCode ?? "")));
        }

        /// <summary>Posts the interest journal file that InterestCalc wrote (its JvImport) into the ledger on TransDate.</summary>
        public string SaveIntCalc(ModBreakupParamSC _Param)
        {
            int count = 0;
            // Each line holds firm, voucher, account, exchange, amount and narration in the order
            // InterestCalc writes them. The financial year comes from the login, an empty exchange
            // is stored as null, and count adds the rows each insert reports.
            foreach (string[] line in ReadUpload(_Param.FileName))
                count += ExecuteNonQuery(@"insert into ledger (firmnumber, financialyear, voucherno, vouchertype, voucherdate, clientcode, exchangecode, amount, narration)
 values (:firm, :fy, :vno, 'JV', :d, :acc, nullif(:ex, ''), cast(:amt as numeric), :narr)", Param(":firm", line[0]), Param(":fy", User.FinancialYear),
                    Param(":vno", line[1]), Param(":d", _Param.TransDate.Date), Param(":acc", line[2]), Param(":ex", line[3]), Param(":amt", line[4]), Param(":narr", line[5]));
            return count + " entries saved";
        }
    }
}
