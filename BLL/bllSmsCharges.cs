/*
 * Turns a firm's SMS charges that carry no voucher number into one journal. Each client is debited
 * its total, and one credit account takes the sum. The charges are then stamped with the voucher
 * number so a later run skips them. Two lookups feed the screen: the firm's accounts, and the
 * uncharged totals per client for an optional list of codes.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using Model;

namespace BLL
{
    public class bllSmsCharges : bllBase
    {
        public bllSmsCharges(modUser user) : base(user)
        {
        }

        /// <summary>
        /// A null voucherno marks a charge not yet journaled. The query ends with a space and
        /// inside the where clause, so callers append "and …" before grouping by client code
        /// (column 1).
        /// </summary>
        const string Uncharged = "select clientcode, count(*) as smscount, sum(charge) as charge from smscharge where firmnumber = :firm and voucherno is null ";

        /// <summary>A journal debits each client its uncharged SMS up to the date, credits tcCreditAccount; the clients charged (a file with tnFilegeneration 1).</summary>
        public clsZipFile GenerateSmsCharges(DateTime tdJournaldate, string tcSpecialjv, string tcSeriescode, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcCreditAccount, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, int tnFilegeneration)
        {
            // Only the date part is compared, so the whole journal day is included.
            DataTable rows = GetDataTable(Uncharged + "and sentdate <= :jvdate group by 1 order by 1", Param(":firm", User.FirmNumber), Param(":jvdate", tdJournaldate.Date));
            // Nothing to charge returns null without posting a journal.
            if (rows.Rows.Count == 0)
                return null;
            // Invariant culture keeps the decimal point a '.', whatever the server culture, in the
            // journal detail text.
            Func<object, string> text = v => Convert.ToString(v, CultureInfo.InvariantCulture);
            // Each line is "account|debit|credit". For example, clients A 3 and B 2 with credit
            // account C give "A|3|0\nB|2|0\nC|0|5".
            string details = string.Join("\n", rows.Rows.Cast<DataRow>().Select(r => r["clientcode"] + "|" + text(r["charge"]) + "|0")) + "\n" + tcCreditAccount + "|0|"
                + text(rows.Rows.Cast<DataRow>().Sum(r => (decimal)r["charge"]));
            // The voucher number is taken as the second space-separated word of the text
            // JournalProcedure returns.
            string voucherNo = new bllCashBankPayDetails(User).JournalProcedure(new JournalParam { VoucherDate = tdJournaldate, Details = details,
                Narration = string.Join(" ", tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4).Trim() }).Split(' ')[1];
            // This repeats the query's firm, null-voucher and date filter, so the charges just
            // journaled get the voucher number and are not charged again.
            ExecuteNonQuery("update smscharge set voucherno = :no where firmnumber = :firm and voucherno is null and sentdate <= :jvdate",
                Param(":no", voucherNo), Param(":firm", User.FirmNumber), Param(":jvdate", tdJournaldate.Date));
            // tnFilegeneration 1 returns a CSV of the charged clients; any other value returns the
            // rows as a zip.
            return tnFilegeneration == 1 ? WriteReportFile(rows, "", "SmsCharges.csv", null) : ToZipFile(rows);
        }

        public clsZipFile getMasterDtls()
        {
            return ToZipFile(GetDataTable("select accountcode, accountname from setupaccounts where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile getSmsClientDtls(string tcMainString)
        {
            // An empty list matches every client. Spaces are removed first, so "A, B" becomes the
            // array {A, B}.
            return ToZipFile(GetDataTable(Uncharged + "and (:codes = '' or clientcode = any(string_to_array(:codes, ','))) group by 1 order by 1",
                Param(":firm", User.FirmNumber), Param(":codes", (tcMainString ?? "").Replace(" ", ""))));
        }
    }
}
