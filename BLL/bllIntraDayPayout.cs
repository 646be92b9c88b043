using System;
using Model;

namespace BLL
{
    /// <summary>Intraday payouts: payment requests saved together under one batch number, verified, then paid.</summary>
    public class bllIntraDayPayout : bllBase
    {
        public bllIntraDayPayout(modUser user) : base(user)
        {
        }

        /// <summary>Each bank of the firm with its last cheque number (the cheque book's first less one when none is used yet).</summary>
        public clsZipFile GetBankChqDetails()
        {
            return ToZipFile(GetDataTable("select b.bankcode, b.bankname, coalesce(max(cast(cast(l.chequeno as text) as bigint)) filter (where cast(l.chequeno as text) ~ '^[0-9]+$' " +
                "and coalesce(l.vouchertype, '') <> 'RTGS'), min(c.fromchequeno) - 1, 0) as lastchequeno from bankmaster b " +
                "left join ledger l on l.firmnumber = b.firmnumber and l.bankcode = b.bankcode left join chequebook c on c.firmnumber = b.firmnumber and c.bankcode = b.bankcode " +
                "where b.firmnumber = :firm group by b.bankcode, b.bankname order by 1", Param(":firm", User?.FirmNumber)));
        }

        public clsZipFile GetIntraDayPayRelease(string tcClientcode, string tcFormStatus)
        {
            return new bllPaymentDetail(User).GetPaymentrelease(tcClientcode, "", tcFormStatus);
        }

        /// <summary>The pending requests saved in a batch.</summary>
        public clsZipFile GetIntraDayVerification()
        {
            return ToZipFile(new bllPaymentDetail(User).Requests("r.batchno is not null and r.status = 'P'"));
        }

        /// <summary>Adds the requests of the XML string (as bllPaymentDetail reads it) under the firm's next batch number.</summary>
        public string IntraDaySave(string _XmlDocument, out int tnBatchNo)
        {
            tnBatchNo = Convert.ToInt32(ExecuteScalar("select coalesce(max(batchno), 0) + 1 from paymentrequest where firmnumber = :firm", Param(":firm", User?.FirmNumber)));
            return new bllPaymentDetail(User).Save(_XmlDocument, User?.BranchID, User?.UserName, "Add", "IntraDay", tnBatchNo) + " in batch " + tnBatchNo;
        }

        /// <summary>Pays the payouts of the file (as Paytoreleasesave reads it) on the voucher date, and marks the clients' open batched requests processed.</summary>
        public clsZipFile ProcessFilePayImport(string FileName, DateTime tdVoucherDate, string tcExchangeCode, out string Directrypath)
        {
            Directrypath = getDownloadPath("", false);
            clsZipFile paid = new bllPaymentDeterminationReport(User).Paytoreleasesave(FileName, tcExchangeCode, tdVoucherDate, "Intraday payout", "", "", "", 0, 0, 0, false);
            ExecuteNonQuery("update paymentrequest set status = 'A', processdate = now() where firmnumber = :firm and batchno is not null and status <> 'A' " +
                "and clientcode in (select clientcode from ledger where firmnumber = :firm and voucherdate = :vdate and narration = 'Intraday payout')",
                Param(":firm", User?.FirmNumber), Param(":vdate", tdVoucherDate.Date));
            return paid;
        }
    }
}
