using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Payment determination: the pay-in dates that payments are determined against.</summary>
    public class bllPaymentDeterminationReport : bllBase
    {
        public bllPaymentDeterminationReport(modUser user) : base(user)
        {
        }

        /// <summary>
        /// The pay-in dates (dd/MM/yyyy, empty when there is none) of the settlements whose period covers the date, for the
        /// user's firm: the cash market's (CM) and the F&amp;O segment's (FO). settlementmaster has no segment column, so a
        /// settlement is F&amp;O when its exchange or book type code ends with "FO" (FO, NFO, BFO, NSEFO ...), cash market
        /// otherwise; where several settlements of a segment cover the date, the earliest pay-in date counts.
        /// </summary>
        public void GetDate(DateTime tdTransactiondate, out string CMPayindate, out string FOPayindate)
        {
            CMPayindate = string.Empty;
            FOPayindate = string.Empty;
            DataTable table = GetDataTable(
                "select case when upper(exchangecode) like '%FO' or upper(booktypecode) like '%FO' then 'FO' else 'CM' end as segment, " +
                "min(payindate) as payindate " +
                "from settlementmaster " +
                "where cast(:trandate as date) between startdate and enddate and payindate is not null " +
                "and (:firm = '' or firmnumber = :firm) " +
                "group by 1",
                Param(":trandate", tdTransactiondate.Date),
                Param(":firm", User?.FirmNumber ?? ""));
            foreach (DataRow row in table.Rows)
            {
                string date = Convert.ToDateTime(row["payindate"]).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                if (Convert.ToString(row["segment"]) == "FO")
                    FOPayindate = date;
                else
                    CMPayindate = date;
            }
        }

        /// <summary>The screen's eliminations (Eliminations: the client categories, with their clients) and settlement filters (Settlements: the firm's settlements
        /// whose pay-out is today or later).</summary>
        public clsZipFile PaymentDeterminationDetails()
        {
            DataSet details = GetDataSet("select category, count(*) as clients from clientmaster where firmnumber = :firm group by category order by 1; " +
                "select exchangecode, booktypecode, settlementno, startdate, enddate, payindate, payoutdate from settlementmaster where firmnumber = :firm " +
                "and coalesce(payoutdate, enddate) >= current_date order by payoutdate, 1, 2, 3", Param(":firm", User?.FirmNumber));
            details.Tables[0].TableName = "Eliminations";
            details.Tables[1].TableName = "Settlements";
            return ToZipFile(details);
        }

        /// <summary>The last number used by the firm's cheque payments of a bank (all banks when empty; failing one, its cheque book's first less one)
        /// or, rtgs, by its RTGS payments.</summary>
        long LastCheque(string bank, bool rtgs)
        {
            return Convert.ToInt64(ExecuteScalar("select coalesce(max(cast(cast(chequeno as text) as bigint)), (select min(fromchequeno) - 1 from chequebook where firmnumber = :firm " +
                "and bankcode = :bank), 0) from ledger where firmnumber = :firm and cast(chequeno as text) ~ '^[0-9]+$' and (coalesce(vouchertype, '') = 'RTGS') = :rtgs " +
                "and (:bank = '' or bankcode = :bank)", Param(":firm", User?.FirmNumber), Param(":bank", bank ?? ""), Param(":rtgs", rtgs)));
        }

        /// <summary>Credit balances payable: each client's credit (from RiskFactorRows as of tdStartdate, over the firm (else tcFirmnumber) and exchange filters)
        /// less its latest margin (clientmargin) when tnIncludemargin is 1, of the clients tcMainstring and tcSubstring pick (as ClientPickList), leaving out
        /// NRI clients when tnIgnoreNriclient is 1, clients without stock when tnClearStocks is 1 and amounts not above tnChargeabove;
        /// also written to CsvFileName.</summary>
        public clsZipFile Paytoreleasenormal(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup, int tnLoginfirm, string tcSeries, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, DateTime tdCommoditydate, string tcComFirmnumber, double tnSchemeper, int tnDelayedpaycharges, int tnDpcharges, DateTime tdDpstartdate, DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, double tnOffmarket, DateTime tdMarketdate, int tnInpercentage, int tnBothside, int tnPerscriponlyonce, string tcDematfilter, int tnIgnoremaxlogic, int tnRtgsgeneratechequeno, string tcRtgsseries, int tnExcludepoa, List<DefaultBankDetails> loDefBank, List<DefaultBankDetails> loTrsBank, string CsvFileName, int tnOnlyIntraday, int tnSpanchargecode, int tnFuturereceipt, int tnExcludeSuspendedscrip, DateTime tdSpandate, int tnIgnorePoabenefitflag, int tnTransfermodeclearance, int tnIgnoreAdhoc, int tnIgnorecusaaccount, int tnage, int tnIgnoreNriclient, int tnIgnorePOAValuation, int tnDeducttodayqty, DateTime tdPoadate, int tnIgnoreCashVarmargin, int tnIgnoreFundedstocks, int tnExcludeSebimtfledgerbalance, int tnFastmethod, int tnIntradaymargin, int tnMembernetMargin, int tninterestnetmethod, int tnInterest5050mtf)
        {
            string firms = string.IsNullOrEmpty(tcFirmFilter) ? tcFirmnumber : tcFirmFilter, pick = tnAngleselection == 1 ? "c.clientname" : "c.clientcode";
            DataTable clients = GetDataTable("select c.firmnumber, c.clientcode, c.isnri, coalesce((select marginamount from clientmargin m where m.firmnumber = c.firmnumber and m.clientcode = c.clientcode " +
                "and m.margindate <= :asof order by m.margindate desc limit 1), 0) as margin from clientmaster c where c.firmnumber = any(string_to_array(:firms, ',')) and " + pick +
                " ilike :main || '%' and " + pick + " ilike '%' || :sub || '%'", Param(":asof", tdStartdate.Date), Param(":firms", string.IsNullOrEmpty(firms) ? User?.FirmNumber : firms),
                Param(":main", tcMainstring ?? ""), Param(":sub", tcSubstring ?? ""));
            DataTable payable = new DataTable("Table");
            foreach (string column in "firmnumber,clientcode,clientname,branchcode".Split(','))
                payable.Columns.Add(column);
            foreach (string column in "ledgerbalance,margin,payable".Split(','))
                payable.Columns.Add(column, typeof(decimal));
            foreach (DataRow row in RiskFactorRows(firms ?? "", tcExchangeFilter ?? "", tdStartdate, tnHaircut).Rows)
            {
                DataRow client = clients.Select(string.Format("firmnumber = '{0}' and clientcode = '{1}'", row["firmnumber"], Convert.ToString(row["clientcode"]).Replace("'", "''"))).FirstOrDefault();
                decimal balance = Convert.ToDecimal(row["ledgerbalance"]), margin = tnIncludemargin == 1 && client != null ? Convert.ToDecimal(client["margin"]) : 0;
                if (client == null || tnIgnoreNriclient == 1 && Convert.ToBoolean(client["isnri"]) || -balance - margin <= Math.Max(0, (decimal)tnChargeabove)
                    || tnClearStocks == 1 && (decimal)row["stockvalue"] == 0)
                    continue;
                payable.Rows.Add(row["firmnumber"], row["clientcode"], row["clientname"], row["branchcode"], balance, margin, -balance - margin);
            }
            WriteReportFile(payable, CsvFileName, "PayRelease.csv", null);
            return ToZipFile(payable);
        }

        /// <summary>
        /// Pays the clients of an uploaded file, one line a payment: "clientcode|amount|bankcode|chequeno|mode" (mode RTGS for an RTGS payment).
        /// Each is a voucher of two ledger rows on tdVoucherdate: the client debited, the bank's account (its setupaccounts account, else the bank code)
        /// credited, with the narration lines joined. An empty cheque number takes the next of the bank (of all banks when tnUseCommonsequence is 1),
        /// or for RTGS, when tnRtgsgeneratechequeno is 1, the next RTGS number. Returns the payments posted.
        /// </summary>
        public clsZipFile Paytoreleasesave(string tcPayxmlfile, string tcExchangecode, DateTime tdVoucherdate, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, int tnRtgsgeneratechequeno, int tnUseCommonsequence, int tnPurpose, bool lbFiltered)
        {
            string narration = string.Join(" ", new[] { tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4 }.Where(n => !string.IsNullOrWhiteSpace(n)).Select(n => n.Trim()));
            var next = new Dictionary<string, long>();
            var paid = new DataTable("Table");
            foreach (string[] f in ReadUpload(tcPayxmlfile))
            {
                decimal amount = decimal.Parse(f[1], CultureInfo.InvariantCulture);
                string bank = f.Length > 2 ? f[2].Trim() : "", cheque = f.Length > 3 ? f[3].Trim() : "";
                bool rtgs = f.Length > 4 && f[4].Trim().ToUpperInvariant() == "RTGS";
                string key = rtgs ? "RTGS" : tnUseCommonsequence == 1 ? "" : bank;
                if (cheque == "" && (!rtgs || tnRtgsgeneratechequeno == 1))
                {
                    next[key] = (next.ContainsKey(key) ? next[key] : LastCheque(rtgs ? "" : key, rtgs)) + 1;
                    cheque = next[key].ToString();
                }
                if (amount > 0)
                {
                    string account = Convert.ToString(ExecuteScalar("select coalesce(min(accountcode), :bank) from setupaccounts where firmnumber = :firm and bankcode = :bank",
                        Param(":firm", User?.FirmNumber), Param(":bank", bank)));
                    string voucherNo = new bllCashBankPayDetails(User).Post(null, rtgs ? "RTGS" : "BP", tdVoucherdate, new List<Tuple<string, decimal, string, bool>> {
                        Tuple.Create(f[0].Trim(), amount, narration, false), Tuple.Create(account, -amount, narration, true) }, cheque == "" ? null : cheque, null, null, null, tcExchangecode);
                    paid.Merge(GetDataTable("select clientcode, amount, voucherno, bankcode, chequeno, narration from ledger where firmnumber = :firm and voucherno = :no order by entryid",
                        Param(":firm", User?.FirmNumber), Param(":no", voucherNo)));
                }
            }
            return ToZipFile(paid);
        }

        /// <summary>Sets each bank's LastChqNo.</summary>
        public List<DefaultBankDetails> getLastChqNo(List<DefaultBankDetails> lotrfBank)
        {
            foreach (DefaultBankDetails bank in lotrfBank ?? new List<DefaultBankDetails>())
                bank.LastChqNo = LastCheque(bank.BankCode, false).ToString();
            return lotrfBank;
        }

        public clsZipFile getPayDetLastChqNo(List<DefaultBankDetails> listBank)
        {
            return ToZipFile(getLastChqNo(listBank));
        }

        public string getRTGSLastCheqNo()
        {
            return LastCheque("", true).ToString();
        }
    }
}
