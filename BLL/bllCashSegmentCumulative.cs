/*
 * Builds the firm's cash and derivatives segment reports: cumulative buy and sale figures,
 * realised profit, cost basis, jobbing and delivery splits, bill breakups, client lists and
 * portfolio values. Most reports go through Trades, which joins trades to clientmaster and applies
 * the shared filters, while each caller supplies its own select and group-by text. Codes turns the
 * list-style filters into the comma strings the SQL splits. getGlobalposadd is the only method
 * here that writes: it merges uploaded positions into globalposition before reading them back.
 * Several methods also write a CSV copy and return its zip name through an out parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllCashSegmentCumulative : bllBase
    {
        public bllCashSegmentCumulative(modUser user) : base(user)
        {
        }

        /// <summary>Comma-separated codes of a filter the client writes as a list ('A','B' or A,B); empty for all.</summary>
        internal static string Codes(string filter)
        {
            // Trims spaces, quotes and brackets only at the ends of each piece and drops empty
            // pieces. For example, "('A', 'B')" gives "A,B", "A,,B" gives "A,B", and null gives
            // "".
            return string.Join(",", (filter ?? "").Split(',').Select(c => c.Trim(' ', '\'', '(', ')')).Where(c => c != ""));
        }

        /// <summary>The firm's trades that the filters take (a 0 settlement bound or a blank list takes all), of clients whose code (angle 1, name)
        /// starts with main and holds sub, grouped as asked.</summary>
        DataTable Trades(string select, string group, string segment, int entireExch, string exch, int entireBook, string book, int s1, int s2, DateTime d1, DateTime d2,
            string clients, string firms, string products, string scrips, int angle = 0, string main = "", string sub = "")
        {
            // The select, group and pick texts are spliced into the SQL. Callers pass fixed
            // strings for select and group, and pick is one of two column names.
            string pick = angle == 1 ? "c.clientname" : "c.clientcode";
            // An empty firm list falls back to the user's own firm. An entire flag of 1 clears the
            // exchange or book list, and s2 = 0 drops the settlement range. The trade dates always
            // apply. Blank main and sub strings match any non-null code or name.
            return GetDataTable("select " + select + @" from trades t join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode
 where t.firmnumber = any(string_to_array(:firms, ',')) and (:seg = '' or t.segment = :seg) and (:exch = '' or t.exchangecode = any(string_to_array(:exch, ',')))
   and (:book = '' or t.booktypecode = any(string_to_array(:book, ','))) and (:s2 = 0 or t.settlementno between :s1 and :s2) and t.tradedate between :d1 and :d2
   and (:clients = '' or t.clientcode = any(string_to_array(:clients, ','))) and (:products = '' or t.productcode = any(string_to_array(:products, ',')))
   and (:scrips = '' or t.scripcode = any(string_to_array(:scrips, ','))) and " + pick + " ilike :main || '%' and " + pick + " ilike '%' || :sub || '%' group by " + group + " order by " + group,
                Param(":firms", Codes(firms) == "" ? User.FirmNumber : Codes(firms)), Param(":seg", segment), Param(":exch", entireExch == 1 ? "" : Codes(exch)),
                Param(":book", entireBook == 1 ? "" : Codes(book)), Param(":s1", s1), Param(":s2", s2), Param(":d1", d1.Date), Param(":d2", d2.Date),
                Param(":clients", Codes(clients)), Param(":products", Codes(products)), Param(":scrips", Codes(scrips)), Param(":main", main ?? ""), Param(":sub", sub ?? ""));
        }

        /// <summary>
        /// Sales are stored as negative quantities, so greatest picks the buys and least picks the
        /// sales. For example, +10 at 100 and −4 at 110 give buyqty 10, buyvalue 1000, saleqty 4,
        /// salevalue 440, netqty 6 and netvalue 560.
        /// </summary>
        const string Cumulative = @"t.clientcode, c.clientname, t.scripcode, sum(greatest(t.quantity, 0)) as buyqty, sum(greatest(t.quantity, 0) * t.rate) as buyvalue,
 -sum(least(t.quantity, 0)) as saleqty, -sum(least(t.quantity, 0) * t.rate) as salevalue, sum(t.quantity) as netqty, sum(t.quantity * t.rate) as netvalue";
        /// <summary>
        /// The text starts with a comma so that it can be appended straight after Cumulative.
        /// </summary>
        const string Charges = ", sum(t.brokerage + t.servicetax + t.trxcharges + t.sebifees + t.stampduty) as charges";

        DataTable CumulativeRows(string segment, CashSegmentClientEntitySC f, string client)
        {
            // A blank segment means every segment, so t.segment is added to both the select and
            // the group, giving one row per segment. The entire flags are passed as 0, so the
            // filter's exchange and book lists apply, and a blank list still takes all.
            string seg = segment == "" ? "t.segment, " : "";
            return Trades(seg + Cumulative + Charges, seg + "t.clientcode, c.clientname, t.scripcode", segment, 0, f.ExchangeCode, 0, f.BookTypeCode, f.StartSettlement, f.EndSettlement,
                f.StartDate, f.EndDate, client, f.FirmFilter, f.ProductFilter, f.ScripFilter);
        }

        public string getAccountaddress(string tcMainstring, string tcAccountFilter)
        {
            // When the account filter yields any code, that filter wins over the main string.
            // concat_ws skips null address parts, and Convert.ToString turns a DBNull result into
            // "".
            return Convert.ToString(ExecuteScalar("select concat_ws(', ', address, city, state, pincode) from clientmaster where firmnumber = :firm and clientcode = :code",
                Param(":firm", User.FirmNumber), Param(":code", string.IsNullOrEmpty(Codes(tcAccountFilter)) ? tcMainstring : Codes(tcAccountFilter))));
        }

        DataTable ActualRows(ModTurnoverSC p)
        {
            // buyrate is the average buy price, and profitloss is the sale value minus the sold
            // quantity at that average. For example, buys of 10 at 100 and a sale of −4 at 110
            // give buyrate 100 and profitloss 440 − 4 × 100 = 40. Only client-scrip pairs with at
            // least one sale survive the having clause. With no buys, nullif makes both figures
            // null. Unlike Trades, the client list is used as given, without Codes.
            return GetDataTable(@"select clientcode, scripcode, -sum(least(quantity, 0)) as saleqty, -sum(least(quantity, 0) * rate) as salevalue,
       round(sum(greatest(quantity, 0) * rate) / nullif(sum(greatest(quantity, 0)), 0), 4) as buyrate,
       round(-sum(least(quantity, 0) * rate) + sum(least(quantity, 0)) * sum(greatest(quantity, 0) * rate) / nullif(sum(greatest(quantity, 0)), 0), 2) as profitloss
  from trades where firmnumber = :firm and financialyear = :year and tradedate between :start and :end and :exch in ('', exchangecode)
   and (:clients = '' or clientcode = any(string_to_array(:clients, ','))) group by clientcode, scripcode having sum(least(quantity, 0)) < 0 order by 1, 2",
                Param(":firm", User.FirmNumber), Param(":year", User.FinancialYear), Param(":start", p.StartDate.Date), Param(":end", p.EndDate.Date),
                Param(":exch", p.ExchangeCode ?? ""), Param(":clients", p.ClientFilter ?? ""));
        }

        public clsZipFile getActualprofitloss(ModTurnoverSC _ActualprofitlossParam, string OptType)
        {
            return ToZipFile(ActualRows(_ActualprofitlossParam));
        }

        public clsZipFile getDosActualprofitloss(ModTurnoverSC _ActualprofitlossParam, string tcfilename, int tncopies, int tnFileType, string OptType, out string p_OutputType)
        {
            // Uses the same rows as getActualprofitloss and hands them to PrintFile under the
            // ActualProfitLoss name with the copy count.
            return PrintFile(ActualRows(_ActualprofitlossParam), tcfilename, tnFileType, "ActualProfitLoss", null, out p_OutputType, null, tncopies);
        }

        public clsZipFile getBillsummaryInformation(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartvallan, int tnEndvallan, string MainString, DateTime tdStartDate, DateTime tdEndDate, string OptionType)
        {
            // Only ledger rows that carry a settlement number count toward a bill. The main string
            // matches client codes with a plain like, so the match is case-sensitive, unlike the
            // ilike used in Trades.
            return ToZipFile(GetDataTable(@"select l.clientcode, l.exchangecode, l.booktypecode, l.settlementno, sum(l.amount) as billamount from ledger l
 where l.firmnumber = :firm and l.settlementno is not null and l.voucherdate between :d1 and :d2 and (:exch = '' or l.exchangecode = any(string_to_array(:exch, ',')))
   and (:book = '' or l.booktypecode = any(string_to_array(:book, ','))) and (:s2 = 0 or l.settlementno between :s1 and :s2) and l.clientcode like :main || '%'
 group by 1, 2, 3, 4 order by 1, 2, 3, 4", Param(":firm", User.FirmNumber), Param(":d1", tdStartDate.Date), Param(":d2", tdEndDate.Date),
                Param(":exch", tnEntireexchange == 1 ? "" : Codes(tcExchangecode)), Param(":book", tnEntirebooktype == 1 ? "" : Codes(tcBooktypecode)),
                Param(":s1", tnStartvallan), Param(":s2", tnEndvallan), Param(":main", MainString ?? "")));
        }

        public clsZipFile getCashCumulativeDetails(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnIgnoreexchange, string tchavingfilter, string tcTransactiontype, bool tlIgnorebroughtforward, string tcClientfilter, int tnIgnoreExtra, int tnMarkethistory, DateTime tdMarketdate, string tcFirmFilter, string tcProductfilter, string tcScripFilter, string OptType, int EntireAccounts, string tnReportOutType, bool IncludeCharges, int tnExcludeOptionsbf, out string tcOutputfile)
        {
            // Limited to the CM segment. EntireAccounts 1 drops the client filter, and the charges
            // column is added only when IncludeCharges is set.
            DataTable rows = Trades(Cumulative + (IncludeCharges ? Charges : ""), "t.clientcode, c.clientname, t.scripcode", "CM", tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode,
                tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, EntireAccounts == 1 ? "" : tcClientfilter, tcFirmFilter, tcProductfilter, tcScripFilter, tnAngleselection, tcMainstring, tcSubstring);
            // The CSV gets a copy of the table while the original rows are zipped. A null result
            // from WriteReportFile gives an empty file name.
            tcOutputfile = WriteReportFile(rows.Copy(), null, "CashSegment.csv", null)?.ZipName ?? "";
            return ToZipFile(rows);
        }

        public clsZipFile getCashPlustTransDetails(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnIgnoreexchange, string tchavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, bool tlIgnorebroughtforward, string tcClientfilter, string tcFirmFilter, string tcProductfilter, string tcScripFilter, string OptType, out string tcFullFilePath)
        {
            // A blank segment takes both CM and FO, and t.segment leads the group so each segment
            // keeps its own totals. No charges column is added here.
            DataTable rows = Trades("t.segment, " + Cumulative, "t.segment, t.clientcode, c.clientname, t.scripcode", "", tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode,
                tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tcClientfilter, tcFirmFilter, tcProductfilter, tcScripFilter, tnAngleselection, tcMainstring, tcSubstring);
            tcFullFilePath = WriteReportFile(rows.Copy(), null, "CashPlusFO.csv", null)?.ZipName ?? "";
            return ToZipFile(rows);
        }

        /// <summary>The clients of the firms listed (the user's when none) whose code (angle 1, name) starts with main, sorted by that or the column order names.</summary>
        DataTable ClientList(int angle, string order, string main, string firms)
        {
            // pick is one of two fixed column names spliced into the SQL. It sets both the prefix
            // match and the default order.
            string pick = angle == 1 ? "clientname" : "clientcode";
            DataTable rows = GetDataTable("select clientcode, clientname, branchcode, familycode from clientmaster where firmnumber = any(string_to_array(:firms, ',')) and " + pick +
                " ilike :main || '%' order by " + pick, Param(":firms", Codes(firms) == "" ? User.FirmNumber : Codes(firms)), Param(":main", main ?? ""));
            // As in the picker list, only a bare existing column name re-sorts the rows. Anything
            // else keeps the order by pick.
            if (rows.Columns.Contains(order ?? ""))
                rows.DefaultView.Sort = order;
            return rows.DefaultView.ToTable();
        }

        public clsZipFile getCashSegmentClientList(int _Angleselection, string _Ordercriteria, string _MainString, string _tcFirmFilter)
        {
            return ToZipFile(ClientList(_Angleselection, _Ordercriteria, _MainString, _tcFirmFilter));
        }

        public clsZipFile getCashSegmentClientPDFList(int _Angleselection, string _Ordercriteria, string _MainString, string _tcFirmFilter, out clsZipFile _ClientDet, out string p_OutFile)
        {
            DataTable rows = ClientList(_Angleselection, _Ordercriteria, _MainString, _tcFirmFilter);
            _ClientDet = ToZipFile(rows);
            // The same table is zipped into the out parameter and the return value, and a copy is
            // written to ClientList.csv.
            p_OutFile = WriteReportFile(rows.Copy(), null, "ClientList.csv", null)?.ZipName ?? "";
            return _ClientDet;
        }

        public clsZipFile getCashSegmentCostBasis(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcClientfilter, string tcSubstring, string tchavingfilter, string tcFirmFilter, int tnMarkethistory, DateTime tdMarketdate, string tcProductfilter, int tnShowpendingtrades)
        {
            return ToZipFile(CostRows(tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tcClientfilter, tcFirmFilter, tcProductfilter, tnAngleselection, tcSubstring));
        }

        DataTable CostRows(int entireExch, string exch, int entireBook, string book, int s1, int s2, DateTime d1, DateTime d2, string clients, string firms, string products, int angle = 0, string sub = "")
        {
            // avgrate is the buy value divided by the buy quantity, and cost is the net quantity
            // at that rate. For example, buys of 10 at 100 and 10 at 120 plus a sale of −5 give
            // avgrate 110, netqty 15 and cost 1650. The scrip list and the main string are passed
            // blank, so only the sub string narrows by code or name.
            DataTable rows = Trades(@"t.clientcode, c.clientname, t.scripcode, sum(t.quantity) as netqty,
 round(sum(greatest(t.quantity, 0) * t.rate) / nullif(sum(greatest(t.quantity, 0)), 0), 4) as avgrate,
 round(sum(t.quantity) * sum(greatest(t.quantity, 0) * t.rate) / nullif(sum(greatest(t.quantity, 0)), 0), 2) as cost",
                "t.clientcode, c.clientname, t.scripcode", "CM", entireExch, exch, entireBook, book, s1, s2, d1, d2, clients, firms, products, "", angle, "", sub);
            // Select returns a separate array, so rows can be removed inside this loop. Flat or
            // short positions, those with netqty ≤ 0, are dropped.
            foreach (DataRow row in rows.Select("netqty <= 0"))
                rows.Rows.Remove(row);
            return rows;
        }

        public clsZipFile getCashSegmentCostBasisDos(string ClientCode, CashSegmentClientEntitySC objCashSegmentFilterCriteria, CashSegListParam _listParam, System.Collections.Generic.List<getClientlisttable> _ClientList)
        {
            var f = objCashSegmentFilterCriteria;
            // The entire flags are 0, so the filter's exchange and book lists apply. The name
            // filters are not used for this file.
            return WriteReportFile(CostRows(0, f.ExchangeCode, 0, f.BookTypeCode, f.StartSettlement, f.EndSettlement, f.StartDate, f.EndDate, ClientCode, f.FirmFilter, f.ProductFilter),
                _listParam?.FileName, "CostBasis.csv", null);
        }

        public clsZipFile getCashSegmentDosFile(string ClientCode, CashSegmentClientEntitySC objCashSegmentFilterCriteria, CashSegListParam _listParam, System.Collections.Generic.List<getClientlisttable> _ClientList, string vClientListFileName)
        {
            // The list parameter's file name takes precedence, and vClientListFileName is used
            // when it is null.
            return WriteReportFile(CumulativeRows("CM", objCashSegmentFilterCriteria, ClientCode), _listParam?.FileName ?? vClientListFileName, "CashSegment.csv", null);
        }

        public clsZipFile getCashSegmentFill(string _OptionType)
        {
            // Reads every exchangemaster row, with no firm condition.
            return ToZipFile(GetDataTable("select exchangecode, exchangename, segment from exchangemaster order by exchangecode"));
        }

        public clsZipFile getDerBillBreakup(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnIgnoreexchange, string tchavingfilter, string tcTransactiontype, bool tlIgnorebroughtforward, string tcClientfilter, int tnIgnoreExtra, int tnMarkethistory, DateTime tdMarketdate, string tcFirmfilter, string tcProductfilter, string tcScripfilter, int tnExcludeOptionsbf)
        {
            // Limited to the FO segment, with one row per client and settlement. billamount is the
            // trade value plus the five charges. For example, a trade value of −5000 with 20 of
            // brokerage and 5 of other charges gives −4975.
            return ToZipFile(Trades(@"t.clientcode, c.clientname, t.settlementno, sum(t.quantity * t.rate) as tradevalue, sum(t.brokerage) as brokerage, sum(t.servicetax) as servicetax,
 sum(t.trxcharges) as trxcharges, sum(t.sebifees) as sebifees, sum(t.stampduty) as stampduty, sum(t.quantity * t.rate + t.brokerage + t.servicetax + t.trxcharges + t.sebifees + t.stampduty) as billamount",
                "t.clientcode, c.clientname, t.settlementno", "FO", tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement,
                tdStartdate, tdEnddate, tcClientfilter, tcFirmfilter, tcProductfilter, tcScripfilter, tnAngleselection, tcMainstring, tcSubstring));
        }

        /// <summary>Adds the file's positions (client|scrip|quantity|rate a line) to the firm's global position; the position of those clients, also written to ExpFileName.</summary>
        public clsZipFile getGlobalposadd(string tcXmlfile, string OptionType, out string ExpFileName)
        {
            // Each line needs four fields: client, scrip, quantity and rate. decimal.Parse uses
            // the current culture and throws on a field that is not a number, and a line with
            // fewer than four fields throws when indexed.
            List<string[]> lines = ReadUpload(tcXmlfile);
            // The upsert keeps a weighted average rate when the sizes share a sign: 10 at 100 plus
            // 10 at 120 gives 20 at 110. A smaller opposite trade keeps the old rate: 10 at 100
            // plus −4 gives 6 at 100. A larger one takes the new rate: 10 at 100 plus −15 at 90
            // gives −5 at 90. When the combined quantity is 0, nullif leaves the rate null.
            foreach (string[] l in lines)
                ExecuteNonQuery(@"insert into globalposition (firmnumber, clientcode, scripcode, quantity, rate) values (:firm, :client, :scrip, :qty, :rate)
 on conflict (firmnumber, clientcode, scripcode) do update set rate = case when globalposition.quantity * excluded.quantity >= 0 then (globalposition.quantity * globalposition.rate + excluded.quantity * excluded.rate) / nullif(globalposition.quantity + excluded.quantity, 0)
 when abs(excluded.quantity) <= abs(globalposition.quantity) then globalposition.rate else excluded.rate end,
 quantity = globalposition.quantity + excluded.quantity", Param(":firm", User.FirmNumber), Param(":client", l[0].Trim()), Param(":scrip", l[1].Trim()),
                    Param(":qty", decimal.Parse(l[2])), Param(":rate", decimal.Parse(l[3])));
            // Reads back every scrip held by the clients named in the file, not only the scrips in
            // the uploaded lines.
            DataTable rows = GetDataTable("select clientcode, scripcode, quantity, rate, quantity * rate as value from globalposition where firmnumber = :firm and clientcode = any(string_to_array(:clients, ',')) order by 1, 2",
                Param(":firm", User.FirmNumber), Param(":clients", string.Join(",", lines.Select(l => l[0].Trim()))));
            ExpFileName = WriteReportFile(rows.Copy(), null, "GlobalPosition.csv", null)?.ZipName ?? "";
            return ToZipFile(rows);
        }

        public clsZipFile getJobbingDelivery(int tnAngleselection, int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, int tnFirmselection, string tcFirmFilter, string OptType)
        {
            // For each client, day and scrip, jobbingqty is the smaller of the bought and sold
            // quantities, and deliveryqty is the net left over. Buying 10 and selling 4 gives
            // jobbing 4 and delivery 6. The product, scrip and name filters are all passed blank.
            return ToZipFile(Trades(@"t.clientcode, c.clientname, t.tradedate, t.scripcode, sum(greatest(t.quantity, 0)) as buyqty, -sum(least(t.quantity, 0)) as saleqty,
 least(sum(greatest(t.quantity, 0)), -sum(least(t.quantity, 0))) as jobbingqty, abs(sum(t.quantity)) as deliveryqty", "t.clientcode, c.clientname, t.tradedate, t.scripcode",
                "CM", tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tcClientfilter, tcFirmFilter, "", ""));
        }

        DataTable PortfolioRows(string clients, DateTime marketDate, string firms, int angle, string main, string sub)
        {
            // pick is one of two fixed column names spliced into the SQL for the main and sub
            // matches.
            string pick = angle == 1 ? "c.clientname" : "c.clientcode";
            // HoldingsSql is prefixed to this text and has to define the pos and px names this
            // select reads. Scrips without a price row get a null lastrate and a value of 0. The
            // exchanges parameter is bound blank.
            return GetDataTable(HoldingsSql + @"select p.clientcode, c.clientname, p.scripcode, p.netqty, px.lastrate, round(p.netqty * coalesce(px.lastrate, 0), 2) as value
  from pos p join clientmaster c on c.firmnumber = p.firmnumber and c.clientcode = p.clientcode left join px on px.scripcode = p.scripcode where " + pick + " ilike :main || '%' and " + pick + " ilike '%' || :sub || '%' order by 1, 3",
                Param(":asof", marketDate.Date), Param(":firms", Codes(firms) == "" ? User.FirmNumber : Codes(firms)), Param(":exchanges", ""), Param(":clients", Codes(clients)),
                Param(":main", main ?? ""), Param(":sub", sub ?? ""));
        }

        public clsZipFile getPortfolioDosFile(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, string tcBackend, string tcMainstring, string tcSubstring, string tcClientfilter, int tnMarkethistory, DateTime tdMarketdate, string tcFirmfilter, int tnFileType, int tncopies, string tcfilename, string tcOptionType, string tcCriteria, out string p_OutputType)
        {
            // Prints the same rows as getPortfolioposition. The start and end dates are not passed
            // to the query, and the market date sets the as-of date.
            return PrintFile(PortfolioRows(tcClientfilter, tdMarketdate, tcFirmfilter, tnAngleselection, tcMainstring, tcSubstring), tcfilename, tnFileType, "Portfolio", null, out p_OutputType, null, tncopies);
        }

        public clsZipFile getPortfolioposition(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, string tcBackend, string tcMainstring, string tcSubstring, string tcClientfilter, int tnMarkethistory, DateTime tdMarketdate, string tcFirmfilter, string OptType)
        {
            return ToZipFile(PortfolioRows(tcClientfilter, tdMarketdate, tcFirmfilter, tnAngleselection, tcMainstring, tcSubstring));
        }

        public clsZipFile getTransactionDetailsDosFile(string ClientCode, CashSegmentClientEntitySC objCashPlusFilterCriteria, CashSegListParam _listParam, string tnReportOutType)
        {
            // A blank segment takes every segment, split per segment, and the rows are written as
            // GlobalNetPosition.csv.
            return WriteReportFile(CumulativeRows("", objCashPlusFilterCriteria, ClientCode), _listParam?.FileName, "GlobalNetPosition.csv", null);
        }

        /// <summary>The firm's cash segment turnover and obligation per client over the dates, as CSV text with a header line.</summary>
        public string SYDALIA_getCashSegmentCumulative(DateTime fromDate, DateTime toDate)
        {
            // Covers every exchange, book, settlement and client of the user's own firm over the
            // dates. turnover adds both sides at full size, and obligation is the net value plus
            // charges. For example, +10 at 100 and −4 at 110 with no charges give buy 1000, sale
            // 440, turnover 1440 and obligation 560.
            DataTable rows = Trades(@"t.clientcode, c.clientname, sum(greatest(t.quantity, 0) * t.rate) as buyvalue, -sum(least(t.quantity, 0) * t.rate) as salevalue,
 sum(abs(t.quantity) * t.rate) as turnover, sum(t.quantity * t.rate + t.brokerage + t.servicetax + t.trxcharges + t.sebifees + t.stampduty) as obligation",
                "t.clientcode, c.clientname", "CM", 1, "", 1, "", 0, 0, fromDate, toDate, "", "", "", "");
            // The invariant culture keeps "." as the decimal point, whatever the server's culture.
            // DBNull becomes "".
            Func<object, string> text = v => Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
            // The header is written by hand, so it has to follow the select's column order. Values
            // that contain a comma are wrapped in double quotes.
            return string.Join(Environment.NewLine, new[] { "clientcode,clientname,buyvalue,salevalue,turnover,obligation" }
                .Concat(rows.Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray.Select(v => text(v).Contains(",") ? "\"" + text(v) + "\"" : text(v))))));
        }
    }
}
