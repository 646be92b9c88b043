using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Turnover charges refunded and bounced cheques charged, as journals (bllCashBankPayDetails) against param.Account.</summary>
    public class bllTurnoverChargesRefund : bllBase
    {
        public bllTurnoverChargesRefund(modUser user) : base(user)
        {
        }

        static string Text(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>The period's bounced receipts (ledger.bounced) not yet charged (no journal has the receipt's number as its invoice), each charged param.Rate;
        /// the list is written to param.FileName's file (tcOutputfile, lozip), the journal lines that would charge them are JvOutFile.</summary>
        public clsZipFile ChequeBounceChargesDetails(getTurnChargesRefund param, out string tcOutputfile, out clsZipFile lozip, out clsZipFile JvOutFile)
        {
            DataTable rows = GetDataTable("select l.voucherno, l.voucherdate, l.clientcode, c.clientname, l.chequeno, abs(l.amount) as chequeamount, cast(:rate as numeric) as charge from ledger l " +
                "join clientmaster c on c.firmnumber = l.firmnumber and c.clientcode = l.clientcode where l.firmnumber = :firm and l.bounced and not l.cashbank and l.voucherdate between :from and :to " +
                "and not exists (select 1 from ledger j where j.firmnumber = l.firmnumber and j.vouchertype = 'JV' and j.invoiceno = l.voucherno) order by l.entryid",
                Param(":firm", User.FirmNumber), Param(":rate", param.Rate), Param(":from", param.FromDate.Date), Param(":to", param.ToDate.Date));
            lozip = WriteReportFile(rows.Copy(), param.FileName, "ChequeBounce.csv", null);
            tcOutputfile = lozip?.ZipName ?? "";
            JvOutFile = ToZipFile(rows.Rows.Cast<DataRow>().SelectMany(r => new[] { r["clientcode"] + "|" + Text(param.Rate) + "|0", param.Account + "|0|" + Text(param.Rate) }).ToList());
            return ToZipFile(rows);
        }

        /// <summary>The product's F&amp;O brokerage in the period.</summary>
        public string GetProductBrokerage(getTurnChargesRefund TurnChargesRefund)
        {
            return Text(ExecuteScalar("select coalesce(sum(brokerage), 0) from trades where firmnumber = :firm and segment = 'FO' and productcode = :product and tradedate between :from and :to " +
                "and (:exch = '' or exchangecode = :exch)", Param(":firm", User.FirmNumber), Param(":product", TurnChargesRefund.ProductCode ?? ""),
                Param(":from", TurnChargesRefund.FromDate.Date), Param(":to", TurnChargesRefund.ToDate.Date), Param(":exch", TurnChargesRefund.ExchangeCode ?? "")));
        }

        /// <summary>Charges the file's lines "receipt voucherno|clientcode|charge" (param.Rate when none): a journal each, the client debited, param.Account credited.
        /// Returns the journals' rows, also written as JvOutFile.</summary>
        public clsZipFile SaveChequeBounceChargesDetails(getTurnChargesRefund param, string tcChequexmlfile, out clsZipFile JvOutFile)
        {
            var poster = new bllCashBankPayDetails(User);
            var vouchers = new List<string>();
            foreach (string[] f in ReadUpload(tcChequexmlfile))
            {
                string charge = f.Length > 2 && f[2].Trim() != "" ? f[2].Trim() : Text(param.Rate);
                vouchers.Add(poster.JournalProcedure(new JournalParam { VoucherDate = param.JournalDate, InvoiceNo = f[0].Trim(), Narration = "Cheque bounce charges " + f[0].Trim(),
                    Details = f[1].Trim() + "|" + charge + "|0\n" + param.Account + "|0|" + charge }).Split(' ')[1]);
            }
            DataTable posted = GetDataTable("select voucherno, invoiceno, clientcode, amount from ledger where firmnumber = :firm and voucherno = any(:nos) order by entryid",
                Param(":firm", User.FirmNumber), Param(":nos", vouchers.ToArray()));
            JvOutFile = WriteReportFile(posted.Copy(), "", "ChequeBounceJV.csv", null);
            return ToZipFile(posted);
        }

        /// <summary>The screen's lists: the firm's accounts when tcOption starts with A, else the exchanges.</summary>
        public clsZipFile bllTurnoverChargesRefundFill(string tcOption)
        {
            return ToZipFile(GetDataTable((tcOption ?? "").StartsWith("A", StringComparison.OrdinalIgnoreCase) ? "select accountcode as code, accountname as name from setupaccounts where firmnumber = :firm order by 1"
                : "select exchangecode as code, exchangename as name from exchangemaster order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Each client's refund: the turnover charges it paid in the period less its turnover at the exchange's rate (param.Rate %), written to
        /// param.FileName's file (tcOutputfile, SaveFile, CsvFileName). The journal crediting the refunds against param.Account is written to jvFileSave and,
        /// with PostJv 1, posted (jvSaveFileMsg). No DP charges are refunded here: dpFileSave is empty.</summary>
        public clsZipFile getTurnChargesRefund(getTurnChargesRefund TurnChargesRefund, out string tcOutputfile, out clsZipFile SaveFile, out string jvSaveFileMsg, out string jvFileSave, out string dpFileSave, out string CsvFileName)
        {
            getTurnChargesRefund p = TurnChargesRefund;
            DataTable rows = GetDataTable("select t.clientcode, max(c.clientname) as clientname, sum(abs(t.quantity * t.rate)) as turnover, sum(t.trxcharges) as trxcharges, " +
                "sum(t.trxcharges) - round(sum(abs(t.quantity * t.rate)) * :rate / 100, 2) as refund from trades t join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode " +
                "where t.firmnumber = :firm and t.tradedate between :from and :to and (:exch = '' or t.exchangecode = :exch) group by t.clientcode " +
                "having sum(t.trxcharges) > round(sum(abs(t.quantity * t.rate)) * :rate / 100, 2) order by 1",
                Param(":firm", User.FirmNumber), Param(":rate", p.Rate), Param(":from", p.FromDate.Date), Param(":to", p.ToDate.Date), Param(":exch", p.ExchangeCode ?? ""));
            SaveFile = WriteReportFile(rows.Copy(), p.FileName, "TurnoverRefund.csv", null);
            tcOutputfile = CsvFileName = SaveFile?.ZipName ?? "";
            List<string> jv = rows.Rows.Cast<DataRow>().Select(r => r["clientcode"] + "|0|" + Text(r["refund"])).ToList();
            jv.Add(p.Account + "|" + Text(rows.Rows.Cast<DataRow>().Sum(r => (decimal)r["refund"])) + "|0");
            jvFileSave = "TurnoverRefundJV.txt";
            File.WriteAllLines(getDownloadPath(jvFileSave), jv);
            jvSaveFileMsg = p.PostJv == 1 && rows.Rows.Count > 0 ? new bllCashBankPayDetails(User).JournalProcedure(new JournalParam { VoucherDate = p.JournalDate,
                Narration = "Turnover charges refund", Details = string.Join("\n", jv) }) : "";
            dpFileSave = "";
            return ToZipFile(rows);
        }
    }
}
