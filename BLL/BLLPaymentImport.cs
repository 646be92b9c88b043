/*
 * Imports payment and receipt vouchers into the ledger and reports on payment requests.
 * getRecReqMIS totals requests from a compressed filter string. PaymentImportApi and PaymentImport
 * each insert one ledger row per uploaded line in a single SQL statement, with the sign setting
 * debit or credit. Voucher numbers are built from each row's upload position.
 */
using System;
using System.Globalization;
using Model;

namespace BLL
{
    public class BLLPaymentImport : bllBase
    {
        public BLLPaymentImport(modUser user) : base(user)
        {
        }

        /// <summary>Receipt (R) and payment (P) requests by client and status: count and amount. _RecMIS is a compressed string "from|to|clients": dates yyyy-MM-dd, client codes comma-separated (blank: all).</summary>
        public clsZipFile getRecReqMIS(byte[] _RecMIS)
        {
            // Appending "||" guarantees three fields, so s[2] exists even when only the dates are
            // sent; an empty s[2] means all clients. Unparsable dates make DateTime.Parse throw.
            string[] s = (Compressor.DecompExecute<string>(_RecMIS, "") + "||").Split('|');
            // Both tables are read for the firm and tagged R or P. requestdate is cast to a date
            // so times within the end day are included.
            return ToZipFile(GetDataTable(@"select kind, clientcode, status, count(*) requests, sum(amount) amount from (select 'R' kind, clientcode, status, amount, requestdate from receiptrequest where firmnumber = :firm
 union all select 'P', clientcode, status, amount, requestdate from paymentrequest where firmnumber = :firm) r
 where cast(requestdate as date) between :sd and :ed and (:cl = '' or clientcode = any(string_to_array(:cl, ','))) group by 1, 2, 3 order by 1, 2, 3",
                Param(":firm", User.FirmNumber), Param(":sd", DateTime.Parse(s[0], CultureInfo.InvariantCulture)), Param(":ed", DateTime.Parse(s[1], CultureInfo.InvariantCulture)), Param(":cl", s[2])));
        }

        /// <summary>Posts the log file's vouchers ("client,yyyy-MM-dd,amount,narration" a line): receipts (client credited), or payments for getImportPaymentVoucherentry.</summary>
        public string PaymentImportApi(string tcapilogFileName, string tcApiclassApp)
        {
            // Exact, case-sensitive match; any other value imports receipts.
            bool pay = tcApiclassApp == "getImportPaymentVoucherentry";
            // Each line is split on commas. Voucher numbers are type-client-row, e.g. BR-C001-3.
            // Payments are posted positive (debit) and receipts negative (credit).
            int rows = ExecuteNonQuery(@"insert into ledger (firmnumber, financialyear, voucherno, vouchertype, voucherdate, clientcode, amount, narration)
 select :firm, :fy, :vt || '-' || v.f[1] || '-' || u.n, :vt, cast(v.f[2] as date), v.f[1], cast(v.f[3] as numeric) * :sign, v.f[4]
 from uploadrows(:f) u cross join lateral (select string_to_array(u.f[1], ',') f) v", Param(":firm", User.FirmNumber), Param(":fy", User.FinancialYear),
                Param(":vt", pay ? "BP" : "BR"), Param(":sign", pay ? 1 : -1), Param(":f", FileText(tcapilogFileName)));
            return rows + " voucher(s) imported";
        }

        /// <summary>Posts the file's "client|amount|date" payments as one batch (reversed: credited back); filtered: only the firm's clients.</summary>
        public clsZipFile PaymentImport(string mResult, string tcOptionName, out int nBatchNo, string PayDetFileName, string icmainfilename, string tcPayxmlFile, bool tlReversepayment, bool tbFileterd)
        {
            // The batch number is the firm's highest batchno plus one, and it is returned before
            // the insert runs.
            nBatchNo = Convert.ToInt32(ExecuteScalar("select coalesce(max(batchno), 0) + 1 from ledger where firmnumber = :firm", Param(":firm", User.FirmNumber)));
            // Only rows actually inserted come back through returning, so filtered-out lines are
            // absent. With tbFileterd, lines whose client is not in the firm's clientmaster are
            // skipped. Reversal posts BR with a negative amount, and voucher numbers read PI, then
            // the batch, then the row number.
            return ToZipFile(GetDataTable(@"insert into ledger (firmnumber, financialyear, voucherno, vouchertype, voucherdate, clientcode, amount, narration, batchno)
 select :firm, :fy, 'PI' || :b || '-' || u.n, :vt, cast(u.f[3] as date), u.f[1], cast(u.f[2] as numeric) * :sign, :opt, :b from uploadrows(:f) u
 where not :only or exists (select 1 from clientmaster c where c.firmnumber = :firm and c.clientcode = u.f[1]) returning voucherno, clientcode, amount, batchno",
                Param(":firm", User.FirmNumber), Param(":fy", User.FinancialYear), Param(":b", nBatchNo), Param(":vt", tlReversepayment ? "BR" : "BP"), Param(":sign", tlReversepayment ? -1 : 1),
                Param(":opt", tcOptionName ?? ""), Param(":f", FileText(PayDetFileName)), Param(":only", tbFileterd)));
        }
    }
}
