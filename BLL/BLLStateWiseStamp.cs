/*
 * Maintains stamp duty rates per exchange, by state and commodity and by state for one client or
 * for all clients. It also gives a state's journal vouchers invoice numbers that run on from the
 * state's highest one. Dates arrive as text and pass through Day before being bound. Every save
 * issues one statement per row through ExecuteNonQuery, and each save method reports the count of
 * rows it was given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Model;

namespace BLL
{
    public class BLLStateWiseStamp : bllBase
    {
        public BLLStateWiseStamp(modUser user) : base(user)
        {
        }

        /// <summary>A date the client sends as text: dd/MM/yyyy, dd-MMM-yyyy or yyyy-MM-dd, with or without a time.</summary>
        static DateTime Day(string text)
        {
            // The en-GB culture reads the day before the month, so 05/04 is the fifth day of the
            // fourth month. Text it cannot read throws FormatException, null throws
            // ArgumentNullException, and any time part is dropped.
            return DateTime.Parse(text, CultureInfo.GetCultureInfo("en-GB")).Date;
        }

        public string InsertUpdateComDet(List<StateWiseStampSC> lstDetails)
        {
            // An insert whose firm, exchange, state and commodity already exist updates that row's
            // rate instead, so a key repeated in the list ends with its last rate.
            foreach (StateWiseStampSC row in lstDetails)
                ExecuteNonQuery("insert into commoditystamp values (:firm, :exch, :state, :code, :rate) on conflict (firmnumber, exchangecode, statecode, commoditycode) do update set stamprate = :rate",
                    Param(":firm", User?.FirmNumber), Param(":exch", row.ExchangeCode), Param(":state", row.StateCode), Param(":code", row.CommodityCode), Param(":rate", row.StampRate));
            // The count is of list entries, not of the rows the database changed.
            return lstDetails.Count + " commodity stamp duty row(s) saved";
        }

        /// <summary>Replaces the exchange's state rates for the client lClientDet names (all clients when empty) with lstState.</summary>
        public string SetStateWiseStamp(List<StateWiseStampSC> lstState, string ExchCode, string lClientDet)
        {
            // Deleting first lets states left out of lstState disappear. A null client becomes '',
            // the key under which the all-clients rates are stored.
            ExecuteNonQuery("delete from statestamp where firmnumber = :firm and exchangecode = :exch and clientcode = :client",
                Param(":firm", User?.FirmNumber), Param(":exch", ExchCode), Param(":client", lClientDet ?? ""));
            // An empty lstState leaves the exchange with no state rates for that client.
            foreach (StateWiseStampSC row in lstState)
                ExecuteNonQuery("insert into statestamp values (:firm, :exch, :client, :state, :rate)",
                    Param(":firm", User?.FirmNumber), Param(":exch", ExchCode), Param(":client", lClientDet ?? ""), Param(":state", row.StateCode), Param(":rate", row.StampRate));
            return lstState.Count + " state(s) saved for " + ExchCode;
        }

        /// <summary>
        /// Both date texts go through Day, so an unreadable one throws before any query runs.
        /// </summary>
        public clsZipFile getDisplayJvInvoicenumber(string tcState, string tcFromDate, string tcToDate)
        {
            return ToZipFile(GetDataTable("select voucherno, voucherdate, amount, invoiceno from jvinvoice where firmnumber = :firm and statecode = :state " +
                "and voucherdate between :fromdate and :todate order by invoiceno, voucherdate, voucherno",
                Param(":firm", User?.FirmNumber), Param(":state", tcState), Param(":fromdate", Day(tcFromDate)), Param(":todate", Day(tcToDate))));
        }

        /// <summary>Numbers the state's journal vouchers between the dates that have no number yet, in date order, after the state's last number.</summary>
        public string getGenerateJvInvoicenumber(string tcState, string tcFromDate, string tcToDate)
        {
            // Each unnumbered voucher in the dates gets the state's highest existing number, taken
            // over all its vouchers whatever their date, plus its place in date and voucher order.
            // With a highest number of 40 and three such vouchers, they get 41, 42 and 43.
            // Numbered vouchers are skipped, so a repeat call changes nothing.
            int rows = ExecuteNonQuery("update jvinvoice j set invoiceno = n.no from (select voucherno, (select coalesce(max(invoiceno), 0) from jvinvoice " +
                "where firmnumber = :firm and statecode = :state) + row_number() over (order by voucherdate, voucherno) as no from jvinvoice where firmnumber = :firm " +
                "and statecode = :state and invoiceno is null and voucherdate between :fromdate and :todate) n where j.firmnumber = :firm and j.voucherno = n.voucherno",
                Param(":firm", User?.FirmNumber), Param(":state", tcState), Param(":fromdate", Day(tcFromDate)), Param(":todate", Day(tcToDate)));
            // rows is the count ExecuteNonQuery returns for the update.
            return rows + " voucher(s) numbered";
        }

        /// <summary>The exchange's state rates for the client (all clients when empty).</summary>
        public clsZipFile getStateWiseStamp(string ExchCode, string Clientcode)
        {
            // An empty or null client reads the all-clients rates, not every client's.
            return ToZipFile(GetDataTable("select statecode, stamprate from statestamp where firmnumber = :firm and exchangecode = :exch and clientcode = :client order by 1",
                Param(":firm", User?.FirmNumber), Param(":exch", ExchCode), Param(":client", Clientcode ?? "")));
        }

        /// <summary>The exchange's commodity rates in the state (every state when empty) whose commodity code starts with tcSearchCode.</summary>
        public clsZipFile getcommodityDet(string tcExch, string tcState, string tcSearchCode)
        {
            // The search code is a case-insensitive prefix, so an empty one matches every
            // commodity.
            return ToZipFile(GetDataTable("select statecode, commoditycode, stamprate from commoditystamp where firmnumber = :firm and exchangecode = :exch " +
                "and (statecode = :state or :state = '') and commoditycode ilike :code || '%' order by 1, 2",
                Param(":firm", User?.FirmNumber), Param(":exch", tcExch), Param(":state", tcState ?? ""), Param(":code", tcSearchCode ?? "")));
        }

        /// <summary>The states (the STATE list of referencelist).</summary>
        public clsZipFile getStatelookup()
        {
            // Sorted by state name, not by code.
            return ToZipFile(GetDataTable("select code as statecode, name as statename from referencelist where listkind = 'STATE' order by 2"));
        }
    }
}
