using System;
using System.Data;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    public class bllFirmIntialMarginExposureCalculation : bllBase
    {
        public bllFirmIntialMarginExposureCalculation(modUser user) : base(user)
        {
        }

        /// <summary>The rows of an earlier result (a zip in the download folder) written as the report file OutputFileName.</summary>
        public clsZipFile DosFONOPLFileCreation(string cZipFileName, string calledFor, int tnCopies, string CompName, string TranDate, string LedgerDate, string Exchange, string OutputFileName)
        {
            DataTable rows = Compressor.DecompExecute<DataTable>(File.ReadAllBytes(getDownloadPath(SafeFileName(cZipFileName, ""))));
            string outputType;
            return PrintFile(rows, OutputFileName, 1, "FONOPL", null, out outputType, CompName, tnCopies);
        }

        /// <summary>The risk-limit file (version|client|limit a line) from the deposit file (client|deposit a line): each limit the deposit less the client's ledger balance.</summary>
        public clsZipFile OmnenowRisklimitfile(string tcFilepath, string tcDeposxmlfile, string tcVersionnumber, bool tlOmnesysfile, string tcExchangeoperation, int tnIgnoreProvider, out string tcRiskfile)
        {
            var deposits = ReadUpload(tcDeposxmlfile).ToDictionary(l => l[0].Trim(), l => decimal.Parse(l[1]));
            DataTable rows = GetDataTable(@"select :version as version, d as clientcode, coalesce((select sum(amount) from ledger where firmnumber = :firm and clientcode = d), 0) as balance
  from unnest(string_to_array(:clients, ',')) d order by d", Param(":version", tcVersionnumber ?? ""), Param(":firm", User.FirmNumber), Param(":clients", string.Join(",", deposits.Keys)));
            rows.Columns.Add("limit", typeof(double));
            foreach (DataRow row in rows.Rows)
                row["limit"] = (double)(deposits[row["clientcode"].ToString()] - Convert.ToDecimal(row["balance"]));
            rows.Columns.Remove("balance");
            tcRiskfile = SafeFileName(tcFilepath, "RiskLimit.txt");
            return WriteExportFile(tcRiskfile, rows, "|", false);
        }

        /// <summary>Per client the F&amp;O position of the settlement (in tcSettlementfilter when given) up to the date, the client's margin on it, its ledger balance up to
        /// tdFinancedate and the violation (margin plus debit balance) above the amount, ordered by the column tcOrderdataby names; with tnAllSms, the message to each client in violation (none is sent).</summary>
        public clsZipFile derpossummary(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnVallan, DateTime tdTransactiondate, string tcDbfalias, int tnAngleselection, string tcBackend, int tnOnlyfofa, DateTime tdFinancedate, int tnExcludebillspan, bool tlFamily, int tnOnlyviolation, double tnViolationamount, string tcOrderdataby, int tnIgnoresubbroker, int tnClienttrades, int tnFoStocks, int tnMarginstock, string tcSettlementfilter, int tnIlliquidpickup, DateTime tdIlliquiddate, int tnAllSms, int tnCorporateCollateralfactor, out string vXmlFileName, int tnPickupltp, DateTime tdMarketdate)
        {
            DataTable rows = GetDataTable(@"with p as (select clientcode, sum(quantity) as netqty, sum(quantity * rate) as positionvalue from trades t
  where " + bllTransactionDeletion.SettlementIn + @" and firmnumber = :firm and segment = 'FO' and (:exch = '' or exchangecode = :exch) and (:book = '' or booktypecode = :book) and (:vallan = 0 or settlementno = :vallan)
    and tradedate <= :d group by clientcode),
r as (select p.*, c.clientname, c.mobileno, coalesce(m.marginamount, 0) as margin,
             coalesce((select sum(amount) from ledger l where l.firmnumber = :firm and l.clientcode = p.clientcode and l.voucherdate <= :fin), 0) as ledgerbalance
        from p join clientmaster c on c.firmnumber = :firm and c.clientcode = p.clientcode
        left join clientmargin m on m.firmnumber = :firm and m.clientcode = p.clientcode and m.margindate = :d)
select clientcode, clientname, mobileno, netqty, positionvalue, margin, ledgerbalance, greatest(margin + ledgerbalance, 0) as violation,
       case when :sms = 1 and margin + ledgerbalance > :amount then 'Dear ' || clientname || ', your margin shortfall on ' || to_char(cast(:d as date), 'DD/MM/YYYY') || ' is ' || round(margin + ledgerbalance, 2) end as smstext
  from r where :only = 0 or margin + ledgerbalance > :amount order by clientcode",
                Param(":firm", User.FirmNumber), Param(":exch", tcExchangecode ?? ""), Param(":book", tcBooktypecode ?? ""), Param(":vallan", tnVallan), Param(":d", tdTransactiondate.Date),
                Param(":sms", tnAllSms), Param(":amount", tnViolationamount), Param(":only", tnOnlyviolation), Param(":setl", bllTransactionDeletion.Keys(tcSettlementfilter)),
                Param(":fin", tdFinancedate.Date));
            rows.DefaultView.Sort = rows.Columns.Contains(tcOrderdataby ?? "") ? tcOrderdataby : "";
            rows = rows.DefaultView.ToTable();
            vXmlFileName = WriteReportFile(rows.Copy(), null, "DerPosSummary.xml", null)?.ZipName ?? "";
            return ToZipFile(rows);
        }
    }
}
