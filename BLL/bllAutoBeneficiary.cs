/*
 * Proposes share transfers from the pool to clients using the quantities bllBenToClient.Shares
 * works out. Autobentransfer writes the positive quantities to a pipe-separated file and can
 * e-mail the clients concerned. SaveAutobentransfer reads such a file back and records its lines
 * through bllBenToClient.Record. bllBenToClient.Result shapes each returned report with the given
 * Excel file name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Mail;
using Model;

namespace BLL
{
    /// <summary>Auto beneficiary (pool) transfer, weighed as bllBenToClient.Shares does; the proposed transfers file has
    /// "exchange|booktype|settlement|client|scrip|quantity" lines.</summary>
    public class bllAutoBeneficiary : bllBase
    {
        public bllAutoBeneficiary(modUser user) : base(user)
        {
        }

        public clsZipFile Autobenformula(int tnDatasessionid, int tnAngleselection, DateTime tdTransactiondate, DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, string tcDematsettlementfilter, string tcBackend, Int16 tnDisplayledgerbalances, Int16 tnClearbalance, Int16 tnIgnorefirmnumber, string tcFirmfilter, Int16 tnIncludefobal, string tcBranchFilter, string tcDematdetails, int tnIncludemargin, string tcCashsettlementfilter, string ExcelFileName, string tcXmlFile, int tnIgnorePartialdelivery, int tnPoaEffectivedate, DateTime tdPoaEffectivedate, double tnHaircut, int tnIgnorevalfactor, int StockValue, DateTime tdPoadate, int tnAddPurchasehaircut, int tnIgnoreOspurchases, double tnOssalesper, double tnIgnorePoaamount, DateTime tdSpandate, int tnTransfermodeclearance, double tnAdditionalfinper, double tnAdditionalspanper, int tnIgnoreSebiMTF, int tnPoaaccounttransfer, int tnIncludecashmargin, int tnOnlycuspabenefit, int tnLowestvarfirst)
        {
            // The settlement keys come from the cash settlement filter, and tnHaircut is passed
            // on, where Autobentransfer passes 0.
            return bllBenToClient.Result(new bllBenToClient(User).Shares(bllTransactionDeletion.Keys(tcCashsettlementfilter), tcFirmfilter, tdFinupto, tnHaircut, tnIgnoreamount, tnIncludemargin == 1,
                tcBranchFilter), ExcelFileName);
        }

        /// <summary>The shares to move for the settlements picked (else those of tcCashsettlementfilter, else the one given) of the branches in tcBranchFilter, with no haircut; the transfers proposed go to the file named
        /// in vXmlFileName, and with tnSMSMAil 1 each client with an e-mail address is told of its own.</summary>
        public clsZipFile Autobentransfer(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnAngleselection, DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, string tcDematsettlementfilter, string tcBackend, Int16 tnDisplayledgerbalances, Int16 tnClearbalance, Int16 tnIgnorefirmnumber, string tcFirmfilter, Int16 tnIncludefobal, string tcBranchFilter, string tcDematdetails, int tnIncludemargin, string tcCashsettlementfilter, string ExcelFileName, int tnPoaAccounttransfer, out string vXmlFileName, int tnSipformula, string tcBranchxmlfile, int tnHoldLasclient, List<getSettlementMaster> _SelSettle, int tnTransfermodeclearance, int tnPledgetransfer, bool tlIgnoreOtpMtfstatus, int tnCuspaPledgetransfer, int tnSMSMAil, DateTime tdVardate)
        {
            // A non-empty picked list takes precedence over the filter string.
            string settlements = _SelSettle != null && _SelSettle.Count > 0 ? bllTransactionDeletion.Keys(_SelSettle) : bllTransactionDeletion.Keys(tcCashsettlementfilter);
            // With neither given, the single settlement is used: exchange E, book type B and
            // settlement 12 give E|B|12.
            if (settlements == "")
                settlements = tcExchangecode + "|" + tcBooktypecode + "|" + tnSettlement;
            DataTable rows = new bllBenToClient(User).Shares(settlements, tcFirmfilter, tdFinupto, 0, tnIgnoreamount, tnIncludemargin == 1, tcBranchFilter);
            // The cast requires transferqty to be a decimal column. Rows with zero or less stay in
            // the returned report but are left out of the file and the mails.
            List<DataRow> proposed = rows.Rows.Cast<DataRow>().Where(r => (decimal)r["transferqty"] > 0).ToList();
            // A fresh GUID gives every run its own file, and the name is returned through
            // vXmlFileName.
            vXmlFileName = "AutoBen_" + Guid.NewGuid().ToString("N") + ".txt";
            // Invariant culture keeps '.' as the decimal point, and "0.####" drops trailing zeros:
            // 12.5000 is written as 12.5 and 100 as 100. The field order matches what
            // SaveAutobentransfer reads as f[0] and f[1].
            File.WriteAllLines(getDownloadPath(vXmlFileName), proposed.Select(r => string.Join("|", r["exchangecode"], r["booktypecode"], r["settlementno"], r["clientcode"], r["scripcode"],
                ((decimal)r["transferqty"]).ToString("0.####", System.Globalization.CultureInfo.InvariantCulture))));
            // Server, port and sender come from configuration. A port that is not a number makes
            // int.Parse throw, and a failed Send stops the remaining mails; either way the file
            // has already been written. "as string" turns a DBNull address into null, so such
            // clients are skipped.
            if (tnSMSMAil == 1)
                using (var smtp = new SmtpClient(WebConfigVal(User, "SMTPserver"), int.Parse(WebConfigVal(User, "SMTPport"))))
                    foreach (DataRow r in proposed.Where(r => !string.IsNullOrWhiteSpace(r["email"] as string)))
                        smtp.Send(new MailMessage(WebConfigVal(User, "FromEmail"), (string)r["email"], "Shares transferred - " + r["clientcode"],
                            string.Format("Dear {0},\r\n{1:0.####} shares of {2} are being transferred to your account.", r["clientname"], r["transferqty"], r["scripcode"])));
            // The whole Shares result is returned, not just the proposed rows.
            return bllBenToClient.Result(rows, ExcelFileName);
        }

        /// <summary>Records the transfers of the proposed file whose "exchange|booktype" is in ExchBooktypeFilter (comma-separated; empty for all).</summary>
        public string SaveAutobentransfer(string tcXmlFilename, DateTime tdTransactiondate, string ExchBooktypeFilter, int tnPledgetransfer, string tcPledgeedpcode, string tcPledgeedpid, string tcEntrydoneat, int tnPoaaccounttransfer, int tnCuspaPledgetransfer)
        {
            // Empty entries are removed, so a null or "," filter accepts every line. Entries are
            // not trimmed, so " E|B" after a comma never matches.
            string[] filter = (ExchBooktypeFilter ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Each line's first two fields are joined as exchange|booktype, for example E|B, and
            // compared with the filter.
            int rows = new bllBenToClient(User).Record(ReadUpload(tcXmlFilename).Where(f => filter.Length == 0 || filter.Contains(f[0] + "|" + f[1])), tdTransactiondate, "Auto", tcEntrydoneat);
            // The count is what Record reports, e.g. "3 transfer(s) saved".
            return rows + " transfer(s) saved";
        }
    }
}
