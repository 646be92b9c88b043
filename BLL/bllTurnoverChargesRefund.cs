/*
 * Works out turnover charge refunds and cheque bounce charges for the firm from the trades and the
 * ledger. Each result is written as a CSV report and zipped, with journal lines of the form
 * "account|debit|credit" posted through bllCashBankPayDetails.JournalProcedure. Bounce charges are
 * listed first and posted later from an uploaded file. Each posted JV stores the receipt number as
 * its invoice number, which the listing uses to leave charged receipts out.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    public class bllTurnoverChargesRefund : bllBase
    {
        public bllTurnoverChargesRefund(modUser user) : base(user)
        {
        }

        static string Text(object value)
        {
            // Invariant culture keeps a '.' decimal point in journal lines, e.g. 12.5 rather than
            // 12,5.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>Bounced receipts not yet charged (no JV invoiced with their number); JvOutFile the journal lines charging them.</summary>
        public clsZipFile ChequeBounceChargesDetails(getTurnChargesRefund param, out string tcOutputfile, out clsZipFile lozip, out clsZipFile JvOutFile)
        {
            // A receipt counts as charged once any JV of the firm has its voucher number as
            // invoice number; chequeamount is made positive and every row carries the flat
            // param.Rate as charge.
            DataTable rows = GetDataTable("select voucherno, voucherdate, clientcode, chequeno, abs(amount) as chequeamount, :rate::numeric as charge from ledger l " +
                "where firmnumber = :firm and bounced and not cashbank and voucherdate between :from and :to " +
                "and not exists (select 1 from ledger j where j.firmnumber = l.firmnumber and j.vouchertype = 'JV' and j.invoiceno = l.voucherno) order by entryid",
                Param(":firm", User.FirmNumber), Param(":rate", param.Rate), Param(":from", param.FromDate.Date), Param(":to", param.ToDate.Date));
            // The report writer gets a copy, leaving rows for the journal lines and the returned
            // zip.
            lozip = WriteReportFile(rows.Copy(), param.FileName, "ChequeBounce.csv", null);
            tcOutputfile = lozip?.ZipName ?? "";
            string rate = Text(param.Rate);
            // Each receipt gives a balanced pair; at rate 250, "C01|250|0" debits the client and
            // "Account|0|250" credits the charge account.
            JvOutFile = ToZipFile(rows.Rows.Cast<DataRow>().SelectMany(r => new[] { r["clientcode"] + "|" + rate + "|0", param.Account + "|0|" + rate }).ToList());
            return ToZipFile(rows);
        }

        public string GetProductBrokerage(getTurnChargesRefund TurnChargesRefund)
        {
            // The sum is 0 when no FO trade matches; an empty exchange takes every exchange.
            return Text(ExecuteScalar("select coalesce(sum(brokerage), 0) from trades where firmnumber = :firm and segment = 'FO' and productcode = :product and tradedate between :from and :to " +
                "and (:exch = '' or exchangecode = :exch)", Param(":firm", User.FirmNumber), Param(":product", TurnChargesRefund.ProductCode ?? ""),
                Param(":from", TurnChargesRefund.FromDate.Date), Param(":to", TurnChargesRefund.ToDate.Date), Param(":exch", TurnChargesRefund.ExchangeCode ?? "")));
        }

        /// <summary>A JV for each line "receipt voucherno|clientcode|charge" (else param.Rate), the client debited.</summary>
        public clsZipFile SaveChequeBounceChargesDetails(getTurnChargesRefund param, string tcChequexmlfile, out clsZipFile JvOutFile)
        {
            var poster = new bllCashBankPayDetails(User);
            var vouchers = new List<string>();
            foreach (string[] f in ReadUpload(tcChequexmlfile))
            {
                // A missing or blank third field falls back to param.Rate, so "R12|C01" charges
                // the flat rate.
                string charge = f.Length > 2 && f[2].Trim() != "" ? f[2].Trim() : Text(param.Rate);
                // The receipt number becomes the invoice number, so ChequeBounceChargesDetails
                // will not list it again; the second space-separated word of JournalProcedure's
                // reply is kept as the voucher number.
                vouchers.Add(poster.JournalProcedure(new JournalParam { VoucherDate = param.JournalDate, InvoiceNo = f[0].Trim(), Narration = "Cheque bounce charges " + f[0].Trim(),
                    Details = f[1].Trim() + "|" + charge + "|0\n" + param.Account + "|0|" + charge }).Split(' ')[1]);
            }
            JvOutFile = ToZipFile(GetDataTable("select voucherno, invoiceno, clientcode, amount from ledger where voucherno = any(:nos)", Param(":nos", vouchers.ToArray())));
            return ToZipFile(vouchers);
        }

        public clsZipFile bllTurnoverChargesRefundFill(string tcOption)
        {
            // An option starting with A, in any case, lists accounts; anything else, null
            // included, lists exchanges.
            return ToZipFile(GetDataTable((tcOption ?? "").StartsWith("A", StringComparison.OrdinalIgnoreCase) ? "select accountcode as code, accountname as name from setupaccounts where firmnumber = :firm order by 1"
                : "select exchangecode as code, exchangename as name from exchangemaster order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Each client's turnover charges less param.Rate % of its turnover; the JV crediting them, posted with PostJv 1.</summary>
        public clsZipFile getTurnChargesRefund(getTurnChargesRefund TurnChargesRefund, out string tcOutputfile, out clsZipFile SaveFile, out string jvSaveFileMsg, out string jvFileSave, out string dpFileSave, out string CsvFileName)
        {
            getTurnChargesRefund p = TurnChargesRefund;
            // Refund is charges less rate percent of absolute turnover, rounded to two places, and
            // only positive refunds are kept: turnover 1,000,000 at rate 0.003 allows 30.00, so
            // charges of 45 refund 15.
            DataTable rows = GetDataTable("select * from (select clientcode, sum(abs(quantity * rate)) as turnover, sum(trxcharges) - round(sum(abs(quantity * rate)) * :rate / 100, 2) as refund " +
                "from trades where firmnumber = :firm and tradedate between :from and :to and (:exch = '' or exchangecode = :exch) group by 1) r where refund > 0 order by 1",
                Param(":firm", User.FirmNumber), Param(":rate", p.Rate), Param(":from", p.FromDate.Date), Param(":to", p.ToDate.Date), Param(":exch", p.ExchangeCode ?? ""));
            SaveFile = WriteReportFile(rows.Copy(), p.FileName, "TurnoverRefund.csv", null);
            tcOutputfile = CsvFileName = SaveFile?.ZipName ?? "";
            List<string> jv = rows.Rows.Cast<DataRow>().Select(r => r["clientcode"] + "|0|" + Text(r["refund"])).ToList();
            // The last line debits param.Account with the refund total, balancing the client
            // credits; with no rows it is the only line, at 0.
            jv.Add(p.Account + "|" + Text(rows.Rows.Cast<DataRow>().Sum(r => (decimal)r["refund"])) + "|0");
            jvFileSave = "TurnoverRefundJV.txt";
            // The JV file is written on every call, but it is posted only with PostJv 1 and at
            // least one refund.
            File.WriteAllLines(getDownloadPath(jvFileSave), jv);
            jvSaveFileMsg = p.PostJv == 1 && rows.Rows.Count > 0 ? new bllCashBankPayDetails(User).JournalProcedure(new JournalParam { VoucherDate = p.JournalDate,
                Narration = "Turnover charges refund", Details = string.Join("\n", jv) }) : "";
            dpFileSave = "";
            return ToZipFile(rows);
        }
    }
}
