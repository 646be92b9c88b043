/*
 * Produces the firm's trade-based reports and their print or CSV forms: contract register, a
 * current-against-previous brokerage comparison, an NBFC balance and stock report, demat
 * reversals, provisional auction debits and SEBI MTF shortfall and ageing. Each view runs one
 * parameterised query and wraps it with ToZipFile, while the Dos and export variants send the same
 * table through PrintFile or WriteReportFile. The save methods read an uploaded file line by line
 * and write one row per line. State is shared through fields: getdosbrokdatecompare sets order,
 * then getbrokdatecompare builds its query with it and leaves the result in compared for printing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllContractRegister : bllBase
    {
        public bllContractRegister(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Any is followed by a column's preceding text and then ":name, ','))", e.g. firmnumber =
        /// ANY(string_to_array('01,02', ',')) matches 01 or 02. Last is a correlated subquery
        /// needing an outer alias x with scripcode and a :md bind. It gives the rate of the latest
        /// CM trade on or before :md, taking the highest tradeid on a tie, or NULL when there is
        /// none.
        /// </summary>
        const string Any = " = ANY(string_to_array(", Last = "(SELECT t.rate FROM trades t WHERE t.scripcode = x.scripcode AND t.segment = 'CM' AND t.tradedate <= :md ORDER BY t.tradedate DESC, t.tradeid DESC LIMIT 1)";
        /// <summary>
        /// Set only by getbrokdatecompare and read by getdosbrokdatecompare right after that call.
        /// </summary>
        DataTable compared;
        /// <summary>
        /// ORDER BY text for the comparison query. getdosbrokdatecompare overwrites it and nothing
        /// resets it, so later comparison calls on the same instance keep that order.
        /// </summary>
        string order = "1";

        /// <summary>
        /// Builds a new parameter on every read, so each query gets its own instance.
        /// </summary>
        Oracle.ManagedDataAccess.Client.OracleParameter Firm => Param(":firm", User.FirmNumber);

        /// <summary>
        /// Positive quantities are buys and negative ones sells. For example, a buy of 10 at 100
        /// with brokerage 5 and no other charges gives buy value 1000 and net -1005.
        /// Interoperability blanks the exchange so one contract's trades on all exchanges group
        /// together, and an empty segment matches every segment.
        /// </summary>
        DataTable Register(DateTime from, DateTime to, string segment, bool interop, string order = "1, 2, 4")
        {
            return GetDataTable("SELECT t.tradedate, t.contractno, " + (interop ? "''" : "t.exchangecode") + " AS exchangecode, t.clientcode, " +
                "sum(greatest(t.quantity, 0) * t.rate) AS buyvalue, sum(greatest(-t.quantity, 0) * t.rate) AS sellvalue, sum(t.brokerage) AS brokerage, " +
                "sum(-t.quantity * t.rate - t.brokerage - t.servicetax - t.trxcharges - t.sebifees - t.stampduty) AS net FROM trades t WHERE t.firmnumber = :firm AND t.tradedate BETWEEN :s AND :e AND :seg IN ('', t.segment) GROUP BY 1, 2, 3, 4 ORDER BY " + order,
                Firm, Param(":s", from.Date), Param(":e", to.Date), Param(":seg", segment ?? ""));
        }

        public clsZipFile Contractregister(DateTime tdStartdate, DateTime tdEnddate, string tcOptiontyp, bool tlOntheflycalculation, bool tlInteroperability)
        {
            // The option type is passed on as the segment filter.
            return ToZipFile(Register(tdStartdate, tdEnddate, tcOptiontyp, tlInteroperability));
        }

        public List<clsZipFile> ContractregisterExport(DateTime tdStartdate, DateTime tdEnddate, string tcOptiontyp, bool tlOntheflycalculation, bool tlInteroperability)
        {
            // The file is named with a new GUID, so each export writes a distinct CSV.
            return new List<clsZipFile> { WriteReportFile(Register(tdStartdate, tdEnddate, tcOptiontyp, tlInteroperability), Guid.NewGuid() + ".csv", "", "") };
        }

        public clsZipFile getDosContractregister(DateTime tdStartdate, DateTime tdEnddate, int tnFileType, int tncopies, string tcfilename, int OrderBy, out string p_OutputType, bool tlOntheflycalculation, bool tlInteroperability)
        {
            // Always covers every segment; OrderBy 1 sorts by client, then date and contract, and
            // anything else sorts by date, contract and client.
            return PrintFile(Register(tdStartdate, tdEnddate, "", tlInteroperability, OrderBy == 1 ? "4, 1, 2" : "1, 2, 4"), tcfilename, tnFileType, "contractregister", "", out p_OutputType, null, tncopies);
        }

        public clsZipFile getZonalCompairDetail(string tcoption)
        {
            // Z picks zones, R regions and anything else branches; the word becomes both column
            // and table names, e.g. zonecode, zonename FROM zonemaster.
            string level = tcoption == "Z" ? "zone" : tcoption == "R" ? "region" : "branch";
            return ToZipFile(GetDataTable("SELECT " + level + "code, " + level + "name FROM " + level + "master WHERE firmnumber = :firm ORDER BY 1", Firm));
        }

        public clsZipFile getbrokdatecompare(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, DateTime tdPrevstartdate, DateTime tdPrevenddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcSaudatype, string tcMethodofdisplay, int tnDeductSubbrokerage, int tnPreviousyear, string tcFirmFilter)
        {
            // B groups by the client's branch, R by that branch's region and Z by that region's
            // zone through the left joins, so a missing link groups under a NULL code. Anything
            // else groups by client. Angle selection 1 applies the text filters to client names,
            // otherwise to client codes.
            string key = tcMethodofdisplay == "B" ? "c.branchcode" : tcMethodofdisplay == "R" ? "b.regioncode" : tcMethodofdisplay == "Z" ? "r.zonecode" : "t.clientcode", name = tnAngleselection == 1 ? "c.clientname" : "c.clientcode";
            // With deduction set to 1, brokerage is cut by the client's total sharing percent on
            // that exchange, e.g. 200 with 25% shared gives 150; with 0 it stays 200.
            string brok = "t.brokerage * (1 - :dsb * coalesce((SELECT sum(s.shareperc) FROM brokeragesharing s WHERE s.firmnumber = t.firmnumber AND s.clientcode = t.clientcode AND s.exchangecode = t.exchangecode), 0) / 100)";
            // Both periods are summed in one pass by CASE, and the WHERE keeps trades in either
            // range. An end settlement of 0 disables the settlement range, main is a prefix and
            // sub a substring. Sauda type D keeps delivery trades, S keeps no-delivery ones, and
            // any other value keeps all.
            return ToZipFile(compared = GetDataTable("SELECT " + key + " AS code, coalesce(sum(CASE WHEN t.tradedate BETWEEN :s AND :e THEN " + brok + " END), 0) AS currentbrokerage, " +
                "coalesce(sum(CASE WHEN t.tradedate BETWEEN :ps AND :pe THEN " + brok + " END), 0) AS previousbrokerage FROM trades t JOIN clientmaster c ON c.firmnumber = t.firmnumber AND c.clientcode = t.clientcode " +
                "LEFT JOIN branchmaster b ON b.firmnumber = c.firmnumber AND b.branchcode = c.branchcode LEFT JOIN regionmaster r ON r.firmnumber = b.firmnumber AND r.regioncode = b.regioncode " +
                "WHERE (t.tradedate BETWEEN :s AND :e OR t.tradedate BETWEEN :ps AND :pe) AND t.firmnumber" + Any + ":firms, ',')) AND (:ex = '' OR t.exchangecode" + Any + ":ex, ','))) " +
                "AND (:bt = '' OR t.booktypecode" + Any + ":bt, ','))) AND (:se = 0 OR t.settlementno BETWEEN :ss AND :se) AND " + name + " ILIKE :main || '%' AND " + name + " ILIKE '%' || :sub || '%' " +
                "AND (:st NOT IN ('D', 'S') OR t.nodelivery = (:st = 'S')) GROUP BY 1 ORDER BY " + order,
                Param(":dsb", tnDeductSubbrokerage), Param(":s", tdStartdate.Date), Param(":e", tdEnddate.Date), Param(":ps", tdPrevstartdate.Date), Param(":pe", tdPrevenddate.Date),
                Param(":firms", tnIgnorefirmnumber == 1 ? tcFirmFilter : User.FirmNumber), Param(":ex", tnEntireexchange == 1 ? "" : tcExchangecode ?? ""), Param(":bt", tnEntirebooktype == 1 ? "" : tcBooktypecode ?? ""), Param(":ss", tnStartsettlement), Param(":se", tnEndsettlement),
                Param(":main", tcMainstring ?? ""), Param(":sub", tcSubstring ?? ""), Param(":st", tcSaudatype ?? "")));
        }

        public clsZipFile getdosbrokdatecompare(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, DateTime tdPrevstartdate, DateTime tdPrevenddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcSaudatype, string tcMethodofdisplay, int tnDeductSubbrokerage, int tnPreviousyear, string tcFirmFilter, int tnFileType, int tncopies, string tcfilename, int OrderBy, out string p_OutputType)
        {
            // Must be set before the call below, because getbrokdatecompare builds its ORDER BY
            // from it; 1 sorts by current brokerage, highest first.
            order = OrderBy == 1 ? "2 DESC" : "1";
            getbrokdatecompare(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tdPrevstartdate, tdPrevenddate,
                tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tcSaudatype, tcMethodofdisplay, tnDeductSubbrokerage, tnPreviousyear, tcFirmFilter);
            // Prints the table the call above just stored, not a fresh query.
            return PrintFile(compared, tcfilename, tnFileType, "brokeragecompare", "", out p_OutputType, null, tncopies);
        }

        /// <summary>
        /// b sums each client's ledger up to the finance date across the listed firms. s nets CM
        /// quantities up to the POA date in the POA firm, which defaults to the same list, keeping
        /// positive holdings. x values them at the Last rate, e.g. 100 shares at 50 give 5000. The
        /// join matches on client code alone.
        /// </summary>
        DataTable Nbfc(int clearBalance, int clearStocks, string firms, string poaFirm, DateTime poaDate, DateTime financeDate, DateTime marketDate, int order = 0)
        {
            // An empty firm list falls back to the user's firm.
            firms = string.IsNullOrEmpty(firms) ? User.FirmNumber : firms;
            // Clear balance 1 keeps positive balances only, and clear stocks 1 keeps clients whose
            // stock value is above zero; order 1 sorts by balance, highest first.
            return GetDataTable(@"WITH b AS (SELECT firmnumber, clientcode, sum(amount) AS balance FROM ledger JOIN clientmaster USING (firmnumber, clientcode) WHERE voucherdate <= :fd AND firmnumber" + Any + @":firms, ',')) GROUP BY 1, 2),
s AS (SELECT clientcode, scripcode, sum(quantity) AS qty FROM trades WHERE tradedate <= :pd AND segment = 'CM' AND firmnumber" + Any + @":pf, ',')) GROUP BY 1, 2 HAVING sum(quantity) > 0),
x AS (SELECT x.*, x.qty * " + Last + @" AS v FROM s x)
SELECT b.firmnumber, b.clientcode, b.balance, coalesce(sum(x.v), 0) AS stockvalue FROM b LEFT JOIN x ON x.clientcode = b.clientcode
WHERE (:cb = 0 OR b.balance > 0) GROUP BY 1, 2, 3 HAVING (:cs = 0 OR sum(x.v) > 0) ORDER BY " + (order == 1 ? "3 DESC" : "1, 2"),
                Param(":fd", financeDate.Date), Param(":firms", firms), Param(":pd", poaDate.Date), Param(":pf", string.IsNullOrEmpty(poaFirm) ? firms : poaFirm), Param(":md", marketDate.Date), Param(":cb", clearBalance), Param(":cs", clearStocks));
        }

        public clsZipFile Nbfcctrl(int tnClearbalance, int tnClearstocks, string tcFirmFilter, string tcPoaFirmnumber, DateTime tdPoadate, DateTime tdFinancedate, DateTime tdMarketdate, int tnTransfermodeclearance)
        {
            return ToZipFile(Nbfc(tnClearbalance, tnClearstocks, tcFirmFilter, tcPoaFirmnumber, tdPoadate, tdFinancedate, tdMarketdate));
        }

        public clsZipFile DosNbfcctrl(int tnClearbalance, int tnClearstocks, string tcFirmFilter, string tcPoaFirmnumber, DateTime tdPoadate, DateTime tdFinancedate, DateTime tdMarketdate, int tnFileType, int tncopies, string tcfilename, int OrderBy, out string p_OutputType, int tnTransfermodeclearance)
        {
            // OrderBy is passed as the order argument, so 1 sorts by balance, highest first.
            return PrintFile(Nbfc(tnClearbalance, tnClearstocks, tcFirmFilter, tcPoaFirmnumber, tdPoadate, tdFinancedate, tdMarketdate, OrderBy), tcfilename, tnFileType, "nbfccontrol", "", out p_OutputType, null, tncopies);
        }

        public clsZipFile Dematreversal(string tcInternalfilter, string tcDematsettlementfilter, string tcInternalcode, DateTime tdSettleTrDate, DateTime tdDematTrDate, DateTime tdPurcTrDate)
        {
            // Lists inflows on the demat date for one client, or all when blank. The settlement
            // filter string goes through bllTransactionDeletion.Keys into :setl and is tested by
            // that class's SettlementIn fragment.
            return ToZipFile(GetDataTable("SELECT t.* FROM dematinout t WHERE t.firmnumber = :firm " +
                "AND t.trantype = 'I' AND t.transdate = :d AND :cl IN ('', t.clientcode) AND " + bllTransactionDeletion.SettlementIn + " ORDER BY 1",
                Firm, Param(":d", tdDematTrDate.Date), Param(":cl", tcInternalcode ?? ""), Param(":setl", bllTransactionDeletion.Keys(tcDematsettlementfilter))));
        }

        public string SaveDematreversal(string tcXmlFilename, DateTime tdTransactiondate, string tcInternalcode, string tcRevExchange, string tcReverseBooktype, string tnRevSettlement)
        {
            // Each upload line's first field is a transaction id whose inflow is copied as an 'O'
            // outflow with the reversal exchange, book type and date. A blank settlement becomes
            // NULL and a blank client keeps the original client. An id matching no inflow adds 0
            // to the count.
            return ReadUpload(tcXmlFilename).Sum(f => ExecuteNonQuery("INSERT INTO dematinout (firmnumber, exchangecode, booktypecode, settlementno, transdate, clientcode, scripcode, trantype, quantity, depository, dpid, beneficiaryid) " +
                "SELECT firmnumber, :ex, :bt, CAST(nullif(:st, '') AS integer), :d, coalesce(nullif(:cl, ''), clientcode), scripcode, 'O', quantity, depository, dpid, beneficiaryid FROM dematinout WHERE firmnumber = :firm AND transid = CAST(:id AS integer) AND trantype = 'I'",
                Param(":ex", tcRevExchange), Param(":bt", tcReverseBooktype), Param(":st", tnRevSettlement ?? ""), Param(":d", tdTransactiondate.Date), Param(":cl", tcInternalcode ?? ""),
                Firm, Param(":id", f[0].Trim()))) + " demat reversal(s) saved";
        }

        public clsZipFile Provisionalauctiondr(int tnDratleastavg, string tcInternalsettlementfilter, string tcCashsettlementfilter, double tnMarkuppercentage, DateTime tdTransactiondate, int tnApplystdrate, int tnInternalshortage, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcOption, string tcSecondbooktypecode, int tnNextsettlement)
        {
            // Shared table alias, firm test and settlement test appended after each of the three
            // source tables.
            string of = " t WHERE t.firmnumber = :firm AND " + bllTransactionDeletion.SettlementIn;
            // Quantities are negated, so sells and closeouts add shortage and demat inflows reduce
            // it. For example, a trade of -100 at 50 and an inflow of 40 give shortqty 60. The
            // average a uses only rows with a rate, which here is 50.
            return ToZipFile(GetDataTable(@"WITH x AS (SELECT t.clientcode, t.scripcode, -t.quantity AS q, t.rate FROM trades" + of + " UNION ALL SELECT t.clientcode, t.scripcode, -t.quantity, NULL FROM dematinout" +
                of + " AND t.trantype = 'I' UNION ALL SELECT t.clientcode, t.scripcode, -t.quantity, NULL FROM closeout" + of + @"),
o AS (SELECT clientcode, scripcode, sum(q) AS shortqty, sum(q * rate) FILTER (WHERE q > 0) / sum(q) FILTER (WHERE q > 0 AND rate IS NOT NULL) AS a FROM x GROUP BY 1, 2 HAVING sum(q) > 0),
r AS (SELECT x.*, (1 + CAST(:mk AS numeric) / 100) * CASE WHEN :std = 0 THEN a ELSE greatest(" + Last + @", CASE WHEN :least = 1 THEN a END) END AS rate FROM o x)
SELECT clientcode, scripcode, shortqty, round(rate, 4) AS rate, round(shortqty * rate, 2) AS debit FROM r ORDER BY 1, 2",
                Firm, Param(":setl", bllTransactionDeletion.Keys(tcCashsettlementfilter, tnSettlement > 0 ? tcExchangecode + "|" + tcBooktypecode + "|" + tnSettlement : "")),
                Param(":std", tnApplystdrate), Param(":md", tdTransactiondate.Date), Param(":least", tnDratleastavg), Param(":mk", tnMarkuppercentage)));
        }

        public string SaveProvauctiondr(string tcXmlFilename, string tcReversalbooktype, int tnRevStockexchange, DateTime tdReversalDate, string tcOption)
        {
            // Field 0 is the client, field 3 the amount, and fields 1 and 2 go into the narration;
            // each line becomes one JV ledger entry in the user's financial year.
            return ReadUpload(tcXmlFilename).Sum(f => ExecuteNonQuery("INSERT INTO ledger (firmnumber, financialyear, vouchertype, voucherdate, clientcode, booktypecode, amount, narration) " +
                "VALUES (:firm, :year, 'JV', :d, :cl, :bt, CAST(:amt AS numeric), :n)", Firm, Param(":year", User.FinancialYear), Param(":d", tdReversalDate.Date),
                Param(":cl", f[0].Trim()), Param(":bt", tcReversalbooktype ?? ""), Param(":amt", f[3].Trim()), Param(":n", "Provisional auction " + f[1].Trim() + " " + f[2].Trim()))) + " provisional auction debit(s) saved";
        }

        DataTable Mtf(ModContractParam p, string select)
        {
            // Values each funding row up to the transaction date at the Last rate, or 0 without
            // one, and required is that percent of the value. For example, 100 shares at 50 with
            // 20% give 5000 and 1000. The select text is appended after v, so it starts with
            // SELECT or a further ", name AS (...)".
            return GetDataTable(@"WITH f AS (SELECT x.clientcode, x.scripcode, x.fundingdate, x.quantity AS qty, x.fundedamount AS funded, coalesce(" + Last + @", 0) AS rate FROM marginfunding x
 WHERE x.fundingdate <= :d AND x.firmnumber = :firm AND (:cl = '' OR x.clientcode" + Any + @":cl, ',')))),
v AS (SELECT f.*, qty * rate AS stockvalue, round(qty * rate * CAST(:pct AS numeric) / 100, 2) AS required FROM f) " + select,
                Param(":d", p.TransactionDate.Date), Firm, Param(":cl", p.ClientFilter ?? ""), Param(":md", p.MarketDate.Date), Param(":pct", p.MarginPercent));
        }

        public clsZipFile Sebimtfctrl(ModContractParam _param)
        {
            // Rows are summed per client before the floor at 0, so one row's surplus offsets
            // another's shortfall. For example, required 1000, value 5000 and funded 4500 give
            // 500.
            return ToZipFile(Mtf(_param, "SELECT clientcode, sum(stockvalue) AS stockvalue, sum(funded) AS funded, sum(required) AS required, greatest(sum(required - stockvalue + funded), 0) AS shortfall FROM v GROUP BY 1 ORDER BY 1"));
        }

        public clsZipFile Sebimtfctrlbreakup(ModContractParam _param)
        {
            // Here the shortfall is floored row by row, so surpluses do not offset.
            return ToZipFile(Mtf(_param, "SELECT v.*, greatest(required - stockvalue + funded, 0) AS shortfall FROM v ORDER BY 1, 2, 3"));
        }

        public clsZipFile SaveSebiMTFshortfall(string tcXmlfile, DateTime tdTrndate, DateTime tdMarketdate, int tnLeastmethod, int tnNewcircular, int tnGrossPayin, int tnMultiexchange)
        {
            // Each line is client|shortfall; uploading again for the same date and client replaces
            // only the shortfall and keeps the first market date.
            foreach (string[] f in ReadUpload(tcXmlfile))
                ExecuteNonQuery("INSERT INTO sebimtfshortfall VALUES (:firm, :d, :md, :cl, CAST(:amt AS numeric)) ON CONFLICT (firmnumber, trndate, clientcode) DO UPDATE SET shortfall = EXCLUDED.shortfall",
                    Firm, Param(":d", tdTrndate.Date), Param(":md", tdMarketdate.Date), Param(":cl", f[0].Trim()), Param(":amt", f[1].Trim()));
            // Returns every shortfall saved for that date, including ones from earlier uploads.
            return ToZipFile(GetDataTable("SELECT clientcode, marketdate, shortfall FROM sebimtfshortfall WHERE firmnumber = :firm AND trndate = :d ORDER BY 1", Firm, Param(":d", tdTrndate.Date)));
        }

        DataTable Ageing(ModContractParam p)
        {
            // Age is in days from funding to the transaction date. A bucket with no rows sums to
            // NULL rather than 0, and ages from 0 to 30 fall in the first bucket.
            return Mtf(p, ", a AS (SELECT clientcode, funded, CAST(:d AS date) - fundingdate AS age FROM v) SELECT clientcode, sum(funded) AS funded, sum(funded) FILTER (WHERE age <= 30) AS upto30, " +
                "sum(funded) FILTER (WHERE age BETWEEN 31 AND 90) AS upto90, sum(funded) FILTER (WHERE age > 90) AS over90 FROM a GROUP BY 1 ORDER BY 1");
        }

        public clsZipFile SEBIMTF_Malphodo(ModContractParam _param)
        {
            return ToZipFile(Ageing(_param));
        }

        public clsZipFile SEBIMTF_MalphodoExport(ModContractParam _param)
        {
            // Writes to the caller's output file, with sebimtfageing.csv passed as the alternative
            // name.
            return WriteReportFile(Ageing(_param), _param.OutputFile, "sebimtfageing.csv", "");
        }

        public clsZipFile getJvdetaforreversalfin(string tcXmlfile, DateTime tdTransactiondate, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcDebitac, int tnSebimtfproduct, out string tcOutputfile, int tnUseMarginaccount, string lcOption, int tnNewcircular, DateTime tdTplus1date, int tnGrossPayin, string tcCashbankcode, int tnCqddno, int tnTransfertomarginaccount, int tnMtfmovementonly)
        {
            // Builds the voucher rows in memory only; nothing is written to the database here.
            var rows = new DataTable("Table");
            foreach (string c in "series,voucherno,date,clientcode,exchange,amount,contra,narration".Split(','))
                rows.Columns.Add(c);
            foreach (string[] f in ReadUpload(tcXmlfile))
                rows.Rows.Add(tcSeriescode, tcSeriestag + (rows.Rows.Count + 1), tdTransactiondate.ToString("yyyy-MM-dd"), f[0].Trim(), tcExchcode, f[1].Trim(),
                    string.IsNullOrEmpty(tcCashbankcode) ? tcDebitac : tcCashbankcode, string.Join(" ", tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4).Trim());
            // A copy is written to a GUID-named CSV and its zip name, or "" when none comes back,
            // goes to tcOutputfile; the original table is what gets returned.
            tcOutputfile = WriteReportFile(rows.Copy(), Guid.NewGuid() + ".csv", "", "")?.ZipName ?? "";
            return ToZipFile(rows);
        }
    }
}
