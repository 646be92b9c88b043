/*
 * Lists, batches and prints payments from their cash/bank ledger rows. Payments is the one shared
 * query, and each public method supplies its own condition and parameters. Chequeexport marks
 * unbatched payments with the next batch number. PaymentBatchReInitilizaion exports a batch to
 * XML, and SetPaymentBatchReInitilizaion can read that file back to clear those payments from the
 * batch. createChequeZip bundles files already in the download folder, and Print builds cheque
 * print files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>Cheque and RTGS payments: the cash/bank rows of payment vouchers (types ending in P, and RTGS), exported in batches (ledger.paymentbatch).</summary>
    public class BLLPaymentDetails : bllBase
    {
        public BLLPaymentDetails(modUser user) : base(user)
        {
        }

        /// <summary>The payments that the condition on b (cash/bank row) and p (payee row) selects.</summary>
        DataTable Payments(string where, params OracleParameter[] binds)
        {
            // Each non-cash/bank row of the voucher is joined as a payee, so a voucher with two
            // payee rows yields two rows. The amount is negated to show as positive, and only the
            // payee's default bank account is joined. Sorting by length before text orders numeric
            // cheque numbers by value, so 99 comes before 100. :firm is appended after the
            // caller's parameters.
            return GetDataTable("select b.voucherno, b.voucherdate, b.vouchertype, b.clientcode as cashbankcode, b.chequeno, p.clientcode, c.clientname, -b.amount as amount, " +
                "a.accountno, a.ifsccode, k.bankname, k.address1, b.paymentbatch as batchno from ledger b join ledger p on p.firmnumber = b.firmnumber and p.voucherno = b.voucherno " +
                "and not p.cashbank left join clientmaster c on c.firmnumber = p.firmnumber and c.clientcode = p.clientcode left join clientbankaccount a on a.firmnumber = p.firmnumber " +
                "and a.clientcode = p.clientcode and a.isdefault left join bankmaster k on k.firmnumber = b.firmnumber and k.bankcode = b.bankcode where b.firmnumber = :firm and b.cashbank " +
                "and not b.makerpending and b.amount < 0 and (b.vouchertype like '%P' or b.vouchertype = 'RTGS') and " + where + " order by b.voucherdate, length(b.chequeno), b.chequeno, b.voucherno",
                binds.Concat(new[] { Param(":firm", User.FirmNumber) }).ToArray());
        }

        static string First(string text)
        {
            // Returns the first character of the trimmed, upper-cased text; null or blank gives a
            // single space, so callers always get one character. Example: " rtgs" gives "R".
            return (text ?? "").Trim().ToUpperInvariant().PadRight(1).Substring(0, 1);
        }

        public clsZipFile getCBCode(long tnBatchnumber)
        {
            // Distinct cash/bank accounts whose rows carry the given batch number.
            return ToZipFile(GetDataTable("select distinct b.clientcode as cashbankcode, a.accountname, b.bankcode from ledger b left join setupaccounts a on a.firmnumber = b.firmnumber " +
                "and a.accountcode = b.clientcode where b.firmnumber = :firm and b.cashbank and b.paymentbatch = :batch order by 1", Param(":firm", User.FirmNumber), Param(":batch", tnBatchnumber)));
        }

        /// <summary>Payments in the cheque range (an empty bound is open); tcAcceptedmode R: RTGS, C: cheques; tcExportcriteria P: in no batch, E: exported;
        /// bounced ones only with tnchqprintforreversal 1.</summary>
        public clsZipFile Chequedetails(string tcStartchequeno, string tcEndchequeno, string tcExportcriteria, DateTime tdStartdate, DateTime tdEnddate, string tnStartPhysicalno, string tcCashbankcode, string tcRtgsExportFormat, string tcAcceptedmode, PaymentDetailsSC _PaymentDetailsSC, int tnchqprintforreversal, out string p_error)
        {
            // Cheque bounds compare (length, text) pairs, so from "100" takes in "1000" but not
            // "99". Mode R keeps only RTGS, C keeps everything except RTGS, and other letters keep
            // both. Export P keeps unbatched rows, E keeps batched ones, and other letters keep
            // both. Bounced rows appear only when tnchqprintforreversal is 1, and the reverse
            // holds otherwise.
            DataTable rows = Payments("b.voucherdate between :s and :e and :bank in ('', b.clientcode) and (:c1 = '' or (length(b.chequeno), b.chequeno) >= (length(:c1), :c1)) " +
                "and (:c2 = '' or (length(b.chequeno), b.chequeno) <= (length(:c2), :c2)) and (:mode <> 'R' or b.vouchertype = 'RTGS') and (:mode <> 'C' or b.vouchertype <> 'RTGS') " +
                "and (:exp <> 'P' or b.paymentbatch is null) and (:exp <> 'E' or b.paymentbatch is not null) and b.bounced = (:rev = 1) and :client in ('', p.clientcode)",
                Param(":s", tdStartdate.Date), Param(":e", tdEnddate.Date), Param(":bank", tcCashbankcode ?? ""), Param(":c1", (tcStartchequeno ?? "").Trim()), Param(":c2", (tcEndchequeno ?? "").Trim()),
                Param(":mode", First(tcAcceptedmode)), Param(":exp", First(tcExportcriteria)), Param(":rev", tnchqprintforreversal), Param(":client", (_PaymentDetailsSC?.ClientCode ?? "").Trim()));
            long physical;
            // Numbers rows consecutively in query order from the given start, e.g. 5001, 5002.
            // When the text does not parse, no physicalno column is added.
            if (long.TryParse(tnStartPhysicalno, out physical))
            {
                rows.Columns.Add("physicalno", typeof(long));
                for (int i = 0; i < rows.Rows.Count; i++)
                    rows.Rows[i]["physicalno"] = physical + i;
            }
            p_error = rows.Rows.Count == 0 ? "No payments found" : "";
            return ToZipFile(rows);
        }

        /// <summary>The payments the file lists (voucher numbers) that no batch holds go into a new batch, written to FilePath.</summary>
        public clsZipFile Chequeexport(string lstDetailsFile, string lcOptionName, out List<string> FilePath, out string vBatchResult)
        {
            // The next batch is the firm's highest batch number plus one, or 1 when there is none.
            int batch = Convert.ToInt32(ExecuteScalar("select coalesce(max(paymentbatch), 0) + 1 from ledger where firmnumber = :firm", Param(":firm", User.FirmNumber)));
            // Only unbatched negative cash/bank rows whose voucher number is the first field of an
            // uploaded row are stamped; voucher numbers already in a batch are skipped.
            int count = ExecuteNonQuery("update ledger set paymentbatch = :batch where firmnumber = :firm and cashbank and amount < 0 and paymentbatch is null and voucherno = any(:nos)",
                Param(":batch", batch), Param(":firm", User.FirmNumber), Param(":nos", ReadUpload(lstDetailsFile).Select(f => f[0].Trim()).ToArray()));
            // Reads the whole new batch back, so the file holds exactly what was stamped.
            DataTable rows = Payments("b.paymentbatch = :batch", Param(":batch", batch));
            // The option name is sanitised with Cheque as the fallback, giving for example
            // Cheque_7.csv.
            clsZipFile result = ToZipFile(rows), file = WriteReportFile(rows, SafeFileName(lcOptionName, "Cheque") + "_" + batch + ".csv", "Cheque.csv", null);
            FilePath = file == null ? new List<string>() : new List<string> { file.ZipName };
            // Counts updated rows, e.g. "Batch 7: 3 payment(s)". When nothing was stamped the
            // batch number stays free for the next call.
            vBatchResult = count == 0 ? "No payments to export" : "Batch " + batch + ": " + count + " payment(s)";
            return result;
        }

        public clsZipFile PaymentBatchReInitilizaion(int tnBatch, out string tcXmlfilename)
        {
            DataTable rows = Payments("b.paymentbatch = :batch", Param(":batch", tnBatch));
            clsZipFile result = ToZipFile(rows);
            // Zip name of the XML written for the batch, or "" if nothing was written.
            tcXmlfilename = WriteReportFile(rows, "PaymentBatch" + tnBatch + ".xml", "PaymentBatch.xml", null)?.ZipName ?? "";
            return result;
        }

        /// <summary>Takes the payments the XML file lists (no file: all) out of the batch.</summary>
        public string SetPaymentBatchReInitilizaion(string tcXmlfilename, int tnBatch)
        {
            string path = getDownloadPath(SafeFileName(tcXmlfilename, ""), false);
            string[] nos = null;
            // nos stays null when no name is given or the file does not exist, and then :all
            // clears every payment in the batch.
            if (!string.IsNullOrWhiteSpace(tcXmlfilename) && File.Exists(path))
            {
                var set = new DataSet();
                set.ReadXml(path);
                // An XML file with no tables gives an empty list, so nothing is cleared; rows are
                // matched by their voucherno column.
                nos = set.Tables.Count == 0 ? new string[0] : set.Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToString(r["voucherno"])).ToArray();
            }
            int count = ExecuteNonQuery("update ledger set paymentbatch = null where firmnumber = :firm and paymentbatch = :batch and (:all or voucherno = any(:nos))",
                Param(":firm", User.FirmNumber), Param(":batch", tnBatch), Param(":all", nos == null), Param(":nos", nos ?? new string[0]));
            return count + " payment(s) of batch " + tnBatch + " re-initialised";
        }

        public clsZipFile createChequeZip(List<string> lstFiles)
        {
            // Names are sanitised, blank or missing files are dropped, and duplicates are removed.
            List<string> files = (lstFiles ?? new List<string>()).Select(f => SafeFileName(f, "")).Where(f => f != "" && File.Exists(getDownloadPath(f, false))).Distinct().ToList();
            // No zip is made when no listed file exists.
            if (files.Count == 0)
                return null;
            // A GUID in the name keeps concurrent archives from overwriting each other.
            string name = "Cheques_" + Guid.NewGuid().ToString("N") + ".zip";
            // Disposing the stream at the end of the using block finishes the archive; each entry
            // is stored under its sanitised file name.
            using (var zip = new ZipOutputStream(File.Create(getDownloadPath(name))))
                foreach (string f in files)
                {
                    zip.PutNextEntry(new ZipEntry(f));
                    byte[] bytes = File.ReadAllBytes(getDownloadPath(f, false));
                    zip.Write(bytes, 0, bytes.Length);
                }
            return new clsZipFile { ZipName = name };
        }

        /// <summary>lcMainString: branches; lcOownCode: the cash/bank account.</summary>
        public clsZipFile getChequeDetails(DateTime ldStartDate, DateTime ldEndDate, string lcMainString, string lcOownCode)
        {
            return ToZipFile(Payments("b.voucherdate between :s and :e and (:branches = '' or b.branchcode = any(string_to_array(:branches, ','))) and :own in ('', b.clientcode)",
                Param(":s", ldStartDate.Date), Param(":e", ldEndDate.Date), Param(":branches", bllTransactionDeletion.Keys(lcMainString)), Param(":own", (lcOownCode ?? "").Trim())));
        }

        /// <summary>One print file, or one a cheque with tnPause; the payee's account with tnPrintBankDetails, the drawer bank on plain cheques.</summary>
        public List<clsZipFile> Print(List<PaymentDetailsSC> lst, string tcLayout, bool tnIsPlainCheque, bool tnPrintBankDetails, bool tnPause, string tcBankCode, string p_OutputType, string ctxtFileName, int tnCopies, out string lcResult)
        {
            // Voucher numbers come from the list, and the bank code may match either the cash/bank
            // account or its bank code; blank matches any.
            DataTable rows = Payments("b.voucherno = any(:nos) and :bank in ('', b.clientcode, b.bankcode)", Param(":nos", (lst ?? new List<PaymentDetailsSC>()).Select(p => p.VoucherNo).ToArray()),
                Param(":bank", (tcBankCode ?? "").Trim()));
            // batchno is always dropped. accountno and ifsccode stay only with tnPrintBankDetails,
            // and bankname and address1 stay only on plain cheques.
            foreach (string column in ("batchno" + (tnPrintBankDetails ? "" : ",accountno,ifsccode") + (tnIsPlainCheque ? "" : ",bankname,address1")).Split(','))
                rows.Columns.Remove(column);
            // The given file name is used when it survives sanitising; otherwise the layout name
            // plus .csv, or Cheque.csv.
            string name = SafeFileName(ctxtFileName, SafeFileName(tcLayout, "Cheque") + ".csv"), output;
            // With tnPause, each row becomes its own table that has the same schema.
            var parts = tnPause ? rows.Rows.Cast<DataRow>().Select(r => { DataTable one = rows.Clone(); one.ImportRow(r); return one; }).ToList() : new List<DataTable> { rows };
            // Paused files get _1, _2 and so on before the extension. Output type 2 is used for
            // XML and 1 otherwise, and files that PrintFile returns as null are dropped.
            List<clsZipFile> files = parts.Select((part, i) => PrintFile(part, tnPause ? Path.GetFileNameWithoutExtension(name) + "_" + (i + 1) + Path.GetExtension(name) : name,
                p_OutputType == "XML" ? 2 : 1, "Cheque", null, out output, null, tnCopies)).Where(f => f != null).ToList();
            // The message counts rows, not printed files, so it can differ from the file count.
            lcResult = rows.Rows.Count + " cheque(s) printed in " + files.Count + " file(s)";
            return files;
        }
    }
}
