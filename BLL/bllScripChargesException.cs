/*
 * Keeps per-scrip exceptions to transaction charges, stamp duty and STT, held separately for each
 * option type and starting from a date. All three methods share the Columns query with its firm
 * and option-type filter. GetScripChgsException pages the list or finds one entry,
 * SearchScripChgsException searches by scrip code, and GetScripChgsExceptionUpdate saves one.
 */
using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllScripChargesException : bllBase
    {
        /// <summary>
        /// Ends on the option-type filter so that callers can append more and-conditions and an
        /// order by.
        /// </summary>
        const string Columns = "select exchangecode, scripcode, startdate, trxcharges, stampduty, stt from scripchargesexception where firmnumber = :firm and optiontype = :opt";

        public bllScripChargesException(modUser user) : base(user)
        {
        }

        /// <summary>The exceptions of the kind tcOption, or with SearchRecord the one of the exchange, scrip and date, paged.</summary>
        public clsZipFile GetScripChgsException(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcExchCode, string lcScripCode, DateTime ldStart_date, string tcOptionType, string tcOption)
        {
            // With SearchRecord false the bracket is true for every row; with it true, only the
            // row matching exchange, scrip and start date (its date part, through the cast)
            // remains.
            return PagedLoad(GetDataTable(Columns + " and (not :search or exchangecode = :exch and scripcode = :scrip and startdate = cast(:d as date)) order by exchangecode, scripcode, startdate",
                Param(":firm", User.FirmNumber), Param(":opt", tcOption ?? ""), Param(":search", SearchRecord), Param(":exch", lcExchCode ?? ""), Param(":scrip", lcScripCode ?? ""), Param(":d", ldStart_date)),
                vRecordnumber, AllRecords, out vCount);
        }

        public string GetScripChgsExceptionUpdate(ScripChgsExceptionParam vScripChgsExceptionParam, string UserAction, string tcOption)
        {
            ScripChgsExceptionParam e = vScripChgsExceptionParam;
            // Update and delete share this key clause, so both act on exactly the row identified
            // by firm, option type, exchange, scrip and start date.
            const string key = " where firmnumber = :firm and optiontype = :opt and exchangecode = :exch and scripcode = :scrip and startdate = cast(:d as date)";
            // An insert of an existing key changes nothing, because of on conflict do nothing.
            return SaveByAction("Scrip charge exception " + e.ExchangeCode + " " + e.ScripCode, UserAction,
                "insert into scripchargesexception values (:firm, :opt, :exch, :scrip, cast(:d as date), :trx, :stamp, :stt) on conflict do nothing",
                "update scripchargesexception set trxcharges = :trx, stampduty = :stamp, stt = :stt" + key,
                "delete from scripchargesexception" + key,
                Param(":firm", User.FirmNumber), Param(":opt", tcOption ?? ""), Param(":exch", e.ExchangeCode), Param(":scrip", e.ScripCode), Param(":d", e.StartDate),
                Param(":trx", e.TrxCharges), Param(":stamp", e.StampDuty), Param(":stt", e.Stt));
        }

        /// <summary>Exceptions of the kind tcOption whose scrip code holds lcSearchstring, of exchange lcSubString (any when empty).</summary>
        public clsZipFile SearchScripChgsException(string lcSearchstring, string lcSubString, string tcOption)
        {
            return ToZipFile(GetDataTable(Columns + " and scripcode ilike '%' || :s || '%' and (:exch = '' or exchangecode = :exch) order by exchangecode, scripcode, startdate",
                Param(":firm", User.FirmNumber), Param(":opt", tcOption ?? ""), Param(":s", lcSearchstring ?? ""), Param(":exch", lcSubString ?? "")));
        }
    }
}
