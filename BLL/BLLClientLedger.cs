/*
 * Computes per-client fund and securities release positions and drives the reports, files and
 * payments built on them. Flush is the single calculation: ledger balance, latest margin, holdings
 * value with and without haircut, and the release and retain amounts derived from them. The
 * flush-out, compliance, annexure, letter and export methods each call it with their own filters.
 * PostReleases turns a flush into bank payment vouchers under a new batch number, and static
 * counters let FinDemExportProgress report how far a run has got.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using Model;

namespace BLL
{
    public class BLLClientLedger : bllBase
    {
        /// <summary>
        /// These fields are static, so every instance sees the same values and they describe
        /// whichever export ran last. exportDone also counts clients that were skipped.
        /// </summary>
        static double exportDone, exportTotal;

        public BLLClientLedger(modUser user) : base(user)
        {
        }

        /// <summary>Per client as of asOf: ledger balance (debit positive), margin, stock before and after haircut; fundrelease = credit beyond
        /// margin and retain; stockrelease (clear) = stock after haircut beyond debit and margin.</summary>
        DataTable Flush(DateTime asOf, int angle, string main, string sub, string clients, string branch, string exchanges, int margin, int noHaircut, int clear,
            double retain, int inactive, int onlyCredit, int zero, int pro = 0, int inst = 0, int mtf = 0)
        {
            // With angle 1, main and sub are matched against client names instead of codes. Only a
            // fixed column name is put into the SQL text. The query keeps only active clients when
            // inactive is 1 and drops clients flagged proaccount, isinstitution or sebimtf when
            // the matching flag is 1. It keeps only credit balances when onlyCredit is 1 and, when
            // zero is 0, drops clients with neither balance nor stock. Margin is the latest
            // clientmargin amount on or before asOf, or 0 unless margin is 1.
            string col = angle == 1 ? "c.clientname" : "c.clientcode";
            // A credit balance is negative. Release is the credit beyond margin plus retain, and
            // fundretain is the part of the credit held back: balance -10000, margin 3000 and
            // retain 2000 give release 5000 and retain 5000, while -4000 gives 0 and 4000. Only
            // positive holdings are valued, at the last rate or 0 when there is none, less the
            // scrip's largest haircut unless nohc is 1. With clear 1, stock release is the value
            // after haircut beyond any debit plus margin: 8000, balance 2000 and margin 1000 leave
            // 5000.
            return GetDataTable(HoldingsSql + @", s AS (SELECT p.clientcode, SUM(p.netqty * COALESCE(px.lastrate, 0)) AS v, SUM(p.netqty * COALESCE(px.lastrate, 0) *
  (1 - CASE WHEN :nohc = 1 THEN 0 ELSE COALESCE((SELECT max(haircut) FROM distinctvaluation d WHERE d.firmnumber = :firms AND d.scripcode = p.scripcode), 0) END / 100)) AS hv
  FROM pos p LEFT JOIN px ON px.scripcode = p.scripcode WHERE p.netqty > 0 GROUP BY 1),
b AS (SELECT clientcode, SUM(amount) AS b FROM ledger WHERE firmnumber = :firms AND voucherdate <= :asof AND (:exchanges = '' OR exchangecode = ANY(string_to_array(:exchanges, ','))) GROUP BY 1),
m AS (SELECT DISTINCT ON (clientcode) clientcode, marginamount AS m FROM clientmargin WHERE firmnumber = :firms AND margindate <= :asof AND :mar = 1 ORDER BY clientcode, margindate DESC),
r AS (SELECT c.clientcode, c.clientname, c.branchcode, COALESCE(b.b, 0) AS ledgerbalance, COALESCE(m.m, 0) AS margin, ROUND(COALESCE(s.v, 0), 2) AS stockvalue,
  ROUND(COALESCE(s.hv, 0), 2) AS stockafterhaircut FROM clientmaster c LEFT JOIN b USING (clientcode) LEFT JOIN m USING (clientcode) LEFT JOIN s USING (clientcode)
  WHERE c.firmnumber = :firms AND " + col + " ILIKE :main || '%' AND " + col + @" ILIKE '%' || :sub || '%' AND (:clients = '' OR c.clientcode = ANY(string_to_array(:clients, ',')))
  AND :branch IN ('', c.branchcode) AND (:inactive = 0 OR c.active) AND NOT (:pro = 1 AND c.proaccount OR :inst = 1 AND c.isinstitution OR :mtf = 1 AND c.sebimtf))
SELECT r.*, GREATEST(-ledgerbalance - margin - :retain, 0) AS fundrelease, LEAST(GREATEST(-ledgerbalance, 0), margin + :retain) AS fundretain,
  CASE WHEN :clear = 1 THEN GREATEST(stockafterhaircut - GREATEST(ledgerbalance + margin, 0), 0) ELSE 0 END AS stockrelease
  FROM r WHERE (:credit = 0 OR ledgerbalance < 0) AND (:zero = 1 OR ledgerbalance <> 0 OR stockvalue <> 0) ORDER BY 1",
                Param(":asof", asOf.Date), Param(":firms", User.FirmNumber), Param(":exchanges", (exchanges ?? "").Replace(" ", "")), Param(":clients", (clients ?? "").Replace(" ", "")),
                Param(":nohc", noHaircut), Param(":mar", margin), Param(":main", main ?? ""), Param(":sub", sub ?? ""), Param(":branch", branch ?? ""), Param(":inactive", inactive),
                Param(":retain", (decimal)retain), Param(":clear", clear), Param(":credit", onlyCredit), Param(":zero", zero), Param(":pro", pro), Param(":inst", inst), Param(":mtf", mtf));
        }

        /// <summary>
        /// Null text values are saved as empty strings, and the row records the user's name. The
        /// result is the inserted count as text.
        /// </summary>
        public string SebiReportSave(DateTime TransDate, DateTime PayinDate, string ModeofSettle, int TotalClient, string lcFileName, DateTime tdVoucherDate, string BatchNo)
        {
            return ExecuteNonQuery("insert into sebireport values (:firm, :td, :pd, :mode, :n, :file, :vd, :batch, :usr)", Param(":firm", User.FirmNumber), Param(":td", TransDate.Date),
                Param(":pd", PayinDate.Date), Param(":mode", ModeofSettle ?? ""), Param(":n", TotalClient), Param(":file", lcFileName ?? ""), Param(":vd", tdVoucherDate.Date),
                Param(":batch", BatchNo ?? ""), Param(":usr", User.UserName)) + " record(s) saved.";
        }

        public clsZipFile getClientLedgerAndStockClearanceDetails()
        {
            // Batches are the ledger's non-cash-bank rows that carry a batch number, as
            // PostReleases stamps them, with the latest batch first.
            return ToZipFile(GetDataTable("select batchno, min(voucherdate) as voucherdate, count(*) as payments, sum(amount) as amount from ledger " +
                "where firmnumber = :firm and batchno is not null and not cashbank group by 1 order by 1 desc", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile fundsecflushout(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter, DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate, DateTime tdMaxdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin, string tcDatacriteria, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, double interestAbove, int tnIgnoreHaircut, int tnClearstocks, int Collateraladd, double tnStocktimes, int tnEntirebank, string tcBankcode, short tnIgnorespanmaster, short tnIgnoreInstitution, int tnIngoreInactiveClient, short tnConsideralldone, int tnProcessall, int tnIncludeTurnover, DateTime tdIlliquiddate, int tnIgnoresebimtfclient, int tnTotaldays, int tnIgnoreProaccounts, int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate, int tnExcludeFutureoffmarket, int tnIgnoreAdhoc, double tnMaximumretentionamount, int tnIgnorecusaaccount, int tnZeroAccount, DateTime tdSettlementdate, int tnOnlycreditaccount, double tnAdditionalpercentage, DateTime tdPayindate, int tnExcludeExceptionalclients, string tcFilename, int tnFastmethod, string tcCashbankcode, int tnUseCommonSequence, int tnSpecialRiskpolicy, int tnSaveProvisional, int tnOddlotnetoff, int tnTransfermodeclearance, int tnIgnorecashmargin, int tnIntradaymargin)
        {
            // With tnEntireexchange 1 the exchange filter is cleared. The flush is written to
            // tcFilename only when a name is given, and from a copy, so the returned table is a
            // separate object.
            DataTable rows = Flush(tdTodaydate, tnAngleselection, tcMainstring, tcSubstring, tcClientFilter, "", tnEntireexchange == 1 ? "" : tcExchangecode, tnIncludemargin,
                tnIgnoreHaircut, tnClearstocks, tnMaximumretentionamount, tnIngoreInactiveClient, tnOnlycreditaccount, tnZeroAccount, tnIgnoreProaccounts, tnIgnoreInstitution, tnIgnoresebimtfclient);
            if (!string.IsNullOrWhiteSpace(tcFilename))
                WriteReportFile(rows.Copy(), tcFilename, "", null);
            return ToZipFile(rows);
        }

        public clsZipFile ClientSEBIComplianceQTR(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter, DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate, DateTime tdMaxdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin, string tcDatacriteria, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, double interestAbove, int tnIgnoreHaircut, int tnClearstocks, int Collateraladd, double tnStocktimes, int tnEntirebank, string tcBankcode, short tnIgnorespanmaster, short tnIgnoreInstitution, int tnIngoreInactiveClient, short tnConsideralldone, int tnProcessall, int tnIncludeTurnover, DateTime tdIlliquiddate, int tnIgnoresebimtfclient, int tnTotaldays, int tnIgnoreProaccounts, int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate, int tnExcludeFutureoffmarket, int tnIgnoreAdhoc, double tnMaximumretentionamount, int tnIgnorecusaaccount, int tnZeroAccount, DateTime tdSettlementdate, int tnOnlycreditaccount, double tnAdditionalpercentage, DateTime tdPayindate, int tnExcludeExceptionalclients, string tcFilename, int tnFastmethod, string tcCashbankcode, int tnUseCommonSequence, out string xmlFileName, int tnOddlotnetoff, int tnIncludePrevYearBal, int tnOnlyZeroFund, int tnIgnorecashmargin)
        {
            DataTable rows = Flush(tdTodaydate, tnAngleselection, tcMainstring, tcSubstring, tcClientFilter, "", tnEntireexchange == 1 ? "" : tcExchangecode, tnIncludemargin,
                tnIgnoreHaircut, tnClearstocks, tnMaximumretentionamount, tnIngoreInactiveClient, tnOnlycreditaccount, tnZeroAccount, tnIgnoreProaccounts, tnIgnoreInstitution, tnIgnoresebimtfclient);
            // With tnOnlyZeroFund 1, clients with a non-zero fund release are removed. Otherwise
            // the "false" filter matches nothing and every row stays.
            foreach (DataRow r in rows.Select(tnOnlyZeroFund == 1 ? "fundrelease <> 0" : "false"))
                rows.Rows.Remove(r);
            clsZipFile file = WriteReportFile(rows.Copy(), tcFilename, "SEBIComplianceQTR.xml", null);
            // xmlFileName is empty when WriteReportFile returns null.
            xmlFileName = file == null ? "" : file.ZipName;
            return ToZipFile(rows);
        }

        public clsZipFile fundsecannexure(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter, DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate, DateTime tdMaxdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin, string tcDatacriteria, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, double interestAbove, int tnIgnoreHaircut, short tnConsideralldone, DateTime tdPayindate, int tnApplyhaircuttorelstock, int tnBatchnumber, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, int tnIgnoreAdhoc, DateTime tdSettlementdate, int tnIgnorespanmaster, int tnFastmethod, int tnOddlotnetoff, int tnIgnorecashmargin)
        {
            DataTable paid = GetDataTable("select clientcode, voucherno, voucherdate, amount as paid, chequeno from ledger where firmnumber = :f and batchno = :b and not cashbank",
                Param(":f", User.FirmNumber), Param(":b", tnBatchnumber));
            // The flush covers only the batch's paid clients, with zero balances kept. An empty
            // batch gives an empty client list, which turns the client filter off, but the method
            // still returns null in that case.
            DataTable rows = Flush(tdTodaydate, tnAngleselection, tcMainstring, tcSubstring, string.Join(",", paid.Rows.Cast<DataRow>().Select(r => r["clientcode"])), "",
                tnEntireexchange == 1 ? "" : tcExchangecode, tnIncludemargin, tnIgnoreHaircut, tnApplyhaircuttorelstock, 0, 0, 0, 1);
            rows.PrimaryKey = new[] { rows.Columns["clientcode"] };
            paid.Merge(rows, false, MissingSchemaAction.Add);
            return paid.Rows.Count == 0 ? null : ToZipFile(paid);
        }

        public clsZipFile clifundsecflushout(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter, DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate, DateTime tdMaxdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin, string tcDatacriteria, string tcFinancialyear, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, string tcClientcode, string tcBranchcode, int tnIgnoreHaircut, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, DateTime tdPayindate)
        {
            // Stock clearance is always on and zero balances are kept. tcClientcode and
            // tcBranchcode narrow the flush to that client list and branch.
            return ToZipFile(Flush(tdTodaydate, tnAngleselection, tcMainstring, tcSubstring, tcClientcode, tcBranchcode, tnEntireexchange == 1 ? "" : tcExchangecode,
                tnIncludemargin, tnIgnoreHaircut, 1, 0, 0, 0, 1));
        }

        /// <summary>Uploads the files to the FTP folder ftp_path (as Helper/DownloadEngine reads it).</summary>
        public string CopyFiletoServer(DateTime tdVoucherdate, string tcFinfilename, string tcStkfilename, string tcMarFilename, DateTime tdTodaydate, int tnBatchnumber)
        {
            // The folder, user name and password come from config keys. Each upload is named
            // batch_yyyyMMdd_name, and because the folder is joined by plain concatenation it must
            // end with its own separator.
            string folder = WebConfigVal(User, "ftp_path");
            if (string.IsNullOrWhiteSpace(folder))
                return "No FTP server is set (ftp_path).";
            // Blank names are skipped, so any of the three files may be left out.
            string[] names = new[] { tcFinfilename, tcStkfilename, tcMarFilename }.Where(n => !string.IsNullOrWhiteSpace(n)).Select(n => SafeFileName(n, "")).ToArray();
            foreach (string name in names)
            {
                var request = (FtpWebRequest)WebRequest.Create(new Uri(folder + tnBatchnumber + "_" + tdVoucherdate.ToString("yyyyMMdd") + "_" + name));
                request.Method = WebRequestMethods.Ftp.UploadFile;
                request.Credentials = new NetworkCredential(WebConfigVal(User, "ftp_username"), WebConfigVal(User, "ftp_password"));
                byte[] data = File.ReadAllBytes(getDownloadPath(name));
                using (Stream stream = request.GetRequestStream())
                    stream.Write(data, 0, data.Length);
                // Reading the response completes each upload. A failure throws at that file, and
                // files uploaded earlier stay on the server.
                request.GetResponse().Close();
            }
            return names.Length + " file(s) copied";
        }

        /// <summary>Posts the file's lines (client|amount; no amount: the fund release) as bank payments of a new batch, cheques numbered on when cheques is 1.</summary>
        int PostReleases(string file, DateTime date, DateTime asOf, string series, string narration, string cashBank, string exchange, int cheques, int inactive, out DataTable posted)
        {
            List<string[]> lines = ReadUpload(file);
            // One flush covers every client in the file, with margin included and only credit
            // balances kept, so the default amount is the computed fund release.
            DataTable flush = Flush(asOf, 0, "", "", string.Join(",", lines.Select(l => l[0].Trim())), "", exchange, 1, 0, 0, 0, inactive, 1, 0);
            // The new batch number is one above the firm's highest, or 1 when there is none.
            int batch = Convert.ToInt32(ExecuteScalar("select coalesce(max(batchno), 0) + 1 from ledger where firmnumber = :firm", Param(":firm", User.FirmNumber)));
            string[] last = lastchequenoAndShowCash("B", cashBank, series, 0);
            // Cheques continue from the last numeric cheque of the bank account and series, and
            // start at 1 when the account has no rows.
            long cheque = last == null ? 0 : long.Parse(last[0]);
            exportDone = 0;
            // The total is the number of flushed clients, not the number of file lines.
            exportTotal = flush.Rows.Count;
            foreach (DataRow row in flush.Rows)
            {
                exportDone++;
                // A client listed twice in the file uses its first line.
                string[] line = lines.First(l => l[0].Trim() == (string)row["clientcode"]);
                // An explicit amount in the file overrides the fund release. Zero or negative
                // amounts post nothing but still count as done.
                decimal amount = line.Length > 1 ? decimal.Parse(line[1], CultureInfo.InvariantCulture) : (decimal)row["fundrelease"];
                if (amount <= 0)
                    continue;
                // Each voucher puts +amount on the client and -amount on the cash bank. The cheque
                // number advances only for vouchers that are actually posted.
                string voucher = new bllCashBankPayDetails(User).Post(null, "BP", date, new List<Tuple<string, decimal, string, bool>> { Tuple.Create((string)row["clientcode"], amount, narration, false),
                    Tuple.Create(cashBank, -amount, narration, true) }, cheques == 1 ? (++cheque).ToString() : null, series, null, null, exchange);
                // Stamping the voucher's rows with the batch lets the batch listings and the
                // annexure find them later.
                ExecuteNonQuery("update ledger set batchno = :b where firmnumber = :f and voucherno = :no", Param(":b", batch), Param(":f", User.FirmNumber), Param(":no", voucher));
            }
            // Only non-cash-bank rows are listed, which gives one row per client payment.
            posted = GetDataTable("select voucherno, voucherdate, clientcode, amount, chequeno, batchno from ledger where firmnumber = :f and batchno = :b and not cashbank",
                Param(":f", User.FirmNumber), Param(":b", batch));
            return batch;
        }

        public clsZipFile findemexport(DateTime tdVoucherdate, DateTime tdStartdate, string lcFileName, string tcSeriescode, string tcSeriestag, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcCashbankcode, string tcExchangecode, int tnCqddno, DateTime tdTodaydate, DateTime tdPoadate, DateTime tdMarketDate, string tcDatacriteria, int tnClearstocks, int tnCollateralAdd, int tnApplyHaircut, bool IsBradeLin, int tnLowestratefirst, int tnConsideralldone, int tnScripvarmargin, int tnRtgsgeneratechequeno, int tnIgnoreinactive, string tcCliTransferfile, out int tnBatchnumber, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate, int tnExcludeFutureoffmarket, int tnUppersideqty, int tnTransfertodefault, int tnIgnorecusaaccount, DateTime tdPayindate, int tnUsecommonsequence, int tnFastmethod, int tnProcessall, int tnExcludeExceptionalclients)
        {
            DataTable posted;
            // Non-blank narration lines are joined with spaces. Cheques are numbered when either
            // tnCqddno or tnRtgsgeneratechequeno is 1.
            tnBatchnumber = PostReleases(lcFileName, tdVoucherdate, tdTodaydate, tcSeriescode, string.Join(" ", new[] { tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4 }
                .Where(n => !string.IsNullOrWhiteSpace(n))), tcCashbankcode, tcExchangecode, tnCqddno | tnRtgsgeneratechequeno, tnIgnoreinactive, out posted);
            return ToZipFile(posted);
        }

        public clsZipFile BradeLinfindemexport(string lcFileName, DateTime tdStartdate, string tcBenholdingxmlfile, string tcExchangecode, DateTime tdVoucherdate, DateTime tdTodaydate, DateTime tdPoadate, DateTime tdMarketdate, string tcDatacriteria, int tnClearstocks, int tnCollateraladd, int tnApplyhaircut, short tnConsideralldone, int tnScripvarmargin, List<string> fileName, out int tnBatchnumber, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate, int tnExcludeFutureoffmarket, int tnIgnorecusaaccount, DateTime tdPayindate)
        {
            DataTable posted;
            // Payments are drawn on the firm's lowest setupaccounts code that has a bank code,
            // with no cheque numbers and the narration "Flush out".
            tnBatchnumber = PostReleases(lcFileName, tdVoucherdate, tdTodaydate, null, "Flush out", Convert.ToString(ExecuteScalar("select min(accountcode) from setupaccounts " +
                "where firmnumber = :firm and bankcode is not null", Param(":firm", User.FirmNumber))), tcExchangecode, 0, 0, out posted);
            // When stock clearance is requested and something was posted, a flush of the paid
            // clients is written to the BenHolding file. The haircut is applied only when
            // tnApplyhaircut is 1.
            if (tnClearstocks == 1 && posted.Rows.Count > 0)
                WriteReportFile(Flush(tdTodaydate, 0, "", "", string.Join(",", posted.Rows.Cast<DataRow>().Select(r => r["clientcode"])), "", "", 1, 1 - tnApplyhaircut, 1, 0, 0, 0, 1),
                    tcBenholdingxmlfile, "BenHolding.xml", null);
            return ToZipFile(posted);
        }

        /// <summary>{last cheque number of the series, balance}; null when the account has no rows.</summary>
        public string[] lastchequenoAndShowCash(string tcAccounttype, string tcCashbankcode, string tcSeriescode, int tnVoucherno)
        {
            // The count separates an account with no rows from one with a zero balance. The cheque
            // maximum considers only all-digit cheque numbers of the series, or of any series when
            // the series is empty.
            DataRow row = GetDataTable("select count(*), coalesce(sum(amount), 0), coalesce(max(case when chequeno ~ '^[0-9]+$' and :series in ('', seriescode) then cast(chequeno as bigint) end), 0) " +
                "from ledger where firmnumber = :firm and clientcode = :code", Param(":firm", User.FirmNumber), Param(":code", tcCashbankcode ?? ""), Param(":series", tcSeriescode ?? "")).Rows[0];
            // Type C always reports cheque 0. For example, cheques 101, 'A7' and 105 with a
            // balance of 2500.5 give {"105", "2500.5"}.
            return Convert.ToInt64(row[0]) == 0 ? null : new[] { tcAccounttype == "C" ? "0" : Convert.ToString(row[2]), Convert.ToDecimal(row[1]).ToString(CultureInfo.InvariantCulture) };
        }

        public clsZipFile getSettlementmaster(string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate)
        {
            return ToZipFile(SettlementRows(User.FirmNumber, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, tdTransactiondate));
        }

        public clsZipFile getLetterTheme(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter, DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate, DateTime tdMaxdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin, string tcDatacriteria, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, double interestAbove, int tnIgnoreHaircut, DateTime tdVoucherDate, short tnConsideralldone, int addCollateral, int benHolding, DateTime DematTranDate, out string messageBody, int tnLowestratefirst, bool tlFinanceIncludemarginaccount, int tnApplyhaircuttorelstock, int tnPrintFinStat, int tnPrintDematStat, int tnBatchnumber, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, int tnIncludepreviousyear, int tnIgnoreAdhoc, DateTime tdSettlementdate, int tnIgnorespanmaster, int tnFastmethod, int tnProcessall, int tnOddlotnetoff, int tnIgnorecashmargin)
        {
            // Margin counts when either margin flag is set. Retain and the credit-only filter are
            // off, and clients with neither balance nor stock are dropped.
            DataTable rows = Flush(tdTodaydate, tnAngleselection, tcMainstring, tcSubstring, tcClientFilter, "", tnEntireexchange == 1 ? "" : tcExchangecode,
                tnIncludemargin == 1 || tlFinanceIncludemarginaccount ? 1 : 0, tnIgnoreHaircut, tnApplyhaircuttorelstock, 0, 0, 0, 0);
            // There is one greeting per client, separated by blank lines, and the fund and
            // securities sentences are added only when their print flags are 1. For example: "Dear
            // <name> (C1), as on dd/MM/yyyy balance -500.00, released 0.00, retained 500.00."
            messageBody = string.Join("\r\n\r\n", rows.Rows.Cast<DataRow>().Select(r => string.Format(CultureInfo.InvariantCulture, "Dear {0} ({1}),", r["clientname"], r["clientcode"]) +
                (tnPrintFinStat == 1 ? string.Format(CultureInfo.InvariantCulture, " as on {0:dd/MM/yyyy} balance {1:0.00}, released {2:0.00}, retained {3:0.00}.",
                    tdTodaydate, r["ledgerbalance"], r["fundrelease"], r["fundretain"]) : "") +
                (tnPrintDematStat == 1 ? string.Format(CultureInfo.InvariantCulture, " Securities held {0:0.00}, released {1:0.00}.", r["stockvalue"], r["stockrelease"]) : "")));
            return ToZipFile(rows);
        }

        public clsZipFile getExchangeDetails()
        {
            return ToZipFile(GetDataTable("select exchangecode, exchangename, segment from exchangemaster order by 1"));
        }

        /// <summary>The clients of the running (or last) export; lnProgress those posted.</summary>
        public double FinDemExportProgress(ref double lnProgress)
        {
            // The method returns the total and sets lnProgress to the number of clients visited so
            // far. Both are 0 before any export has run.
            lnProgress = exportDone;
            return exportTotal;
        }

        /// <summary>Saves fileName's lines client|to exchange|amount.</summary>
        public string InsertClientTransfer(string tcBackend, string fileName, string tcExchange, string tcSettlement, DateTime tdTransactionDate, int tnUniqueMenuID)
        {
            // A line with one field saves an empty target and an amount of 0, and an amount that
            // cannot be parsed throws. The summed row count makes up the message.
            return ReadUpload(fileName).Sum(l => ExecuteNonQuery("insert into clienttransfer values (:firm, :d, :c, :ex, :st, :to, :amt)", Param(":firm", User.FirmNumber),
                Param(":d", tdTransactionDate.Date), Param(":c", l[0].Trim()), Param(":ex", tcExchange ?? ""), Param(":st", tcSettlement ?? ""),
                Param(":to", l.Length > 1 ? l[1].Trim() : ""), Param(":amt", l.Length > 2 ? decimal.Parse(l[2], CultureInfo.InvariantCulture) : 0m))) + " record(s) saved.";
        }
    }
}

