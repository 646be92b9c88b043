/*
 * Works on one trade date's trades of a settlement and its odd-lot settlement. Clientcodechange
 * lists them. Clientcodechangeexport applies an uploaded file of trade id and new client pairs.
 * Cpdeals inserts trades read from an uploaded deal file. All three are limited to the user's
 * firm; the first two share the Where filter and build settlement keys as
 * exchange|booktype|settlement. Changed and inserted rows come back through returning clauses and
 * are merged into one table. The export also writes that table to a pipe-separated file.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllClientIdModification : bllBase
    {
        public bllClientIdModification(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Begins with a space so it can follow "where" or "and". Each caller binds :setl for the
        /// SettlementIn condition.
        /// </summary>
        const string Where = " t.firmnumber = :firm and t.tradedate = :d and " + bllTransactionDeletion.SettlementIn;

        /// <summary>The date's trades of the settlement and its odd-lot one, of the segment (blank: all), without institutions when asked.</summary>
        public clsZipFile Clientcodechange(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, string tcOddlotbooktypecode, string tcOddlotBooktype, int tnOddlotSettlement, int tnIgnoreInstitution, int tnFamilyinstmovement)
        {
            // Exchange X, book type B and settlement 5 give the key "X|B|5", and the odd-lot
            // settlement adds a second key. A blank segment matches all segments, and :inst 0
            // keeps institutions.
            return ToZipFile(GetDataTable("select t.tradeid, t.clientcode, c.clientname, t.scripcode, t.quantity, t.rate from trades t join clientmaster c using (firmnumber, clientcode) where" + Where +
                " and :seg in ('', t.segment) and (:inst = 0 or not c.isinstitution) order by 1", Param(":firm", User.FirmNumber), Param(":d", tdTransactiondate.Date), Param(":seg", tcExchangeOperation ?? ""),
                Param(":inst", tnIgnoreInstitution), Param(":setl", bllTransactionDeletion.Keys(tcExchangecode + "|" + tcBooktypecode + "|" + tnSettlement, tcExchangecode + "|" + tcOddlotbooktypecode + "|" + tnOddlotSettlement))));
        }

        /// <summary>Lines "trade id|new client" of the settlements; a new exchange given, the trades move to the new (odd-lot) settlement.</summary>
        public clsZipFile Clientcodechangeexport(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcFilepath, string tcBooktype, string tcExchangeOperation, out string tcClientcodeFiletoimport, string tcOddlotbooktypecode, string tcOddlotBooktype, int tnOddlotSettlement, int tnIgnoreInstitution, int tnFamilyinstmovement, string tcClichnXmlfile, string tcNExchangecode, string tcNBooktypecode, string tcNBooktype, int tnNSettlement, string tcNOddlotbooktypecode, string tcNOddlotBooktype, int tnNOddlotSettlement)
        {
            // Accumulates the rows returned by each update, one statement per uploaded line.
            var changed = new DataTable("Table");
            // f[0] is the trade id, read with int.Parse, so a non-numeric id throws; f[1] is the
            // new client. A trade changes only if the new client exists in the firm and the trade
            // passes Where; otherwise the line adds no row. With no new exchange, exchange, book
            // type and settlement stay as they are. With one, odd-lot trades move to the new
            // odd-lot book type and settlement, and the rest to the new regular ones.
            foreach (string[] f in ReadUpload(tcClichnXmlfile))
                changed.Merge(GetDataTable("update trades t set clientcode = :new, exchangecode = coalesce(nullif(:nx, ''), t.exchangecode), booktypecode = case when :nx = '' then t.booktypecode " +
                    "when t.booktypecode = :odd then :nob else :nb end, settlementno = case when :nx = '' then t.settlementno when t.booktypecode = :odd then :nos else :ns end " +
                    "where t.tradeid = :id and :new in (select clientcode from clientmaster where firmnumber = :firm) and" + Where +
                    " returning t.tradeid, t.clientcode, t.scripcode, t.quantity, t.rate, t.exchangecode, t.booktypecode, t.settlementno", Param(":firm", User.FirmNumber), Param(":d", tdTransactiondate.Date),
                    Param(":setl", bllTransactionDeletion.Keys(tcExchangecode + "|" + tcBooktypecode + "|" + tnSettlement, tcExchangecode + "|" + tcOddlotbooktypecode + "|" + tnOddlotSettlement)),
                    Param(":id", int.Parse(f[0])), Param(":new", f[1]), Param(":nx", tcNExchangecode ?? ""), Param(":nb", tcNBooktypecode), Param(":ns", tnNSettlement),
                    Param(":odd", tcOddlotbooktypecode ?? ""), Param(":nob", tcNOddlotbooktypecode), Param(":nos", tnNOddlotSettlement)));
            // The file name is built from the trade date as ddMMyyyy and assigned to the out
            // parameter within the call.
            WriteExportFile(tcClientcodeFiletoimport = "ClientCodeChange" + tdTransactiondate.ToString("ddMMyyyy") + ".txt", changed, "|", false);
            return ToZipFile(changed);
        }

        /// <summary>Lines "[terminal|]client|scrip|quantity|rate".</summary>
        public clsZipFile Cpdeals(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcTradefile, int tnTerminalfile, string tcBooktype, string tcExchangeOperation, string tcOddlotbooktypecode, string tcOddlotBooktype, int tnOddlotSettlement, FormTypeName _FormTypeName, int tnNewformat, string tcExTradefile, string tcT1booktypecode, int tnT1Settlement, string tcOddlotT1booktypecode, int tnT1OddlotSettlement, int tnCPMismatch, string tcFoExchangecode, string tcFoBooktypecode, string tcFoBooktype, int tnFoSettlement, int tnClearingmethod)
        {
            var booked = new DataTable("Table");
            // A terminal file carries a leading terminal column, so every later field shifts by
            // one: "term|client|scrip|qty|rate" versus "client|scrip|qty|rate".
            int i = tnTerminalfile == 1 ? 1 : 0;
            // Selecting from clientmaster means an unknown client inserts nothing, and the
            // client's branch is copied onto the trade. A blank segment defaults to CM. Quantity
            // and rate are cast to numeric in SQL, so a non-numeric field fails the statement.
            foreach (string[] f in ReadUpload(tcTradefile))
                booked.Merge(GetDataTable("insert into trades (firmnumber, financialyear, exchangecode, segment, booktypecode, settlementno, tradedate, clientcode, branchcode, terminalcode, scripcode, quantity, rate) " +
                    "select firmnumber, :year, :exch, coalesce(nullif(:seg, ''), 'CM'), :book, :sett, :d, clientcode, branchcode, :term, :scrip, cast(:qty as numeric), cast(:rate as numeric) from clientmaster " +
                    "where firmnumber = :firm and clientcode = :code returning tradeid, clientcode, scripcode, quantity, rate", Param(":firm", User.FirmNumber), Param(":year", User.FinancialYear),
                    Param(":exch", tcExchangecode), Param(":seg", tcExchangeOperation ?? ""), Param(":book", tcBooktypecode), Param(":sett", tnSettlement), Param(":d", tdTransactiondate.Date),
                    Param(":term", i == 1 ? f[0] : null), Param(":code", f[i]), Param(":scrip", f[i + 1]), Param(":qty", f[i + 2]), Param(":rate", f[i + 3])));
            // Holds only the trades actually inserted.
            return ToZipFile(booked);
        }
    }
}
