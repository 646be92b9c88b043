/*
 * Builds automatic client payments in two steps. payauto works out which clients the firm owes
 * money and how much, starting from the RiskFactorRows rows for the exchange and last date,
 * keeping only clients that pass the client filters, and setting each one's amount from its ledger
 * balance less an optional margin. payautoSave takes the chosen lines from an uploaded file, fills
 * in bank and cheque number, and writes a payment file that
 * bllPaymentDeterminationReport.Paytoreleasesave posts. AutoPayVoucherDetails supplies the bank
 * accounts and latest voucher date for the screen.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    public class bllAutoPayVoucher : bllBase
    {
        public bllAutoPayVoucher(modUser user) : base(user)
        {
        }

        public clsZipFile AutoPayVoucherDetails(out string FinUptoDate)
        {
            // FinUptoDate is the latest voucher date on the firm's ledger, or today when the
            // ledger has no rows, formatted day first.
            FinUptoDate = Convert.ToDateTime(ExecuteScalar("select coalesce(max(voucherdate), current_date) from ledger where firmnumber = :firm", Param(":firm", User.FirmNumber))).ToString("dd/MM/yyyy");
            // Only setup accounts that carry a bank code are returned, ordered by account code.
            return ToZipFile(GetDataTable("select accountcode, accountname, bankcode, bankaccountno from setupaccounts where firmnumber = :firm and bankcode is not null order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>A payment for each client in credit (less its margin with tnIncludemargin 1) above tnIgnoreamount, of the category, branches (tcBranchFile) and bank given,
        /// leaving out NRI and SEBI MTF clients when their ignore switches are 1; lcFirstex the clients in credit up to it, lcSecondex the total.</summary>
        public clsZipFile payauto(DateTime tdVoucherdate, DateTime tdEffectivedate, DateTime tdLastdate, int tnDatasessionid, int tnIgnoreamount, string tcSeriescode, string tcBackend, int tnSeriescorrelate, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement, int tnSettleselect, int tnVoucherno, string tcCqddno, string tcClientcategory, string tcBankcode, int tnIncludefobal, string tcBranchFile, int tnClearbalance, int tnIncludemargin, int tnEntirebank, string tcClientbankcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcCashsettlementfilter, int tnEntireOperation, string tcOperationcode, int tnIgnoreAdhoc, int tnProducbreakup, out string lcFirstex, out string lcSecondex, int tnIgnoreNriclient, int tnNRILogic, int tnIgnoresebimtf)
        {
            // The base rows come from RiskFactorRows for the exchange (blank when null) as of
            // tdLastdate; each must have clientcode and ledgerbalance, which the loop below reads.
            DataTable pay = RiskFactorRows(User.FirmNumber, tcExchangecode ?? "", tdLastdate, 0);
            // tcBranchFile, when given, is an upload whose first field on each line is a branch
            // code; the codes are joined into one comma list for the query, and blank means every
            // branch.
            string branches = string.IsNullOrWhiteSpace(tcBranchFile) ? "" : string.Join(",", ReadUpload(tcBranchFile).Select(f => f[0].Trim()));
            // One entry per firm client passing the NRI, SEBI MTF, category, branch and bank
            // filters, mapped to its latest margin dated on or before tdLastdate (0 when none).
            // With tnIncludemargin other than 1 every value is 0. Category and branch lists are
            // comma separated, spaces are stripped from the category list, and tnEntirebank 1
            // turns the bank filter off.
            var margins = GetDataTable("select c.clientcode, coalesce((select marginamount from clientmargin m where m.firmnumber = c.firmnumber and m.clientcode = c.clientcode " +
                "and m.margindate <= :asof order by m.margindate desc limit 1), 0) as margin from clientmaster c where c.firmnumber = :firm and not (:nri and c.isnri) and not (:mtf and c.sebimtf) " +
                "and (:cat = '' or c.category::text = any(string_to_array(:cat, ','))) and (:branches = '' or c.branchcode = any(string_to_array(:branches, ','))) and (:bank = '' or c.bankcode = :bank)",
                Param(":firm", User.FirmNumber), Param(":asof", tdLastdate.Date), Param(":nri", tnIgnoreNriclient == 1), Param(":mtf", tnIgnoresebimtf == 1), Param(":cat", (tcClientcategory ?? "").Replace(" ", "")),
                Param(":branches", branches), Param(":bank", tnEntirebank == 1 ? "" : tcBankcode ?? "")).Rows.Cast<DataRow>().ToDictionary(r => (string)r[0], r => tnIncludemargin == 1 ? (decimal)r[1] : 0m);
            pay.Columns.Add("amount", typeof(decimal));
            // Select() copies the rows first, so rows can be removed inside the loop. Clients
            // outside the filtered set are dropped; for the rest a credit is a negative ledger
            // balance, so balance -5000 with margin 1000 gives amount 4000.
            foreach (DataRow row in pay.Select())
                if (margins.ContainsKey((string)row["clientcode"]))
                    row["amount"] = -(decimal)row["ledgerbalance"] - margins[(string)row["clientcode"]];
                else
                    pay.Rows.Remove(row);
            // lcFirstex lists clients with a positive amount up to tnIgnoreamount: with 500,
            // amounts 300 and 500 are listed, 501 is not.
            lcFirstex = string.Join(",", pay.Select("amount > 0 and amount <= " + tnIgnoreamount).Select(r => r["clientcode"]));
            // Every row at or below the threshold goes, zero and negative amounts included, so
            // only amounts above tnIgnoreamount remain.
            foreach (DataRow row in pay.Select("amount <= " + tnIgnoreamount))
                pay.Rows.Remove(row);
            // Total of the remaining amounts in invariant culture; with no rows left Compute gives
            // DBNull, which becomes an empty string.
            lcSecondex = Convert.ToString(pay.Compute("sum(amount)", ""), CultureInfo.InvariantCulture);
            return ToZipFile(pay);
        }

        /// <summary>Pays the file's lines "clientcode|amount|bankcode|chequeno|mode".</summary>
        public clsZipFile payautoSave(DateTime tdVoucherdate, DateTime tdStartdate, string tcXmlFile, string tcSeriescode, string tcSeriestag, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcCashbankcode, string tcExchangecode, int tnCqddno, bool tlAutoBankpickup, int tnRtgsgeneratechequeno, string tcCliTransferfile, int tnProducbreakup, int tnPaymentpurpose)
        {
            // A fresh name per call keeps concurrent saves from writing the same file.
            string file = "payauto" + Guid.NewGuid().ToString("N") + ".txt";
            // Three blank fields are appended so short lines still have f[2] to f[4]. The bank is
            // the line's own when tlAutoBankpickup is set and it is not blank, else
            // tcCashbankcode; with tnCqddno above 0 cheque numbers run by line position, so 1000
            // gives 1000, 1001, 1002, else the line's own number is kept.
            File.WriteAllLines(getDownloadPath(file), ReadUpload(tcXmlFile).Select(f => f.Concat(new[] { "", "", "" }).ToArray()).Select((f, i) => string.Join("|", f[0], f[1],
                tlAutoBankpickup && f[2].Trim() != "" ? f[2] : tcCashbankcode, tnCqddno > 0 ? (tnCqddno + i).ToString() : f[3], f[4])));
            // Posting is done by Paytoreleasesave on the written file, with the narration lines
            // and payment purpose.
            return new bllPaymentDeterminationReport(User).Paytoreleasesave(file, tcExchangecode, tdVoucherdate, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4,
                tnRtgsgeneratechequeno, 0, tnPaymentpurpose, false);
        }
    }
}
