/*
 * Maintains demat, lock and bill data for the login's firm: it lists and deletes dematinout
 * entries, reads one settlement's dates within a financial year, sets client locks from an
 * uploaded file, and lists bills with a CSV export. Each method runs one SQL statement through the
 * base class. The settlement list and the lock file reach uploadrows as "|"-separated lines, whose
 * fields the queries read as f[1], f[2] and so on, because Postgres arrays count from 1. Bills is
 * shared by getDelBill and ExpDelDetails, which differ only in the exchange filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    public class bllDeleteDematDetail : bllBase
    {
        public bllDeleteDematDetail(modUser user) : base(user)
        {
        }

        public string ExProcDeleteOpeningDet()
        {
            // Only rows whose source is OPENING are removed; demat entries from any other source
            // stay.
            int rows = ExecuteNonQuery("delete from dematinout where firmnumber = :firm and source = 'OPENING'", Param(":firm", User.FirmNumber));
            return rows + " opening demat rows deleted";
        }

        /// <summary>The settlement's demat entries of the date, by client code (angle selection 1: by name).</summary>
        public clsZipFile getDelDematDetail(int tnDatasessionid, int tnAngleselection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate)
        {
            // Column 3 is clientname and column 2 is clientcode, so angle 1 sorts by name and
            // anything else by code, with transid breaking ties.
            return ToZipFile(GetDataTable(@"select d.transid, d.clientcode, c.clientname, d.scripcode, d.trantype, d.quantity from dematinout d
 left join clientmaster c on c.firmnumber = d.firmnumber and c.clientcode = d.clientcode where d.firmnumber = :firm and d.exchangecode = :ex and d.booktypecode = :bt
 and d.settlementno = :st and d.transdate = :d order by " + (tnAngleselection == 1 ? "3" : "2") + ", 1", Param(":firm", User.FirmNumber), Param(":ex", tcExchangecode ?? ""),
                Param(":bt", tcBooktypecode ?? ""), Param(":st", tnSettlement), Param(":d", tdTransactiondate.Date)));
        }

        /// <summary>The settlement's dates and pay dates, when it starts in the financial year ("2026-2027"); no firm given: the login's.</summary>
        public clsZipFile OpPayDate(string Firmnumber, string exchangecode, string Gcode, string Spinedit, string finansYear)
        {
            // The year is taken from the first four characters: "2026-2027" keeps starts from
            // 2026-04-01 up to, but not including, 2027-04-01. Spinedit is cast to integer in SQL,
            // so non-numeric text makes the query fail.
            return ToZipFile(GetDataTable(@"select exchangecode, booktypecode, settlementno, startdate, enddate, payindate, payoutdate from settlementmaster where firmnumber = :firm and exchangecode = :ex
 and booktypecode = :bt and settlementno = CAST(:st AS integer) and startdate >= make_date(CAST(left(:fy, 4) AS integer), 4, 1) and startdate < make_date(CAST(left(:fy, 4) AS integer) + 1, 4, 1)",
                Param(":firm", Firmnumber ?? User.FirmNumber), Param(":ex", exchangecode ?? ""), Param(":bt", Gcode ?? ""), Param(":st", Spinedit), Param(":fy", finansYear)));
        }

        /// <summary>Deletes the date's demat entries of the settlements, of tctransaction's type (I or O; blank: both).</summary>
        public string ExProcDelDemEntry(List<getSettlementMaster> _listselected, string tctransaction, DateTime tdTransactionDate)
        {
            return ExecuteNonQuery(@"delete from dematinout d using uploadrows(:f) where d.firmnumber = :firm and d.exchangecode = f[1] and d.booktypecode = f[2]
 and d.settlementno = CAST(f[3] AS integer) and d.transdate = :d and :tt in ('', d.trantype)", Param(":firm", User.FirmNumber), Param(":d", tdTransactionDate.Date), Param(":tt", tctransaction ?? ""),
                Param(":f", string.Join("\n", _listselected.Select(s => s.ExchangeCode + "|" + s.BookTypeCode + "|" + s.SettlementNo)))) + " demat entries deleted";
        }

        /// <summary>The client locks set from tdFrom to tdTo; Optionname Lock or Unlock takes only those.</summary>
        public clsZipFile getLockDetail(DateTime tdFrom, DateTime tdTo, string Optionname)
        {
            // The option is compared in upper case; any value other than LOCK or UNLOCK returns
            // both locked and unlocked rows.
            return ToZipFile(GetDataTable(@"select l.clientcode, c.clientname, l.locked, l.receiptdate, l.paymentdate, l.journaldate, l.lockdate from clientlock l
 join clientmaster c on c.firmnumber = l.firmnumber and c.clientcode = l.clientcode where l.firmnumber = :firm and l.lockdate between :f and :t
 and (upper(:o) <> 'LOCK' or l.locked) and (upper(:o) <> 'UNLOCK' or not l.locked) order by 1", Param(":firm", User.FirmNumber), Param(":f", tdFrom.Date), Param(":t", tdTo.Date), Param(":o", Optionname ?? "")));
        }

        /// <summary>Locks (L) or unlocks (U) the firm's clients of the file's "client|L or U" lines, from the receipt, payment and journal dates.</summary>
        public string updateLockUnlock(string tcLockUnlockfile, int chkDinCrit, DateTime dtCBRec, DateTime dtCBPay, DateTime DtJouEntry)
        {
            // The join drops lines whose client code is not in the firm's clientmaster. A second
            // field of L (any case) locks, and any other value unlocks. A client that already has
            // a lock row gets its dates updated and its lockdate set to today.
            return ExecuteNonQuery(@"insert into clientlock select :firm, c.clientcode, upper(f[2]) = 'L', :r, :p, :j from uploadrows(:f) join clientmaster c on c.firmnumber = :firm and c.clientcode = f[1]
 on conflict (firmnumber, clientcode) do update set locked = excluded.locked, receiptdate = :r, paymentdate = :p, journaldate = :j, lockdate = current_date",
                Param(":firm", User.FirmNumber), Param(":r", dtCBRec.Date), Param(":p", dtCBPay.Date), Param(":j", DtJouEntry.Date), Param(":f", FileText(tcLockUnlockfile))) + " client locks updated";
        }

        /// <summary>
        /// An :ex of "*" takes every exchange; otherwise it is a comma-separated list matched
        /// exactly. Rows are ordered by voucher date, then voucher number.
        /// </summary>
        const string Bills = @"select voucherno, voucherdate, clientcode, exchangecode, amount from ledger where firmnumber = :firm and vouchertype = :o and voucherdate between :f and :t
 and (:ex = '*' or exchangecode = any(string_to_array(:ex, ','))) order by 2, 1";

        /// <summary>The firm's bills (ledger rows of voucher type Option) over the dates.</summary>
        public clsZipFile getDelBill(DateTime tdStartdate, DateTime tdEnddate, string Option)
        {
            // "*" switches off the exchange filter.
            return ToZipFile(GetDataTable(Bills, Param(":firm", User.FirmNumber), Param(":o", Option ?? ""), Param(":f", tdStartdate.Date), Param(":t", tdEnddate.Date), Param(":ex", "*")));
        }

        /// <summary>Writes getDelBill's rows of the selected exchanges into DelBill{OptionName}.csv.</summary>
        public clsZipFile ExpDelDetails(List<ExchSpanMarginSC> lstExch, string OptionName, DateTime tdStartdate, DateTime tdEnddate)
        {
            // Only exchanges with Nselect set are listed; when none are selected the list is
            // empty, and no bill matches.
            return WriteReportFile(GetDataTable(Bills, Param(":firm", User.FirmNumber), Param(":o", OptionName ?? ""), Param(":f", tdStartdate.Date), Param(":t", tdEnddate.Date),
                Param(":ex", string.Join(",", lstExch.Where(e => e.Nselect).Select(e => e.EXCHCODE)))), null, "DelBill" + OptionName + ".csv", null);
        }
    }
}
