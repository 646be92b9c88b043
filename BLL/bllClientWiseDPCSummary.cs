using System;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Delayed payment charges: interest at the client's dpcrate (% a year) on each day's debit balance.</summary>
    public class bllClientWiseDPCSummary : bllBase
    {
        public bllClientWiseDPCSummary(modUser user) : base(user)
        {
        }

        /// <summary>Per client, the days in debit and the interest of the period on each day's ledger balance: of the exchange given (blank: all),
        /// without F&amp;O exchanges (tnExcludefo 1), netted across exchanges (tnSetoff 1, else each exchange's debit on its own), plus the margin in force
        /// (tnIncludemargin 1); credit balances earn it back with tnCreditInterest 1; only interest above tnChargeabove. The rows also go to cFileName (XML) and CsvFileName.</summary>
        public clsZipFile ClientDPCSummary(DateTime tdStartdate, DateTime tdEnddate, int tnDatasessionid, int tnCreditInterest, int tnExcludefo, int tnSetoff, string tcExchangecode, int tnIncludemargin, int tnChargeabove, out string cFileName, out string CsvFileName)
        {
            DataTable rows = GetDataTable(@"with d as (select cast(generate_series(cast(:sd as date), cast(:ed as date), interval '1 day') as date) dt),
src as (select l.clientcode, d.dt, coalesce(l.exchangecode, '') ex, l.amount from ledger l join d on l.voucherdate <= d.dt
         where l.firmnumber = :firm and (:ex = '' or l.exchangecode = :ex) and (:nofo = 0 or coalesce(l.exchangecode, '') not in (select exchangecode from exchangemaster where segment <> 'CM'))
        union all
        select m.clientcode, d.dt, '', m.marginamount from d join clientmargin m on m.firmnumber = :firm and :margin = 1
         and m.margindate = (select max(margindate) from clientmargin x where x.firmnumber = m.firmnumber and x.clientcode = m.clientcode and x.margindate <= d.dt)),
b as (select clientcode, dt, sum(amount) bal from src group by clientcode, dt, case when :setoff = 1 then '' else ex end)
select c.clientcode, c.clientname, c.dpcrate, count(distinct b.dt) filter (where bal > 0) debitdays,
       round(sum(case when bal > 0 or :credit = 1 then bal else 0 end * c.dpcrate / 36500), 2) interest
  from b join clientmaster c on c.firmnumber = :firm and c.clientcode = b.clientcode
 group by 1, 2, 3 having abs(round(sum(case when bal > 0 or :credit = 1 then bal else 0 end * c.dpcrate / 36500), 2)) > :above order by 1",
                Param(":firm", User.FirmNumber), Param(":sd", tdStartdate.Date), Param(":ed", tdEnddate.Date), Param(":ex", tcExchangecode ?? ""), Param(":nofo", tnExcludefo),
                Param(":margin", tnIncludemargin), Param(":setoff", tnSetoff), Param(":credit", tnCreditInterest), Param(":above", tnChargeabove));
            clsZipFile xml = WriteReportFile(rows.Copy(), "ClientDPC.xml", "ClientDPC.xml", "");
            clsZipFile csv = WriteReportFile(rows.Copy(), "ClientDPC.csv", "ClientDPC.csv", "");
            cFileName = xml == null ? "" : xml.ZipName;
            CsvFileName = csv == null ? "" : csv.ZipName;
            return ToZipFile(rows);
        }

        public clsZipFile getClientList()
        {
            return ToZipFile(GetDataTable("select clientcode, clientname, branchcode, dpcrate from clientmaster where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Posts the file's "client|interest" lines as one journal voucher: each client debited, the interest account credited the total;
        /// SaveFile lists the postings.</summary>
        public string ImportJvProcess(JvImportparam vJvImportparam, out clsZipFile SaveFile)
        {
            var p = vJvImportparam;
            var rows = ReadUpload(p.FileName).Where(f => f.Length > 1 && bllImportMarginStatement.Number(f[1]) != null)
                .Select(f => Tuple.Create(f[0].Trim(), bllImportMarginStatement.Number(f[1]).Value, p.Narration, false)).ToList();
            SaveFile = null;
            if (rows.Count == 0)
                return "No charges to post";
            rows.Add(Tuple.Create(p.AccountCode, -rows.Sum(r => r.Item2), p.Narration, false));
            string voucherNo = new bllCashBankPayDetails(User).Post(null, "JV", p.VoucherDate, rows, null, p.SeriesCode, null, null);
            SaveFile = WriteReportFile(GetDataTable("select voucherno, voucherdate, clientcode, amount, narration from ledger where firmnumber = :firm and voucherno = :no order by entryid",
                Param(":firm", User.FirmNumber), Param(":no", voucherNo)), "DPCVoucher.csv", "DPCVoucher.csv", "");
            return "Voucher " + voucherNo + " posted for " + (rows.Count - 1) + " client(s)";
        }
    }
}
