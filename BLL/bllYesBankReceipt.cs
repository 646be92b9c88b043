using System;
using System.Collections.Generic;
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

        /// <summary>The file's lines matched to clients (of the branch when given); account is the client, or with thirdParty 1 the third-party account
        /// when the line's account is not one of the client's.</summary>
        DataTable Match(string file, string branch, int thirdParty, string thirdAccount)
        {
            List<string[]> lines = ReadUpload(file).Select(f => f.Concat(new[] { "", "", "", "" }).Select(v => v.Trim()).ToArray()).ToList();
            return GetDataTable("select f.lineno, c.clientcode, c.clientname, c.branchcode, cast(f.amount as numeric) as amount, f.reference, f.accountno, " +
                "case when :third = 1 and not exists (select 1 from clientbankaccount b where b.firmnumber = :firm and b.clientcode = c.clientcode and b.accountno = f.accountno) " +
                "then :thirdacc else c.clientcode end as account from unnest(:codes, :amounts, :refs, :accs) with ordinality f (code, amount, reference, accountno, lineno) " +
                "left join clientmaster c on c.firmnumber = :firm and c.clientcode = coalesce(nullif(f.code, ''), (select min(clientcode) from clientbankaccount " +
                "where firmnumber = :firm and accountno = f.accountno)) where :branch = '' or c.branchcode = :branch order by f.lineno",
                Param(":firm", User.FirmNumber), Param(":third", thirdParty), Param(":thirdacc", thirdAccount ?? ""), Param(":branch", branch ?? ""),
                Param(":codes", lines.Select(f => f[0]).ToArray()), Param(":amounts", lines.Select(f => f[1]).ToArray()),
                Param(":refs", lines.Select(f => f[2]).ToArray()), Param(":accs", lines.Select(f => f[3]).ToArray()));
        }

        public clsZipFile AtomBankAdd(string tcAtombankXmlfile, string BranchCode, int tnThirdpartycollection, string tcThirdPartyaccount)
        {
            return ToZipFile(Match(tcAtombankXmlfile, BranchCode, tnThirdpartycollection, tcThirdPartyaccount));
        }

        public clsZipFile AtomYesBankAdd(string fileName, string tcYesbankXmlfile, string tdVoucherdate, string tcSeriescode, string tcSeriestag, string Narration1, string Narration2, string Narration3, string Narration4, string tcCashbankcode, string tcExchangecode, string tcFilepath, string tcYesbankcode, DateTime tdShortDate, string OptionName, out string tcVoucherfile, out clsZipFile vFileDetail, int tnPurpose)
        {
            DateTime date = DateTime.Parse(tdVoucherdate, CultureInfo.GetCultureInfo("en-GB"));
            return YesBankAdd(fileName, tcYesbankXmlfile, date, tcSeriescode, tcSeriestag, Narration1, Narration2, Narration3, Narration4, tcCashbankcode, tcExchangecode, tcFilepath,
                tcYesbankcode, tdShortDate, OptionName, tnPurpose, out tcVoucherfile, out vFileDetail);
        }

        public clsZipFile GetAccountNumber(string ClientCode, string AccountNumber, string tcOptionType, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType ?? "YesBankReceipt");
            return ToZipFile(GetDataTable("select b.clientcode, c.clientname, b.bankcode, b.accountno, b.ifsccode, b.isdefault from clientbankaccount b join clientmaster c on c.firmnumber = b.firmnumber " +
                "and c.clientcode = b.clientcode where b.firmnumber = :firm and (:code = '' or b.clientcode = :code) and (:acc = '' or b.accountno = :acc) order by 1, 4",
                Param(":firm", User.FirmNumber), Param(":code", ClientCode ?? ""), Param(":acc", AccountNumber ?? "")));
        }

        public clsZipFile GetClientCode()
        {
            return ToZipFile(GetDataTable("select clientcode, clientname, branchcode from clientmaster where firmnumber = :firm and active order by 1", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile GetNarrationCode()
        {
            return ToZipFile(GetDataTable("select narrationcode, narration from narrationmaster where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>The image file's bytes, packed; null when the download folder lacks it.</summary>
        public clsZipFile GetYesBankImage(string ImageName)
        {
            string path = getDownloadPath(SafeFileName(ImageName, "-"));
            return File.Exists(path) ? ToZipFile(File.ReadAllBytes(path)) : null;
        }

        public clsZipFile PaymentImportData(string tcAtombankXmlfile)
        {
            return ToZipFile(Match(tcAtombankXmlfile, "", 0, null));
        }

        public clsZipFile YesBank(string FileName)
        {
            return ToZipFile(Match(FileName, "", 0, null));
        }

        /// <summary>Posts a bank receipt (bllCashBankPayDetails) for each matched line of tcYesbankXmlfile: the client credited, tcCashbankcode debited.
        /// The client rows posted are returned and written to tcFilepath's file (tcVoucherfile, vFileDetail).</summary>
        public clsZipFile YesBankAdd(string fileName, string tcYesbankXmlfile, DateTime tdVoucherdate, string tcSeriescode, string tcSeriestag, string Narration1, string Narration2, string Narration3, string Narration4, string tcCashbankcode, string tcExchangecode, string tcFilepath, string tcYesbankcode, DateTime tdShortDate, string OptionName, int tnPurpose, out string tcVoucherfile, out clsZipFile vFileDetail)
        {
            string narration = string.Join(" ", new[] { Narration1, Narration2, Narration3, Narration4 }.Where(n => !string.IsNullOrWhiteSpace(n)));
            var vouchers = new List<string>();
            var poster = new bllCashBankPayDetails(User);
            foreach (DataRow line in Match(tcYesbankXmlfile, "", 0, null).Select("clientcode is not null"))
            {
                long cheque;
                vouchers.Add(poster.CashBankProcedure(new CashBankParam { VoucherType = "BR", VoucherDate = tdVoucherdate, CashBankCode = tcCashbankcode, SeriesCode = tcSeriescode,
                    ChequeNo = long.TryParse(Convert.ToString(line["reference"]), out cheque) ? cheque : 0, Narration = narration,
                    Details = line["clientcode"] + "|" + Convert.ToDecimal(line["amount"]).ToString(CultureInfo.InvariantCulture) }).Split(' ')[1]);
            }
            DataTable posted = GetDataTable("select voucherno, voucherdate, clientcode, amount, chequeno, narration from ledger where firmnumber = :firm and voucherno = any(:nos) and not cashbank order by entryid",
                Param(":firm", User.FirmNumber), Param(":nos", vouchers.ToArray()));
            vFileDetail = WriteReportFile(posted.Copy(), tcFilepath, "YesBankVouchers.csv", null);
            tcVoucherfile = vFileDetail?.ZipName ?? "";
            return ToZipFile(posted);
        }
    }
}
