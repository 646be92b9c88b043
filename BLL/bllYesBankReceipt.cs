/*
 * Matches uploaded bank collection lines to the firm's clients through the private Match query.
 * AtomBankAdd, YesBank and PaymentImportData only return the matched lines. YesBankAdd, also
 * reached from AtomYesBankAdd, posts a bank receipt for each matched line through
 * bllCashBankPayDetails and writes the lines with their voucher numbers to a report file. The
 * remaining methods look up client bank accounts, active clients, narrations and a stored image
 * for the screen.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Bank collection files, one line a receipt: "clientcode|amount|reference|accountno"; a line without a client code is matched by its account.</summary>
    public class bllYesBankReceipt : bllBase
    {
        public bllYesBankReceipt(modUser user) : base(user)
        {
        }

        /// <summary>The file's lines matched to clients of the branch (all when empty); account: with thirdParty 1, thirdAccount for an account not the client's.</summary>
        DataTable Match(string file, string branch, int thirdParty, string thirdAccount)
        {
            // Four empty strings are added to each split line before trimming, so fields 0 to 3
            // always exist. A line with only "C01|500" reads as code C01, amount 500, and blank
            // reference and account.
            var lines = ReadUpload(file).Select(f => f.Concat(new[] { "", "", "", "" }).Select(v => v.Trim()).ToArray()).ToList();
            // field(i) is column i across all lines, in file order, ready to be passed as one
            // array parameter.
            Func<int, string[]> field = i => lines.Select(f => f[i]).ToArray();
            // A blank code falls back to the lowest client code holding the line's account number.
            // The left join keeps lines that match no client, with null client columns, but only
            // when no branch is given, because a set branch needs c.branchcode to equal it. With
            // third 1, a line whose account is not one of the matched client's accounts gets
            // thirdAccount as its account; otherwise the account is the client code.
            return GetDataTable("select c.clientcode, c.clientname, cast(f.amount as numeric) as amount, f.reference, f.accountno, " +
                "case when :third = 1 and not exists (select 1 from clientbankaccount b where b.firmnumber = :firm and b.clientcode = c.clientcode and b.accountno = f.accountno) " +
                "then :thirdacc else c.clientcode end as account from unnest(:codes, :amounts, :refs, :accs) f (code, amount, reference, accountno) " +
                "left join clientmaster c on c.firmnumber = :firm and c.clientcode = coalesce(nullif(f.code, ''), (select min(clientcode) from clientbankaccount " +
                "where firmnumber = :firm and accountno = f.accountno)) where :branch = '' or c.branchcode = :branch",
                Param(":firm", User.FirmNumber), Param(":third", thirdParty), Param(":thirdacc", thirdAccount ?? ""), Param(":branch", branch ?? ""),
                Param(":codes", field(0)), Param(":amounts", field(1)), Param(":refs", field(2)), Param(":accs", field(3)));
        }

        public clsZipFile AtomBankAdd(string tcAtombankXmlfile, string BranchCode, int tnThirdpartycollection, string tcThirdPartyaccount)
        {
            return ToZipFile(Match(tcAtombankXmlfile, BranchCode, tnThirdpartycollection, tcThirdPartyaccount));
        }

        /// <summary>
        /// The voucher date text is read day first, then month, as in the en-GB culture, before
        /// being passed on unchanged to YesBankAdd.
        /// </summary>
        public clsZipFile AtomYesBankAdd(string fileName, string tcYesbankXmlfile, string tdVoucherdate, string tcSeriescode, string tcSeriestag, string Narration1, string Narration2, string Narration3, string Narration4, string tcCashbankcode, string tcExchangecode, string tcFilepath, string tcYesbankcode, DateTime tdShortDate, string OptionName, out string tcVoucherfile, out clsZipFile vFileDetail, int tnPurpose)
        {
            DateTime date = DateTime.Parse(tdVoucherdate, CultureInfo.GetCultureInfo("en-GB"));
            return YesBankAdd(fileName, tcYesbankXmlfile, date, tcSeriescode, tcSeriestag, Narration1, Narration2, Narration3, Narration4, tcCashbankcode, tcExchangecode, tcFilepath,
                tcYesbankcode, tdShortDate, OptionName, tnPurpose, out tcVoucherfile, out vFileDetail);
        }

        public clsZipFile GetAccountNumber(string ClientCode, string AccountNumber, string tcOptionType, out string[] RoleButton)
        {
            // The role buttons are looked up for the given option type together with this screen's
            // name.
            RoleButton = RoleButtons(tcOptionType, "YesBankReceipt");
            // A blank or null client code or account number drops that filter, so blank for both
            // lists every account of the firm.
            return ToZipFile(GetDataTable("select clientcode, bankcode, accountno, ifsccode, isdefault from clientbankaccount where firmnumber = :firm " +
                "and (:code = '' or clientcode = :code) and (:acc = '' or accountno = :acc) order by 1, 3",
                Param(":firm", User.FirmNumber), Param(":code", ClientCode ?? ""), Param(":acc", AccountNumber ?? "")));
        }

        public clsZipFile GetClientCode()
        {
            // Only active clients are listed.
            return ToZipFile(GetDataTable("select clientcode, clientname, branchcode from clientmaster where firmnumber = :firm and active order by 1", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile GetNarrationCode()
        {
            return ToZipFile(GetDataTable("select narrationcode, narration from narrationmaster where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile GetYesBankImage(string ImageName)
        {
            // The image name passes through SafeFileName with "-" before it is placed in the
            // download folder; null is returned when no such file exists.
            string path = getDownloadPath(SafeFileName(ImageName, "-"));
            return File.Exists(path) ? ToZipFile(File.ReadAllBytes(path)) : null;
        }

        public clsZipFile PaymentImportData(string tcAtombankXmlfile)
        {
            return YesBank(tcAtombankXmlfile);
        }

        public clsZipFile YesBank(string FileName)
        {
            // No branch and no third-party account, so each line's account is simply its matched
            // client code, or null when no client matched.
            return ToZipFile(Match(FileName, "", 0, null));
        }

        /// <summary>A bank receipt for each client line; the lines with their vouchers, also written to tcFilepath's file.</summary>
        public clsZipFile YesBankAdd(string fileName, string tcYesbankXmlfile, DateTime tdVoucherdate, string tcSeriescode, string tcSeriestag, string Narration1, string Narration2, string Narration3, string Narration4, string tcCashbankcode, string tcExchangecode, string tcFilepath, string tcYesbankcode, DateTime tdShortDate, string OptionName, int tnPurpose, out string tcVoucherfile, out clsZipFile vFileDetail)
        {
            // Joined with single spaces and trimmed only at the ends, so a blank middle narration
            // leaves a double space.
            string narration = string.Join(" ", Narration1, Narration2, Narration3, Narration4).Trim();
            var poster = new bllCashBankPayDetails(User);
            DataTable lines = Match(tcYesbankXmlfile, "", 0, null);
            lines.Columns.Add("voucherno");
            // Only lines matched to a client get a receipt, and the others keep an empty
            // voucherno. The reference becomes the cheque number only when it parses as a whole
            // number, otherwise 0. The amount is written with a '.' decimal point whatever the
            // culture, for example "C01|1500.5". The voucher number is the second space-separated
            // word of the message CashBankProcedure returns.
            foreach (DataRow line in lines.Select("clientcode is not null"))
                line["voucherno"] = poster.CashBankProcedure(new CashBankParam { VoucherType = "BR", VoucherDate = tdVoucherdate, CashBankCode = tcCashbankcode, SeriesCode = tcSeriescode,
                    ChequeNo = long.TryParse(Convert.ToString(line["reference"]), out long cheque) ? cheque : 0, Narration = narration,
                    Details = line["clientcode"] + "|" + Convert.ToDecimal(line["amount"]).ToString(CultureInfo.InvariantCulture) }, tcExchangecode).Split(' ')[1];
            // A copy goes to the report file, so the table returned below is a separate instance.
            vFileDetail = WriteReportFile(lines.Copy(), tcFilepath, "YesBankVouchers.csv", null);
            // Empty when no report file was produced.
            tcVoucherfile = vFileDetail?.ZipName ?? "";
            return ToZipFile(lines);
        }
    }
}
