/*
 * Builds client turnover, brokerage and MTF reports for the signed-in user's firm, plus the client
 * pick lists that feed them. The SQL methods bind the firm from User and narrow by an optional
 * comma-separated client list through the shared Clients fragment. They order by name when the
 * angle selection is 1, else by code. Turnover feeds both the zipped report and the printable
 * file. The pick-list methods fetch rows through the base class, then drop rows in memory before
 * zipping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllTurnoverdetails : bllBase
    {
        public bllTurnoverdetails(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Appended to a where clause, so it starts and ends with a space. An empty :clients keeps
        /// every client; otherwise the code must be one of the comma-separated values, e.g. 'A1,B2'
        /// keeps only A1 and B2.
        /// </summary>
        const string Clients = " and (:clients = '' or c.clientcode = any(string_to_array(:clients, ','))) ";

        /// <summary>MTF clients (clientmaster.sebimtf): their MTF-product stock at cost and ledger balance up to the end date.</summary>
        public clsZipFile Sebimtfclientreport(ModTurnoverSC _Param)
        {
            // The left join keeps MTF clients with no MTF trades, and coalesce turns their funded
            // value into 0. The ledger balance is a correlated subquery, so joined trade rows do
            // not multiply it.
            return ToZipFile(GetDataTable("select c.clientcode, c.clientname, coalesce(sum(t.quantity * t.rate), 0) fundedvalue, (select coalesce(sum(amount), 0) from ledger l " +
                "where l.firmnumber = c.firmnumber and l.clientcode = c.clientcode and l.voucherdate <= :end) ledgerbalance from clientmaster c left join trades t on t.firmnumber = c.firmnumber " +
                "and t.clientcode = c.clientcode and t.tradedate <= :end and t.productcode in (select productcode || '' from productmaster where optiontype = 'MTF') " +
                "where c.firmnumber = :firm and c.sebimtf" + Clients + "group by c.firmnumber, c.clientcode, c.clientname order by case when :angle = 1 then c.clientname else c.clientcode end",
                Param(":firm", User.FirmNumber), Param(":end", _Param.EndDate.Date), Param(":clients", _Param.ClientFilter ?? ""), Param(":angle", _Param.AngleSelection)));
        }

        /// <summary>
        /// Abs makes buys and sells both add to turnover: a sell of -10 at 5 adds 50. An empty
        /// exchange code matches every exchange.
        /// </summary>
        DataTable Turnover(ModTurnoverSC p)
        {
            return GetDataTable("select c.clientcode, c.clientname, sum(abs(t.quantity) * t.rate) turnover, sum(t.brokerage) brokerage from trades t join clientmaster c " +
                "on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode where t.firmnumber = :firm and t.tradedate between :start and :end and :exch in ('', t.exchangecode)" + Clients +
                "group by c.clientcode, c.clientname order by case when :angle = 1 then c.clientname else c.clientcode end", Param(":firm", User.FirmNumber), Param(":start", p.StartDate.Date),
                Param(":end", p.EndDate.Date), Param(":exch", p.ExchangeCode ?? ""), Param(":clients", p.ClientFilter ?? ""), Param(":angle", p.AngleSelection));
        }

        public clsZipFile getClientTurnplusbrok(ModTurnoverSC _Turnover)
        {
            return ToZipFile(Turnover(_Turnover));
        }

        public List<clsZipFile> getDosClientTurnplusbrok(ModTurnoverSC _Turnover, string tcfilename, int tncopies, int tnFileType, string OptionTyp, out string p_OutputType)
        {
            clsZipFile file = PrintFile(Turnover(_Turnover), tcfilename, tnFileType, "Turnover", "Client,Name,Turnover,Brokerage", out p_OutputType, null, tncopies);
            // A null from PrintFile becomes a null list, not an empty one.
            return file == null ? null : new List<clsZipFile> { file };
        }

        public clsZipFile getSEBIMTFClientlist(ModClientlist _Client)
        {
            DataTable rows = ClientPickList(_Client.AngleSelection, _Client.MainFilter, _Client.SubFilter);
            var mtf = new HashSet<string>(GetDataTable("select clientcode from clientmaster where firmnumber = :firm and sebimtf", Param(":firm", User.FirmNumber))
                .Rows.Cast<DataRow>().Select(r => (string)r[0]));
            // rows.Select() takes a snapshot array, so removing from rows.Rows inside the loop
            // does not disturb the enumeration.
            foreach (DataRow row in rows.Select().Where(r => !mtf.Contains((string)r["clientcode"])))
                rows.Rows.Remove(row);
            return ToZipFile(rows);
        }

        /// <summary>The clients from the start to the end code (by name with angle selection 1; a blank end is open), or those listed in tcClientfilter; ordered by the column tcOrdercriteria names.</summary>
        public clsZipFile getTurnovrClient(int tnAngleselection, string tcOrdercriteria, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter, string lcFilter)
        {
            DataTable rows = ClientPickList(tnAngleselection, "", lcFilter);
            string[] listed = (tcClientfilter ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string column = tnAngleselection == 1 ? "clientname" : "clientcode", from = tnAngleselection == 1 ? tcStartclientname : tcStartclientcode,
                to = tnAngleselection == 1 ? tcEndclientname : tcEndclientcode;
            foreach (DataRow row in rows.Select())
            {
                string value = Convert.ToString(row[column]).ToUpperInvariant();
                // With a client list, only listed codes are kept and the range is ignored.
                // Otherwise a row is dropped when its upper-cased value sorts ordinally before the
                // start, or after a non-empty end. With start 'B' and end 'D', 'BETA' and 'D' stay
                // but 'DELTA' goes, because it sorts after 'D'.
                if (listed.Length > 0 ? !listed.Contains((string)row["clientcode"]) : string.CompareOrdinal(value, (from ?? "").ToUpperInvariant()) < 0 ||
                    !string.IsNullOrEmpty(to) && string.CompareOrdinal(value, to.ToUpperInvariant()) > 0)
                    rows.Rows.Remove(row);
            }
            // An unknown or null column name leaves the rows in query order; ToTable materialises
            // the sorted view.
            rows.DefaultView.Sort = rows.Columns.Contains(tcOrdercriteria ?? "") ? tcOrdercriteria : "";
            return ToZipFile(rows.DefaultView.ToTable());
        }
    }
}
