/*
 * Produces the initial margin statement for one date. MarginRows reads each client's clientmargin
 * amount along with the exchanges and products of that day's trades, and it feeds both the grid
 * and the print file. getClientList builds the client choices by trimming the base pick-list in
 * memory by code range, name range, an explicit list and trades in given F&O settlements.
 * getExchProductDetails offers the exchange and product pairs traded on the date for the filters.
 */
using System;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllIntialMarginStatement : bllBase
    {
        public bllIntialMarginStatement(modUser user) : base(user)
        {
        }

        /// <summary>Each client's margin (clientmargin) on the date, with the exchanges and products of the client's trades that day.</summary>
        DataTable MarginRows(InitialMarginParam p)
        {
            // The lateral subquery folds distinct exchanges and products into comma lists; a
            // client with no trades that day gets nulls, and any() over a null array is not true,
            // so such clients drop out once an exchange or product filter is given.
            return GetDataTable(@"select m.clientcode, c.clientname, t.exchanges, t.products, m.marginamount from clientmargin m
  join clientmaster c on c.firmnumber = m.firmnumber and c.clientcode = m.clientcode
  left join lateral (select string_agg(distinct exchangecode, ',') as exchanges, string_agg(distinct productcode, ',') as products from trades
                      where firmnumber = m.firmnumber and clientcode = m.clientcode and tradedate = m.margindate) t on true
 where m.firmnumber = :firm and m.margindate = :d and (:clients = '' or m.clientcode = any(string_to_array(:clients, ',')))
   and (:exch = '' or :exch = any(string_to_array(t.exchanges, ','))) and (:prod = '' or :prod = any(string_to_array(t.products, ','))) order by 1",
                Param(":firm", User.FirmNumber), Param(":d", p.TransactionDate.Date), Param(":clients", bllCashSegmentCumulative.Codes(p.ClientFilter)),
                Param(":exch", p.ExchangeCode ?? ""), Param(":prod", p.ProductCode ?? ""));
        }

        public clsZipFile LoadIntiakMarginGrid(InitialMarginParam tcInitialMarginParam)
        {
            return ToZipFile(MarginRows(tcInitialMarginParam));
        }

        /// <summary>The clients of the pick-list whose code lies from the start to the end code and whose name from the start to the end name (blank bounds take any),
        /// of those listed in _ClientFilter and with trades in the F&amp;O settlements of _Fostring (when given), sorted by the column _Ordercriteria names.</summary>
        public clsZipFile getClientList(int _Angleselection, string _Ordercriteria, string _Fostring, string _StartClientCode, string _EndClientCode, string _StartClientName, string _EndClientName, string _ClientFilter)
        {
            // The pick-list is loaded unfiltered for the angle, and rows are then removed here.
            DataTable rows = ClientPickList(_Angleselection, "", "");
            // Wrapping in commas makes Contains match whole codes: ",C1,C12," contains ",C1," but
            // not ",C2,"; an empty filter leaves ",,", which turns the check off.
            string listed = "," + bllCashSegmentCumulative.Codes(_ClientFilter) + ",";
            // traded stays null when no settlements are given, which turns the trade check off.
            var traded = string.IsNullOrWhiteSpace(_Fostring) ? null : new bllTransactionDeletion(User).Clients(bllTransactionDeletion.Keys(_Fostring), "", "").Rows.Cast<DataRow>().Select(r => (string)r["clientcode"]).ToList();
            // Select() returns an array of the rows, so removing rows from the table does not
            // disturb the loop.
            foreach (DataRow row in rows.Select())
            {
                string code = row["clientcode"].ToString(), name = row["clientname"].ToString().ToUpper();
                if (!string.IsNullOrEmpty(_StartClientCode) && string.CompareOrdinal(code, _StartClientCode) < 0 || !string.IsNullOrEmpty(_EndClientCode) && string.CompareOrdinal(code, _EndClientCode) > 0
                    || !string.IsNullOrEmpty(_StartClientName) && string.CompareOrdinal(name, _StartClientName.ToUpper()) < 0 || !string.IsNullOrEmpty(_EndClientName) && string.CompareOrdinal(name, _EndClientName.ToUpper() + "\uffff") > 0
                    || listed != ",," && !listed.Contains("," + code + ",") || traded != null && !traded.Contains(code))
                    rows.Rows.Remove(row);
            }
            // The sort applies only when _Ordercriteria is an existing column name; a null becomes
            // "", which matches no column, so the order is left as it is.
            if (rows.Columns.Contains(_Ordercriteria ?? ""))
                rows.DefaultView.Sort = _Ordercriteria;
            // ToTable copies the view, so the sort order is the one the zip carries.
            return ToZipFile(rows.DefaultView.ToTable());
        }

        public clsZipFile getDosInitialmargin(InitialMarginParam tcInitialMarginParam, string tcfilename, int tncopies, int tnFileType, string OptionTyp, out string p_OutputType)
        {
            // The same rows as the grid are printed under "InitialMargin", with no header text and
            // no firm name.
            return PrintFile(MarginRows(tcInitialMarginParam), tcfilename, tnFileType, "InitialMargin", null, out p_OutputType, null, tncopies);
        }

        public clsZipFile getExchProductDetails(DateTime tdTransactiondate)
        {
            // The product code is cast to text to match the trades column; the left joins keep a
            // traded pair even when its exchange or product has no master row, and its name then
            // comes back null.
            return ToZipFile(GetDataTable(@"select distinct t.exchangecode, e.exchangename, t.productcode, p.productname from trades t left join exchangemaster e on e.exchangecode = t.exchangecode
  left join productmaster p on p.productcode::text = t.productcode where t.firmnumber = :firm and t.tradedate = :d order by 1, 3", Param(":firm", User.FirmNumber), Param(":d", tdTransactiondate.Date)));
        }
    }
}
