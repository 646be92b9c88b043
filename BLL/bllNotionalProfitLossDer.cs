/*
 * Builds client reports over trades, depository instructions and holdings: the clients traded on a
 * date in chosen settlements, pledge and unpledge movements in a date range, demat-plus-pledge
 * holdings valued at last traded rates, and notional profit or loss of open positions. Settlement
 * choices become one key string through bllTransactionDeletion.Keys, bound as :setl for its
 * SettlementIn condition. Holdings and Notional both start from the shared HoldingsSql text, which
 * defines the px rate set (and pos positions for Notional). They rewrite it by string replacement
 * before appending their own CTEs, so edits to that text must keep the replaced fragments. Client
 * filters bind "" to mean all.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Filters are comma-separated codes (empty = all).</summary>
    public class bllNotionalProfitLossDer : bllBase
    {
        public bllNotionalProfitLossDer(modUser user) : base(user)
        {
        }

        public clsZipFile getClientList(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter, int tnPrintbouncedContract, int tnOnlyFailure, int tnMergedContract, DateTime tdTransDate, out string tcFileName)
        {
            // Bitwise OR means either flag being non-zero turns on the failed-mail filter, e.g. 0
            // | 1 = 1; both zero gives 0 and no filter.
            DataTable rows = TradedClients(tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcClientfilter, tdTransDate, bllTransactionDeletion.Keys(_Cashstring, _Fostring), _Angleselection, _Ordercriteria, tnPrintbouncedContract | tnOnlyFailure);
            // The writer gets a copy, so rows is returned intact whatever the writer does with its
            // table.
            clsZipFile file = WriteReportFile(rows.Copy(), "ContractClients.csv", "ContractClients.csv", "");
            // A null file from the writer leaves tcFileName as "".
            tcFileName = file == null ? "" : file.ZipName;
            return ToZipFile(rows);
        }

        public clsZipFile getContConfPDFClientList(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter, int tnPrintbouncedContract, int tnOnlyFailure, int tnMergedContract, DateTime tdTransDate)
        {
            // Same client list without writing a file.
            return ToZipFile(TradedClients(tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcClientfilter, tdTransDate, bllTransactionDeletion.Keys(_Cashstring, _Fostring), _Angleselection, _Ordercriteria, tnPrintbouncedContract | tnOnlyFailure));
        }

        /// <summary>The clients traded on the date in the settlements listed (with bounced, only those whose mail failed that day), sorted by the column order names (else by name with angle 1, or code).</summary>
        DataTable TradedClients(string codeFrom, string codeTo, string nameFrom, string nameTo, string clients, DateTime date, string settlements, int angle, string order, int bounced)
        {
            // The :bo clause keeps only clients with a failed (sendstatus 'N') mail that day to
            // their own email address. trades counts each client's trades. order by 2 sorts on
            // clientname and 1 on clientcode.
            DataTable rows = GetDataTable(@"select c.clientcode, c.clientname, c.email, c.contractmode, count(*) as trades from trades t
  join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode
 where t.firmnumber = :firm and t.tradedate = :dt and " + bllTransactionDeletion.SettlementIn + @" and (:clients = '' or c.clientcode = any(string_to_array(:clients, ',')))
   and (:cfrom = '' or c.clientcode >= :cfrom) and (:cto = '' or c.clientcode <= :cto) and (:nfrom = '' or upper(c.clientname) >= upper(:nfrom)) and (:nto = '' or upper(c.clientname) <= upper(:nto))
   and (:bo = 0 or exists (select 1 from emaillog e where e.firmnumber = t.firmnumber and e.sendstatus = 'N' and e.sentat::date = :dt and e.toaddress = c.email))
 group by c.clientcode, c.clientname, c.email, c.contractmode order by " + (angle == 1 ? "2" : "1"),
                Param(":firm", User.FirmNumber), Param(":dt", date.Date), Param(":clients", clients ?? ""), Param(":cfrom", codeFrom ?? ""), Param(":cto", codeTo ?? ""),
                Param(":nfrom", nameFrom ?? ""), Param(":nto", nameTo ?? ""), Param(":setl", settlements), Param(":bo", bounced));
            // The sort applies only when order exactly names a column such as "email". A value
            // like "email desc", or a null that becomes "", keeps the SQL order.
            if (rows.Columns.Contains(order ?? ""))
                rows.DefaultView.Sort = order;
            // ToTable turns the sorted view into a new table in that order.
            return rows.DefaultView.ToTable();
        }

        public clsZipFile getCollateralStatement(int tnAngleselection, string tcClientfilter, string tcStartclientname, string tcEndclientname, DateTime tdStartTransactiondate, DateTime tdEndTransactiondate, string tcStatus, string tcExchangecode, string tcStartclientcode, string tcEndclientcode, string tcFileName, int tnNoOfCopies, int tnPageSkip, string tcReportselect)
        {
            // Only kinds P and U pass the filter, so the case labels every non-P row Unpledge.
            // between includes both dates, each cut to its day. Angle 1 puts client name ahead of
            // code in the sort.
            DataTable rows = GetDataTable(@"select d.clientcode, c.clientname, d.requestdate, d.executiondate, case d.kind when 'P' then 'Pledge' else 'Unpledge' end as movement,
       d.exchangecode, d.scripcode, s.scripname, d.quantity, d.pledgecode, d.status
  from dpinstruction d join clientmaster c on c.firmnumber = d.firmnumber and c.clientcode = d.clientcode left join scripmaster s on s.scripcode = d.scripcode
 where d.firmnumber = :firm and d.kind in ('P', 'U') and d.requestdate between :sd and :ed and (:st = '' or d.status = :st) and (:ex = '' or d.exchangecode = :ex)
   and (:clients = '' or d.clientcode = any(string_to_array(:clients, ','))) and (:cfrom = '' or d.clientcode >= :cfrom) and (:cto = '' or d.clientcode <= :cto)
   and (:nfrom = '' or upper(c.clientname) >= upper(:nfrom)) and (:nto = '' or upper(c.clientname) <= upper(:nto))
 order by " + (tnAngleselection == 1 ? "c.clientname, " : "") + "d.clientcode, d.requestdate, d.instructionid",
                Param(":firm", User.FirmNumber), Param(":sd", tdStartTransactiondate.Date), Param(":ed", tdEndTransactiondate.Date), Param(":st", tcStatus ?? ""), Param(":ex", tcExchangecode ?? ""),
                Param(":clients", tcClientfilter ?? ""), Param(":cfrom", tcStartclientcode ?? ""), Param(":cto", tcEndclientcode ?? ""), Param(":nfrom", tcStartclientname ?? ""), Param(":nto", tcEndclientname ?? ""));
            // A blank file name returns the table; otherwise the rows are printed with file type
            // 1.
            return string.IsNullOrWhiteSpace(tcFileName) ? ToZipFile(rows) : PrintFile(rows, tcFileName, 1, "CollateralStatement", "", out _, null, tnNoOfCopies);
        }

        public clsZipFile getCompanyList(int _Angleselection, string _Substring)
        {
            return ToZipFile(CompanyPickList(_Angleselection, "", _Substring));
        }

        public clsZipFile getDematClientList(int _Angleselection, string _Ordercriteria, string _Mainstring, string _Substring)
        {
            DataTable rows = ClientPickList(_Angleselection, _Mainstring, _Substring);
            // Same rule as TradedClients: the sort applies only when _Ordercriteria exactly names
            // a column.
            if (rows.Columns.Contains(_Ordercriteria ?? ""))
                rows.DefaultView.Sort = _Ordercriteria;
            return ToZipFile(rows.DefaultView.ToTable());
        }

        public clsZipFile getScripMaster(string tcMainString, string tcClientorScrip)
        {
            // A value starting with "C" in any case lists clients; anything else, null included,
            // lists companies.
            return ToZipFile((tcClientorScrip ?? "").StartsWith("C", StringComparison.OrdinalIgnoreCase) ? ClientPickList(0, tcMainString, "") : CompanyPickList(0, tcMainString, ""));
        }

        public clsZipFile getDematpluspledgeholding(int tnAngleselection, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcStartclientnamefilter, string tcEndclientnamefilter, string tcStartclientcode, string tcEndclientcode, int tnPickupLtp, DateTime tdMarketdate, int tnProductbreakup, DateTime tdVardate)
        {
            // tdEnddate is the as-of date for demat movements and tdMarketdate the date for rates.
            return ToZipFile(Holdings(tcClientfilter, tcStartclientcode, tcEndclientcode, tcStartclientnamefilter, tcEndclientnamefilter, tdEnddate, tdMarketdate));
        }

        /// <summary>Per client and scrip the demat holding (dematinout in less out up to asOf) and the pledged stock, valued at the last traded rate on the market date.</summary>
        DataTable Holdings(string clients, string codeFrom, string codeTo, string nameFrom, string nameTo, DateTime asOf, DateTime marketDate)
        {
            return GetDataTable(HoldingsSql.Replace(":asof", ":mkt") + @", h AS (
    SELECT clientcode, scripcode, SUM(CASE WHEN trantype = 'I' THEN quantity ELSE -quantity END) AS freeqty, 0 AS pledgeqty
      FROM dematinout WHERE firmnumber = :firm AND transdate <= :asof GROUP BY clientcode, scripcode
    UNION ALL
    SELECT clientcode, scripcode, 0, SUM(quantity) FROM pledgestock WHERE firmnumber = :firm AND NOT unmarked GROUP BY clientcode, scripcode)
SELECT h.clientcode, c.clientname, h.scripcode, s.scripname, SUM(h.freeqty) AS freeqty, SUM(h.pledgeqty) AS pledgeqty, COALESCE(px.lastrate, 0) AS rate,
       ROUND(SUM(h.freeqty + h.pledgeqty) * COALESCE(px.lastrate, 0), 2) AS value
  FROM h JOIN clientmaster c ON c.firmnumber = :firm AND c.clientcode = h.clientcode
  LEFT JOIN scripmaster s ON s.scripcode = h.scripcode LEFT JOIN px ON px.scripcode = h.scripcode
 WHERE (:clients = '' OR h.clientcode = ANY(string_to_array(:clients, ','))) AND (:cfrom = '' OR h.clientcode >= :cfrom) AND (:cto = '' OR h.clientcode <= :cto)
   AND (:nfrom = '' OR upper(c.clientname) >= upper(:nfrom)) AND (:nto = '' OR upper(c.clientname) <= upper(:nto))
 GROUP BY h.clientcode, c.clientname, h.scripcode, s.scripname, px.lastrate
HAVING SUM(h.freeqty + h.pledgeqty) <> 0
 ORDER BY h.clientcode, h.scripcode",
                Param(":firm", User.FirmNumber), Param(":asof", asOf.Date), Param(":mkt", marketDate.Date), Param(":firms", ""), Param(":exchanges", ""),
                Param(":clients", clients ?? ""), Param(":cfrom", codeFrom ?? ""), Param(":cto", codeTo ?? ""), Param(":nfrom", nameFrom ?? ""), Param(":nto", nameTo ?? ""));
        }

        public clsZipFile getShareIODematDosFile(string Clientcodes, NotionalPrfLossFilterCriteria objNotionalPrfLossFilterCriteria)
        {
            var c = objNotionalPrfLossFilterCriteria ?? new NotionalPrfLossFilterCriteria();
            // Both the as-of and market dates are today.
            return WriteReportFile(Holdings(Clientcodes, c.tcStartclientcode, c.tcEndclientcode, c.tcStartclientname, c.tcEndclientname, DateTime.Today, DateTime.Today),
                "", "DematPledgeHolding.csv", "");
        }

        public clsZipFile getNotionalProfitLoss(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter, bool tlIncludebf, bool tlOptionsatprevclose, bool IsSMS)
        {
            // Each settlement filter passes through bllShortageDelivery.SettlementKeys before Keys
            // merges cash and F&O; angle 1 sorts by client name.
            DataTable rows = Notional("clientcode", tcClientfilter, tcScripfilter, "", bllTransactionDeletion.Keys(bllShortageDelivery.SettlementKeys(tcCashsettlementfilter), bllShortageDelivery.SettlementKeys(tcFosettlementfilter)), tnAngleselection);
            if (IsSMS)
            {
                // For SMS, each row gets a message column built from its name, scrip, net
                // quantity, rate and notional before SmsList takes the rows.
                rows.Columns.Add("smsmessage");
                foreach (DataRow row in rows.Rows)
                    row["smsmessage"] = string.Format("Dear {0}, your notional profit/loss on {1} ({2} at {3}) is {4}.", row["clientname"], row["scripcode"], row["netqty"], row["lastrate"], row["notional"]);
            }
            return IsSMS ? SmsList(rows) : ToZipFile(rows);
        }

        public clsZipFile getNotionalProfitLossDosFile(string Clientcodes, NotionalPrfLossFilterCriteria objNotionalPrfLossFilterCriteria)
        {
            var c = objNotionalPrfLossFilterCriteria ?? new NotionalPrfLossFilterCriteria();
            // Clients come from Clientcodes, settlements from the criteria's cash and F&O strings;
            // with angle 0 the order is by client code.
            return WriteReportFile(Notional("clientcode", Clientcodes, "", "", bllTransactionDeletion.Keys(c.CashString, c.FoString)), "", "NotionalProfitLoss.csv", "");
        }

        /// <summary>tnParameter 2 or 5 takes the code as a group code, else as a client code; no code or entire accounts takes all.</summary>
        public DataTable getNotionalProfitLoss(int tnParameter, string tcOwncode, string tcOwncodeTo, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashString, string tcFoString, int tnEntireAccounts, bool tlIncludebf, bool tlOptionsatprevclose)
        {
            // Entire accounts clears the code so every account is taken. Otherwise tcOwncode is
            // used, or tcOwncodeTo when tcOwncode is empty. Example: "" and "C9" gives "C9".
            string code = tnEntireAccounts == 1 ? "" : string.IsNullOrEmpty(tcOwncode) ? tcOwncodeTo ?? "" : tcOwncode;
            // The chosen column is spliced into Notional's final filter, so parameter 2 or 5
            // matches the code against clientmaster.groupcode.
            return Notional(tnParameter == 2 || tnParameter == 5 ? "groupcode" : "clientcode", code, "", "", bllTransactionDeletion.Keys(tcCashString, tcFoString));
        }

        /// <summary>Per client, scrip, segment and strike the open quantity, its cost (at the average rate of the trades on its side, as the cost basis), the contract's last traded rate and notional = value at that rate less cost;
        /// of the trades in the settlements listed, by client name with angle 1.</summary>
        DataTable Notional(string clientColumn, string clients, string scrips, string exchanges, string settlements = "", int angle = 0)
        {
            // The Replaces add segment and strike price to the shared grouping, so option strikes
            // stay separate. They also put the settlement filter before the trade-date test and
            // drop the CM-only condition, so all segments count. cost averages buy rates when the
            // net is long and sell rates when short; NULLIF avoids division by zero. Example: buys
            // 100 @ 10 and 50 @ 12, sells 30 @ 11, with netqty 120 gives avgrate 1600/150 ≈
            // 10.6667; at last rate 11, notional = 120 × 0.3333 = 40. IS NOT DISTINCT FROM lets
            // null strikes match. The inner join with px drops positions without a rate.
            return GetDataTable(HoldingsSql.Replace("t.scripcode", "t.scripcode, t.segment, t.strikeprice").Replace("(scripcode) scripcode", "(scripcode, segment, strikeprice) scripcode, segment, strikeprice").Replace("BY scripcode", "BY scripcode, segment, strikeprice")
                .Replace("WHERE t.tradedate", "WHERE " + bllTransactionDeletion.SettlementIn + " AND t.tradedate").Replace(" AND t.segment = 'CM'", "") + @", cost AS (
    SELECT clientcode, scripcode, segment, strikeprice, CASE WHEN SUM(quantity) > 0 THEN SUM(GREATEST(quantity, 0) * rate) / NULLIF(SUM(GREATEST(quantity, 0)), 0)
           ELSE SUM(LEAST(quantity, 0) * rate) / NULLIF(SUM(LEAST(quantity, 0)), 0) END AS avgrate FROM trades t
     WHERE " + bllTransactionDeletion.SettlementIn + @" AND firmnumber = :firm AND tradedate <= :asof AND (:exchanges = '' OR exchangecode = ANY(string_to_array(:exchanges, ','))) GROUP BY clientcode, scripcode, segment, strikeprice)
SELECT p.clientcode, c.clientname, p.scripcode, p.segment, p.strikeprice, s.scripname, p.netqty, ROUND(p.netqty * k.avgrate, 2) AS cost, px.lastrate, ROUND(p.netqty * (px.lastrate - k.avgrate), 2) AS notional
  FROM pos p JOIN cost k ON k.clientcode = p.clientcode AND k.scripcode = p.scripcode AND k.segment = p.segment AND k.strikeprice IS NOT DISTINCT FROM p.strikeprice
  JOIN px ON px.scripcode = p.scripcode AND px.segment = p.segment AND px.strikeprice IS NOT DISTINCT FROM p.strikeprice
  JOIN clientmaster c ON c.firmnumber = p.firmnumber AND c.clientcode = p.clientcode LEFT JOIN scripmaster s ON s.scripcode = p.scripcode
 WHERE (:codes = '' OR c." + clientColumn + @" = ANY(string_to_array(:codes, ','))) AND (:scrips = '' OR p.scripcode = ANY(string_to_array(:scrips, ',')))
 ORDER BY " + (angle == 1 ? "c.clientname, " : "") + "p.clientcode, p.scripcode, p.segment, p.strikeprice",
                Param(":firm", User.FirmNumber), Param(":asof", DateTime.Today), Param(":firms", User.FirmNumber), Param(":exchanges", exchanges ?? ""),
                Param(":clients", ""), Param(":codes", clients ?? ""), Param(":scrips", scrips ?? ""), Param(":setl", settlements));
        }

        public string GetConfirmReportNameBll(NotionalPrfLossFilterCriteria objNotionalProfitLoss)
        {
            var c = objNotionalProfitLoss ?? new NotionalPrfLossFilterCriteria();
            // Because ?? binds looser than +, a null OOWNCODE falls back to the joined "start-end"
            // range. Example: FormType "Contract", OOWNCODE null, codes A1 and A9 give
            // "ContractConfirmation_A1-A9_" plus today as yyyyMMdd and ".csv".
            return SafeFileName(string.Format("{0}Confirmation_{1}_{2:yyyyMMdd}.csv", c.FormType, c.EntireAccounts == 1 ? "ALL" : c.OOWNCODE ?? c.tcStartclientcode + "-" + c.tcEndclientcode, DateTime.Today), "");
        }
    }
}
