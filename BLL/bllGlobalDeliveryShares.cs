/*
 * Reports delivered shares across firms by reusing bllDelSharesDemat, adding a settlement filter
 * on top of its rows. getDelSharesDemat and getGlobalSharesDosFile both go through Deliveries, one
 * returning a zipped table and the other writing a CSV report file. The client list and settlement
 * dates are simple lookups.
 */
using System;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Delivered shares across the firms listed (tcFirmFilter; the user's firm when empty), as bllDelSharesDemat gives them.</summary>
    public class bllGlobalDeliveryShares : bllBase
    {
        public bllGlobalDeliveryShares(modUser user) : base(user)
        {
        }

        public clsZipFile getClientList(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, DateTime tdPoadate)
        {
            return new bllDelSharesDemat(User).getClientList(_Angleselection, _Ordercriteria, _Cashstring, _Fostring, tdPoadate);
        }

        public clsZipFile getDelSharesDemat(int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnOnlymismatch, string tcShortagecriteria, string tcExchangecode, string tcBooktypecode, int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcClientfilter, string tcScripfilter, int tnDematAngleSelection, string tcFirmFilter, string tcProductFilter, DateTime tdMarketdate)
        {
            // Of the many parameters, only the settlement, firm, exchange, book, start settlement,
            // client, scrip and mismatch filters reach Deliveries.
            return ToZipFile(Deliveries(tcSettlementfilter, tcFirmFilter, tcExchangecode, tcBooktypecode, tnStartsettlement, tcClientfilter, tcScripfilter, tnOnlymismatch));
        }

        /// <summary>bllDelSharesDemat's deliveries, of the settlements listed ("EXCH|BOOK|SETTL", comma-separated) when given.</summary>
        DataTable Deliveries(string settlements, string firms, string exchange, string book, int settlement, string clients, string scrips, int onlyMismatch)
        {
            DataTable rows = new bllDelSharesDemat(User).Deliveries(firms, exchange, book, settlement, clients, scrips, onlyMismatch == 1);
            // An empty settlement filter gives keys of [""], so the keys[0] check keeps every row.
            // Otherwise a row stays only when "exchange|book|settlement", such as "NSE|N|123", is
            // in the list.
            string[] keys = bllTransactionDeletion.Keys(settlements).Split(',');
            // Select() returns a snapshot array, so rows can be removed from the table inside the
            // loop.
            foreach (DataRow row in rows.Select())
                if (keys[0] != "" && !keys.Contains(row["exchangecode"] + "|" + row["booktypecode"] + "|" + row["settlementno"]))
                    rows.Rows.Remove(row);
            return rows;
        }

        public clsZipFile getGlobalSharesDosFile(string ClientCode, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnOnlymismatch, string tcShortagecriteria, string tcExchangecode, string tcBooktypecode, int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcClientfilter, string tcScripfilter, int tnDematAngleSelection, string tcFirmFilter, UltimateStatusDeliveryCriteria objUltimateStatusDeliveryCriteria, string result)
        {
            // A non-blank ClientCode replaces tcClientfilter for this file.
            return WriteReportFile(Deliveries(tcSettlementfilter, tcFirmFilter, tcExchangecode, tcBooktypecode, tnStartsettlement, string.IsNullOrWhiteSpace(ClientCode) ? tcClientfilter : ClientCode,
                tcScripfilter, tnOnlymismatch), result, "GlobalDelShares.csv", null);
        }

        public clsZipFile getSettleDate(string tcExchange, string tcBooktype, int tnSettlement)
        {
            // Returns the dates of one settlement, identified by exchange, book type and number in
            // the user's firm.
            return ToZipFile(GetDataTable("select settlementno, startdate, enddate, payindate, payoutdate from settlementmaster where firmnumber = :firm and exchangecode = :exch and booktypecode = :book and settlementno = :setl",
                Param(":firm", User.FirmNumber), Param(":exch", tcExchange ?? ""), Param(":book", tcBooktype ?? ""), Param(":setl", tnSettlement)));
        }
    }
}
