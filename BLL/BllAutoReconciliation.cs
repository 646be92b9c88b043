using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Model;
using Model.TransactionModel;

namespace BLL
{
    /// <summary>A bank's ledger rows (clientcode = the bank code) reconciled against its statement. A statement file has lines
    /// date (yyyy-MM-dd)|cheque no|amount (positive for a deposit, as a debit to the bank)|narration; a journal file, account|amount|narration.</summary>
    public class BllAutoReconciliation : bllBase
    {
        public BllAutoReconciliation(modUser user) : base(user)
        {
        }

        /// <summary>The bank's ledger rows in the dates: bankRecoType R only reconciled ones, U only unreconciled, else all.</summary>
        public clsZipFile GetBankRecoDetails(AutoBankRecoParam autoBankParam, string bankRecoType)
        {
            return ToZipFile(GetDataTable("select entryid, voucherno, voucherdate, chequeno, amount, narration, reconciled, clearancedate, bounced from ledger " +
                "where firmnumber = :firm and clientcode = :bank and voucherdate between :sd and :ed and (left(:t, 1) not in ('R', 'U') or reconciled = (left(:t, 1) = 'R')) order by voucherdate, entryid",
                Param(":firm", User?.FirmNumber), Param(":bank", autoBankParam.BankCode), Param(":sd", autoBankParam.FromDate.Date), Param(":ed", autoBankParam.ToDate.Date),
                Param(":t", (bankRecoType ?? "").Trim().ToUpperInvariant())));
        }

        /// <summary>Keeps each statement line under naspuniqueid and reconciles the bank's first unreconciled ledger row of its amount and
        /// cheque number (any cheque number when tnIgnorecheck is 1), cleared on the line's date.</summary>
        public string InsertReconcileRecords(string fileName, string bankCode, string bankRecoType, int tnIgnorecheck, int naspuniqueid)
        {
            List<string[]> lines = ReadUpload(fileName);
            int matched = lines.Count(line => ExecuteScalar(@"with m as (update ledger set reconciled = true, clearancedate = :d where entryid = (select entryid from ledger
    where firmnumber = :firm and clientcode = :bank and not reconciled and amount = :amt and (:ign = 1 or chequeno = :chq) order by voucherdate, entryid limit 1) returning entryid)
insert into bankstatement (firmnumber, bankcode, uniqueid, linedate, chequeno, amount, narration, entryid)
select :firm, :bank, :uid, :d, :chq, :amt, :nar, (select entryid from m) returning entryid",
                Param(":firm", User?.FirmNumber), Param(":bank", bankCode), Param(":uid", naspuniqueid), Param(":ign", tnIgnorecheck),
                Param(":d", DateTime.ParseExact(line[0], "yyyy-MM-dd", CultureInfo.InvariantCulture)), Param(":chq", line[1]),
                Param(":amt", decimal.Parse(line[2], CultureInfo.InvariantCulture)), Param(":nar", line.Length > 3 ? line[3] : "")) is int);
            return matched + " of " + lines.Count + " statement line(s) reconciled";
        }

        /// <summary>Posts the journal in the file as voucher JvSeries + JvNumber; its lines must balance. Returns the posted rows.</summary>
        public clsZipFile JvSaveDetails(string FileName, string JvSeries, DateTime JvDate, string JvNumber, string JvExchange)
        {
            List<string[]> lines = ReadUpload(FileName);
            decimal[] amounts = lines.Select(line => decimal.Parse(line[1], CultureInfo.InvariantCulture)).ToArray();
            if (amounts.Sum() != 0)
                throw new InvalidOperationException("Journal " + JvSeries + JvNumber + " does not balance: debits and credits differ by " + amounts.Sum());
            ExecuteNonQuery("insert into ledger (firmnumber, financialyear, voucherno, vouchertype, voucherdate, clientcode, exchangecode, amount, narration) " +
                "select :firm, :fy, :vno, 'JV', :d, a, :ex, m, n from unnest(:acc, :amt, :nar) as t(a, m, n)",
                Param(":firm", User?.FirmNumber), Param(":fy", User?.FinancialYear), Param(":vno", JvSeries + JvNumber), Param(":d", JvDate.Date), Param(":ex", JvExchange),
                Param(":acc", lines.Select(line => line[0]).ToArray()), Param(":amt", amounts), Param(":nar", lines.Select(line => line.Length > 2 ? line[2] : "").ToArray()));
            return ToZipFile(GetDataTable("select entryid, voucherno, voucherdate, clientcode, amount, narration from ledger where firmnumber = :firm and voucherno = :vno and vouchertype = 'JV' order by entryid",
                Param(":firm", User?.FirmNumber), Param(":vno", JvSeries + JvNumber)));
        }

        /// <summary>Writes the bank's unmatched statement deposits dated shortDate to workingDate, as receipts to import, to the file named.</summary>
        public clsZipFile createReceiptImportFile(string fileName, string bankCode, string bankRecoType, DateTime shortDate, DateTime workingDate, int tnPurpose)
        {
            return WriteReportFile(GetDataTable("select linedate, bankcode, chequeno, amount, narration from bankstatement where firmnumber = :firm and bankcode = :bank " +
                "and entryid is null and amount > 0 and linedate between :sd and :wd order by linedate, lineid",
                Param(":firm", User?.FirmNumber), Param(":bank", bankCode), Param(":sd", shortDate.Date), Param(":wd", workingDate.Date)), fileName, "receiptimport.csv", null);
        }

        public clsZipFile getBankCodeDetails(string bankRecoType)
        {
            return new BllManualReconciliation(User).getBankDetails();
        }

        /// <summary>The journal voucher series (voucherseries of type JV) to post a journal in.</summary>
        public clsZipFile getJvDetails()
        {
            return ToZipFile(GetDataTable("select bankcode, prefix, startno, endno from voucherseries where firmnumber = :firm and vouchertype = 'JV' order by prefix", Param(":firm", User?.FirmNumber)));
        }

        /// <summary>The exchange's first and last settlement payout dates.</summary>
        public List<DateTime> getPayoutDateLimit(string exchangeCode)
        {
            DataRow row = GetDataTable("select min(payoutdate), max(payoutdate) from settlementmaster where firmnumber = :firm and exchangecode = :ex",
                Param(":firm", User?.FirmNumber), Param(":ex", exchangeCode)).Rows[0];
            return row.ItemArray.OfType<DateTime>().ToList();
        }
    }
}
