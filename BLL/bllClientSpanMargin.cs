/*
 * Reports each selected client's span margin on a date beside the margin on a previous date, and
 * filters the span pick list. The two reports build a condition with Selection, which fills a
 * parameter list. MarginRows adds firm and dates to that list and runs the query. The pick list is
 * instead narrowed in memory by ledger balance and by trades.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllClientSpanMargin : bllBase
    {
        public bllClientSpanMargin(modUser user) : base(user)
        {
        }

        /// <summary>Per client of the selection, the span margin (clientmargin) in force on the date beside that in force on the previous date.</summary>
        DataTable MarginRows(DateTime date, DateTime previous, string where, List<OracleParameter> binds)
        {
            // Appends to the list Selection has already filled, so the where text and its
            // parameters travel together.
            binds.AddRange(new[] { Param(":firm", User.FirmNumber), Param(":tdate", date.Date), Param(":pdate", previous.Date) });
            // Each column takes the latest clientmargin amount dated on or before its date: rows
            // on 1 and 4 Mar with a date of 3 Mar give the 1 Mar amount. where follows "and", so
            // it must be a whole condition, and clients with neither margin are dropped.
            return GetDataTable("select * from (select c.clientcode, c.clientname, c.branchcode, " +
                "(select marginamount from clientmargin m where m.firmnumber = c.firmnumber and m.clientcode = c.clientcode and m.margindate <= :tdate order by margindate desc limit 1) as spanmargin, " +
                "(select marginamount from clientmargin m where m.firmnumber = c.firmnumber and m.clientcode = c.clientcode and m.margindate <= :pdate order by margindate desc limit 1) as previousmargin " +
                "from clientmaster c where c.firmnumber = :firm and " + where + ") r where spanmargin is not null or previousmargin is not null order by clientcode", binds.ToArray());
        }

        /// <summary>The pick-list's clients; with _CheckLedgerBalance only those with a ledger balance, with a scrip or exchange only those who traded it there.</summary>
        public clsZipFile getClientSpanClientList(int _Angleselection, string _MainString, string _ClientCode, string _ScripCode, string tcExchange, bool _CheckLedgerBalance)
        {
            DataTable clients = ClientPickList(_Angleselection, _MainString, _ClientCode);
            if (_CheckLedgerBalance)
            {
                // A client counts as owing when its ledger amounts sum to anything but zero; a
                // client whose amounts net to exactly 0 is removed.
                var owing = new HashSet<string>(GetDataTable("select clientcode from ledger where firmnumber = :firm group by clientcode having sum(amount) <> 0",
                    Param(":firm", User.FirmNumber)).Rows.Cast<DataRow>().Select(r => (string)r[0]));
                // Select() gives a snapshot, so rows can be marked deleted while looping.
                // AcceptChanges then removes them before the next filter and before zipping.
                foreach (DataRow row in clients.Select().Where(r => !owing.Contains((string)r["clientcode"])))
                    row.Delete();
                clients.AcceptChanges();
            }
            // Either a scrip or an exchange triggers the trade filter; the blank one matches all
            // in SQL.
            if (!string.IsNullOrWhiteSpace(_ScripCode + tcExchange))
            {
                var traded = new HashSet<string>(GetDataTable("select clientcode from trades where firmnumber = :firm and (:scrip = '' or scripcode = :scrip) and (:exch = '' or exchangecode = :exch)",
                    Param(":firm", User.FirmNumber), Param(":scrip", (_ScripCode ?? "").Trim()), Param(":exch", (tcExchange ?? "").Trim())).Rows.Cast<DataRow>().Select(r => (string)r[0]));
                foreach (DataRow row in clients.Select().Where(r => !traded.Contains((string)r["clientcode"])))
                    row.Delete();
                clients.AcceptChanges();
            }
            return ToZipFile(clients);
        }

        /// <summary>Angleselection 1 a client code range, 2 a name range, 3 the clients listed in Clientfilter, else all.</summary>
        public clsZipFile getClientSpanMargin(DateTime Transactiondate, int Angleselection, string Clientfilter, string Scripfilter, string Mainstring, DateTime Previousdate, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, bool tlBrowseData)
        {
            var binds = new List<OracleParameter>();
            // Exactly one flag is 1: Angleselection 2 sets only the name-range flag, and 0 or 4
            // sets the last flag.
            string where = Selection(binds, "c.clientcode", "c.clientname", "c.clientcode", tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, Clientfilter,
                Angleselection == 1 ? 1 : 0, Angleselection == 2 ? 1 : 0, Angleselection == 3 ? 1 : 0, Angleselection < 1 || Angleselection > 3 ? 1 : 0);
            return ToZipFile(MarginRows(Transactiondate, Previousdate, where, binds));
        }

        public clsZipFile getSettleDtls(string tcExchange, DateTime tdTransactiondate)
        {
            return ToZipFile(GetDataTable("select exchangecode, booktypecode, settlementno, startdate, enddate, payindate, payoutdate from settlementmaster " +
                "where firmnumber = :firm and exchangecode = :exch and :tdate between startdate and enddate order by booktypecode, settlementno",
                Param(":firm", User.FirmNumber), Param(":exch", tcExchange ?? ""), Param(":tdate", tdTransactiondate.Date)));
        }

        /// <summary>The margins of ClientCode (else the criteria's listed clients, else all) written to the criteria's file.</summary>
        public clsZipFile getSpanMarginDosFile(string ClientCode, ClientSpanMarginCriteria objClientSpanMarginCriteria, bool tlBrowseData)
        {
            ClientSpanMarginCriteria c = objClientSpanMarginCriteria;
            // A given ClientCode replaces the criteria's client list.
            string clients = string.IsNullOrEmpty(ClientCode) ? c.ClientFilter : ClientCode;
            var binds = new List<OracleParameter>();
            // Only the client list is used. The last flag is set when that list is empty, and the
            // list flag is always passed as 1.
            string where = Selection(binds, "", "", "c.clientcode", "", "", "", "", clients, 0, 0, 1, string.IsNullOrEmpty(clients) ? 1 : 0);
            // The rows go to the criteria's file with "SpanMargin.csv" as the second name, under
            // the given header line.
            return WriteReportFile(MarginRows(c.TransactionDate, c.PreviousDate, where, binds), c.FileName, "SpanMargin.csv", "Client,Name,Branch,Span Margin,Previous Margin");
        }
    }
}
