/*
 * Reads the firm's trades for transaction reports, with client and scrip names, filtered by client
 * and scrip lists, an exchange, code and name ranges and settlement keys. The keys are built by
 * bllTransactionDeletion.Keys and matched by its SettlementIn clause. The public methods only map
 * their arguments onto the private Trades query, then write the rows to a file or zip them.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Model;

namespace BLL
{
    /// <summary>Filters are comma-separated codes (empty = all); exchange code 0 takes every exchange.</summary>
    public class bllTransactions : bllBase
    {
        public bllTransactions(modUser user) : base(user)
        {
        }

        public clsZipFile getTransactionDosFile(string ClientCode, NotionalPrfLossFilterCriteria objNotionalPrfLossFilterCriteria)
        {
            // A null criteria object is replaced by a default one so its fields can be read;
            // ClientCode becomes the client filter and no scrip filter is applied.
            var c = objNotionalPrfLossFilterCriteria ?? new NotionalPrfLossFilterCriteria();
            return WriteReportFile(Trades(ClientCode, "", c.StockExchangeCode, c.tcStartclientcode, c.tcEndclientcode, c.tcStartclientname, c.tcEndclientname, bllTransactionDeletion.Keys(c.CashString, c.FoString)), "", "Transactions.csv", "");
        }

        public clsZipFile getTransactions(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter, int tnStockExchangeCode, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname)
        {
            // Angle selection 1 sorts the rows by client name before code.
            return ToZipFile(Trades(tcClientfilter, tcScripfilter, tnStockExchangeCode, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname,
                bllTransactionDeletion.Keys(tcCashsettlementfilter, tcFosettlementfilter), tnAngleselection));
        }

        public DataTable getTransactions(int tnParameter, string tcOwncode, string tcOwncodeTo, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashString, string tcFoString, int tnEntireAccounts, int tnStockExchangeCode, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname)
        {
            // Entire accounts 1 takes every client; otherwise tcOwncode, or tcOwncodeTo when
            // tcOwncode is empty, so ("", "C10") selects C10.
            string code = tnEntireAccounts == 1 ? "" : string.IsNullOrEmpty(tcOwncode) ? tcOwncodeTo ?? "" : tcOwncode;
            return Trades(code, "", tnStockExchangeCode, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, bllTransactionDeletion.Keys(tcCashString, tcFoString));
        }

        /// <summary>The trades the filters select, of the settlements listed (exchange|booktype|settlement keys), by client name with angle 1, else code.</summary>
        DataTable Trades(string clients, string scrips, int exchange, string codeFrom, string codeTo, string nameFrom, string nameTo, string settlements = "", int angle = 0)
        {
            // Exchange 0 passes every exchange, as :ex is compared as text with '0'. Code bounds
            // compare as strings, so "C10" sorts before "C9"; name bounds compare upper-cased. The
            // scrip join is a left join, so trades with no scripmaster row still appear with a
            // null name. Amount is quantity times rate rounded to two places. Client and scrip
            // lists are used as given, spaces included.
            return GetDataTable(@"select t.tradedate, t.exchangecode, t.settlementno, t.clientcode, c.clientname, t.scripcode, s.scripname, t.quantity, t.rate,
       round(t.quantity * t.rate, 2) as amount, t.brokerage
  from trades t join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode left join scripmaster s on s.scripcode = t.scripcode
 where t.firmnumber = :firm and (:clients = '' or t.clientcode = any(string_to_array(:clients, ','))) and (:scrips = '' or t.scripcode = any(string_to_array(:scrips, ',')))
   and (:ex = '0' or t.exchangecode = :ex) and (:cfrom = '' or t.clientcode >= :cfrom) and (:cto = '' or t.clientcode <= :cto)
   and (:nfrom = '' or upper(c.clientname) >= upper(:nfrom)) and (:nto = '' or upper(c.clientname) <= upper(:nto)) and " + bllTransactionDeletion.SettlementIn + @"
 order by " + (angle == 1 ? "c.clientname, " : "") + "t.clientcode, t.tradedate, t.tradeid",
                Param(":firm", User.FirmNumber), Param(":clients", clients ?? ""), Param(":scrips", scrips ?? ""), Param(":ex", exchange.ToString()),
                Param(":cfrom", codeFrom ?? ""), Param(":cto", codeTo ?? ""), Param(":nfrom", nameFrom ?? ""), Param(":nto", nameTo ?? ""), Param(":setl", settlements));
        }
    }
}
