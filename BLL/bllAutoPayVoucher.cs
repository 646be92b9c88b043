using System;
using System.Collections.Generic;
using System.Data;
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

        /// <summary>The firm's bank accounts; FinUptoDate (dd/MM/yyyy) the last date its ledger is posted up to.</summary>
        public clsZipFile AutoPayVoucherDetails(out string FinUptoDate)
        {
            FinUptoDate = Convert.ToDateTime(ExecuteScalar("select coalesce(max(voucherdate), current_date) from ledger where firmnumber = :firm", Param(":firm", User.FirmNumber))).ToString("dd/MM/yyyy");
            return ToZipFile(GetDataTable("select accountcode, accountname, bankcode, bankaccountno from setupaccounts where firmnumber = :firm and bankcode is not null order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>A payment proposed for each client (of the categories listed) in credit above tnIgnoreamount as of tdLastdate, paid from tcBankcode;
        /// lcFirstex the clients in credit up to that amount, lcSecondex the NRI clients left out (tnIgnoreNriclient 1).</summary>
        public clsZipFile payauto(DateTime tdVoucherdate, DateTime tdEffectivedate, DateTime tdLastdate, int tnDatasessionid, int tnIgnoreamount, string tcSeriescode, string tcBackend, int tnSeriescorrelate, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement, int tnSettleselect, int tnVoucherno, string tcCqddno, string tcClientcategory, string tcBankcode, int tnIncludefobal, string tcBranchFile, int tnClearbalance, int tnIncludemargin, int tnEntirebank, string tcClientbankcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcCashsettlementfilter, int tnEntireOperation, string tcOperationcode, int tnIgnoreAdhoc, int tnProducbreakup, out string lcFirstex, out string lcSecondex, int tnIgnoreNriclient, int tnNRILogic, int tnIgnoresebimtf)
        {
            Dictionary<string, DataRow> clients = GetDataTable("select c.clientcode, c.isnri, coalesce(b.bankcode, c.bankcode) as clientbank from clientmaster c left join clientbankaccount b " +
                "on b.firmnumber = c.firmnumber and b.clientcode = c.clientcode and b.isdefault where c.firmnumber = :firm and (:cat = '' or cast(c.category as text) = any(string_to_array(:cat, ',')))",
                Param(":firm", User.FirmNumber), Param(":cat", tcClientcategory ?? "")).Rows.Cast<DataRow>().ToDictionary(r => (string)r["clientcode"]);
            var pay = new DataTable("Table");
            foreach (string column in "clientcode,clientname,branchcode,amount,bankcode,clientbank".Split(','))
                pay.Columns.Add(column, column == "amount" ? typeof(decimal) : typeof(string));
            var small = new List<string>();
            var nri = new List<string>();
            foreach (DataRow row in RiskFactorRows(User.FirmNumber, tcExchangecode ?? "", tdLastdate, 0).Rows)
            {
                string code = (string)row["clientcode"];
                decimal credit = -Convert.ToDecimal(row["ledgerbalance"]);
                if (credit <= 0 || !clients.ContainsKey(code))
                    continue;
                if (credit <= tnIgnoreamount)
                    small.Add(code);
                else if (tnIgnoreNriclient == 1 && (bool)clients[code]["isnri"])
                    nri.Add(code);
                else
                    pay.Rows.Add(code, row["clientname"], row["branchcode"], credit, tcBankcode, clients[code]["clientbank"]);
            }
            lcFirstex = string.Join(",", small);
            lcSecondex = string.Join(",", nri);
            return ToZipFile(pay);
        }

        /// <summary>Pays the file's lines "clientcode|amount|bankcode|chequeno|mode" through bllPaymentDeterminationReport.Paytoreleasesave: from tcCashbankcode
        /// unless tlAutoBankpickup takes the line's bank, cheques numbered on from tnCqddno when it is above 0.</summary>
        public clsZipFile payautoSave(DateTime tdVoucherdate, DateTime tdStartdate, string tcXmlFile, string tcSeriescode, string tcSeriestag, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcCashbankcode, string tcExchangecode, int tnCqddno, bool tlAutoBankpickup, int tnRtgsgeneratechequeno, string tcCliTransferfile, int tnProducbreakup, int tnPaymentpurpose)
        {
            string file = "payauto" + Guid.NewGuid().ToString("N") + ".txt";
            File.WriteAllLines(getDownloadPath(file), ReadUpload(tcXmlFile).Select(f => f.Concat(new[] { "", "", "" }).ToArray()).Select((f, i) => string.Join("|", f[0], f[1],
                tlAutoBankpickup && f[2].Trim() != "" ? f[2] : tcCashbankcode, tnCqddno > 0 ? (tnCqddno + i).ToString() : f[3], f[4])));
            return new bllPaymentDeterminationReport(User).Paytoreleasesave(file, tcExchangecode, tdVoucherdate, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4,
                tnRtgsgeneratechequeno, 0, tnPaymentpurpose, false);
        }
    }
}
