using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllNBFCValuation : bllBase
    {
        public bllNBFCValuation(modUser user) : base(user)
        {
        }

        /// <summary>Each client's net long quantity of the margin-funded product (:product) up to :asof (pos), and each scrip's last traded rate (px).</summary>
        internal const string MtfSql = @"WITH pos AS (SELECT clientcode, scripcode, SUM(quantity) AS netqty FROM trades
     WHERE firmnumber = :firm AND productcode = :product AND tradedate <= :asof GROUP BY clientcode, scripcode HAVING SUM(quantity) > 0),
px AS (SELECT DISTINCT ON (scripcode) scripcode, rate FROM trades WHERE tradedate <= :asof ORDER BY scripcode, tradedate DESC, tradeid DESC)
";

        static decimal Number(string text)
        {
            return decimal.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>Saves the file's valuations "client|ledger balance|stock value" as of today.</summary>
        public string NBFCFile(string XmlFileName)
        {
            var lines = ReadUpload(XmlFileName);
            foreach (string[] f in lines)
                ExecuteNonQuery("insert into nbfcvaluation values (:firm, current_date, :code, :bal, :stock) on conflict (firmnumber, valuationdate, clientcode) do update set ledgerbalance = :bal, stockvalue = :stock",
                    Param(":firm", User.FirmNumber), Param(":code", f[0]), Param(":bal", Number(f[1])), Param(":stock", Number(f[2])));
            return lines.Count + " valuation(s) saved";
        }

        /// <summary>Margin-funded holdings in scrips not approved for funding; the same rows written to tcOutputfile (a .txt for ODIN when tnOdinfile is 1).</summary>
        public clsZipFile NonEligibleScrips(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement, string tcExchangeOperation, out string tcOutputfile, int tnOdinfile, out clsZipFile vFileDetail)
        {
            DataTable rows = GetDataTable(MtfSql + "SELECT p.clientcode, p.scripcode, s.scripname, p.netqty, px.rate, p.netqty * px.rate AS value FROM pos p JOIN scripmaster s USING (scripcode) " +
                "LEFT JOIN px USING (scripcode) WHERE NOT s.mtfeligible ORDER BY 1, 2", Param(":firm", User.FirmNumber), Param(":product", tnProductcode.ToString()), Param(":asof", tdTransactiondate.Date));
            tcOutputfile = "NonEligible" + tdTransactiondate.ToString("ddMMyyyy") + (tnOdinfile == 1 ? ".txt" : ".csv");
            vFileDetail = WriteReportFile(rows.Copy(), tcOutputfile, tcOutputfile, null);
            return ToZipFile(rows);
        }

        /// <summary>Each client's ledger balance, stock value and value after haircut today.</summary>
        public clsZipFile RefreshNBFCVal(out string[] RoleButton)
        {
            RoleButton = RoleButtons("NBFC Valuation");
            return ToZipFile(RiskFactorRows(User.FirmNumber, "", DateTime.Today, 0));
        }

        /// <summary>Open positions of the listed clients and scrips (comma-separated, empty for all), this year's only unless tlIncludebf,
        /// with the last rate and the latest strike price saved; scrip-wise first when tnAngleselection is 2.</summary>
        public clsZipFile RefreshStrikePrice(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter, string tcNotionalfilter, bool tlIncludebf, out string[] RoleButton, bool tlOptionsatprevclose)
        {
            RoleButton = RoleButtons("Strike Price");
            return ToZipFile(GetDataTable("SELECT t.clientcode, t.scripcode, SUM(t.quantity) AS netqty, (SELECT rate FROM trades r WHERE r.scripcode = t.scripcode ORDER BY tradedate DESC, tradeid DESC LIMIT 1) AS rate, " +
                "(SELECT strikeprice FROM strikeprice s WHERE s.firmnumber = :firm AND s.scripcode = t.scripcode ORDER BY transdate DESC LIMIT 1) AS strikeprice FROM trades t " +
                "WHERE t.firmnumber = :firm AND (:bf = 1 OR t.financialyear = :year) AND (:clients = '' OR t.clientcode = ANY(string_to_array(:clients, ','))) " +
                "AND (:scrips = '' OR t.scripcode = ANY(string_to_array(:scrips, ','))) GROUP BY 1, 2 HAVING SUM(t.quantity) <> 0 ORDER BY CASE WHEN :angle = 2 THEN t.scripcode ELSE t.clientcode END, 1, 2",
                Param(":firm", User.FirmNumber), Param(":bf", tlIncludebf ? 1 : 0), Param(":year", User.FinancialYear ?? ""), Param(":clients", (tcClientfilter ?? "").Replace(" ", "")),
                Param(":scrips", (tcScripfilter ?? "").Replace(" ", "")), Param(":angle", tnAngleselection)));
        }

        /// <summary>Saves the file's strike prices "scrip|price" for the date: price × tnBonusmultiplier (1 when 0) less tnReductionvalue, plus tnHavalarate %.</summary>
        public string SaveStrikePrice(DateTime tdTransactiondate, string tXmlFilename, double tnBonusmultiplier, double tnReductionvalue, string tcExchangeOperation, double tnHavalarate)
        {
            var lines = ReadUpload(tXmlFilename);
            foreach (string[] f in lines)
                ExecuteNonQuery("insert into strikeprice values (:firm, :tdate, :scrip, :price, :seg) on conflict (firmnumber, transdate, scripcode) do update set strikeprice = :price, segment = :seg",
                    Param(":firm", User.FirmNumber), Param(":tdate", tdTransactiondate.Date), Param(":scrip", f[0]), Param(":seg", tcExchangeOperation ?? ""),
                    Param(":price", Math.Round((Number(f[1]) * (decimal)(tnBonusmultiplier == 0 ? 1 : tnBonusmultiplier) - (decimal)tnReductionvalue) * (1 + (decimal)tnHavalarate / 100), 4)));
            return lines.Count + " strike price(s) saved";
        }

        /// <summary>Clients in debit and in credit, their counts and totals; institutions and sub-brokers' clients left out when asked,
        /// unsettled postings (no settlement) left out unless tnConsiderassettle, zero balances counted unless tnIgnoreclientwithzero.</summary>
        public clsZipFile getSEBQtrlySummary(int tnConsiderassettle, int tnIgnoreinstitution, int tnIgnoreSubbroker, int tnIgnoreclientwithzero)
        {
            return ToZipFile(GetDataTable("SELECT COUNT(*) FILTER (WHERE bal > 0) AS debitclients, COALESCE(SUM(bal) FILTER (WHERE bal > 0), 0) AS debitamount, " +
                "COUNT(*) FILTER (WHERE bal < 0) AS creditclients, -COALESCE(SUM(bal) FILTER (WHERE bal < 0), 0) AS creditamount, COUNT(*) FILTER (WHERE bal = 0) AS zeroclients " +
                "FROM (SELECT c.clientcode, COALESCE(SUM(l.amount), 0) AS bal FROM clientmaster c LEFT JOIN ledger l ON l.firmnumber = c.firmnumber AND l.clientcode = c.clientcode " +
                "AND (:settle = 1 OR l.settlementno IS NOT NULL OR l.exchangecode IS NULL) WHERE c.firmnumber = :firm AND (:inst = 0 OR NOT c.isinstitution) AND (:sub = 0 OR c.remissiercode IS NULL) " +
                "GROUP BY c.clientcode) b WHERE :zero = 0 OR bal <> 0", Param(":firm", User.FirmNumber), Param(":settle", tnConsiderassettle), Param(":inst", tnIgnoreinstitution),
                Param(":sub", tnIgnoreSubbroker), Param(":zero", tnIgnoreclientwithzero)));
        }

        /// <summary>Margin-funded clients whose ledger debit on tdLedgerdate exceeds their stock's value × the funding factor % (tnManualvalfactor, else
        /// tnMtfvalfactor) by more than tnAboveaamount: per scrip the quantity to sell (all with tnFullsquareoff). The rows "client|scrip|quantity|rate"
        /// go to the file tcSebimtfsqoff for setSebiMtfSqrOff; tcResult is its name.</summary>
        public clsZipFile getSebiMtfSqrOff(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, DateTime tdLedgerdate, int tnOnlyproductcr, string OptionName, int tnMtfvalfactor, double tnManualvalfactor, DateTime tdPreviousDt, int tnFullsquareoff, int tnOnlinesquareoff, string tcSebimtfsqoff, string tcExchangecode, string tcBooktypecode, string tcExchangeOperation, string tcBooktype, int tnSettlement, int tnAboveaamount, out string tcResult)
        {
            DataTable rows = GetDataTable(MtfSql + @", v AS (SELECT p.clientcode, p.scripcode, p.netqty, px.rate, SUM(p.netqty * px.rate) OVER (PARTITION BY p.clientcode) AS stockvalue,
    (SELECT COALESCE(SUM(amount), 0) FROM ledger l WHERE l.firmnumber = :firm AND l.clientcode = p.clientcode AND l.voucherdate <= :ldate) AS debit FROM pos p JOIN px USING (scripcode)),
s AS (SELECT v.*, ROUND(debit - stockvalue * CAST(:factor AS numeric) / 100, 2) AS shortfall FROM v)
SELECT clientcode, scripcode, CASE WHEN :full = 1 THEN netqty ELSE LEAST(netqty, CEIL(shortfall / rate)) END AS sqoffqty, rate, debit, stockvalue, shortfall
  FROM s WHERE shortfall > :above ORDER BY 1, 2", Param(":firm", User.FirmNumber), Param(":product", tnProductcode.ToString()), Param(":asof", tdTransactiondate.Date),
                Param(":ldate", tdLedgerdate.Date), Param(":factor", tnManualvalfactor > 0 ? tnManualvalfactor : tnMtfvalfactor), Param(":full", tnFullsquareoff), Param(":above", tnAboveaamount));
            tcResult = SafeFileName(tcSebimtfsqoff, "SebiMtfSqOff.txt");
            File.WriteAllLines(getDownloadPath(tcResult), rows.Rows.Cast<DataRow>().Select(r => string.Join("|", r["clientcode"], r["scripcode"], r["sqoffqty"], r["rate"])));
            return ToZipFile(rows);
        }

        /// <summary>Saved strike prices of the scrips traded in the settlement (tcCompCode's only, when given).</summary>
        public clsZipFile getStrikePriceDtls(string tcExchangeCode, string tcBookType, int tnSettlement, string tcCompCode)
        {
            return ToZipFile(GetDataTable("SELECT scripcode, transdate, strikeprice FROM strikeprice s WHERE firmnumber = :firm AND (:scrip = '' OR scripcode = :scrip) AND EXISTS (SELECT 1 FROM trades t " +
                "WHERE t.firmnumber = :firm AND t.scripcode = s.scripcode AND t.exchangecode = :exch AND t.booktypecode = :book AND t.settlementno = :sett) ORDER BY 1, 2",
                Param(":firm", User.FirmNumber), Param(":scrip", tcCompCode ?? ""), Param(":exch", tcExchangeCode ?? ""), Param(":book", tcBookType ?? ""), Param(":sett", tnSettlement)));
        }

        /// <summary>Margin-funded stock (products offered on option type MTF) per client and scrip: opening, bought, sold and closing quantity of the period,
        /// for the listed clients when tnAngleselection is 1; scrip-wise first when tcCalledFor is S.</summary>
        public clsZipFile mtfstockmovement(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, string tcClientfilter, string tcCalledFor)
        {
            return ToZipFile(GetDataTable("SELECT clientcode, scripcode, COALESCE(SUM(quantity) FILTER (WHERE tradedate < :start), 0) AS opening, COALESCE(SUM(quantity) FILTER (WHERE tradedate >= :start AND quantity > 0), 0) AS bought, " +
                "-COALESCE(SUM(quantity) FILTER (WHERE tradedate >= :start AND quantity < 0), 0) AS sold, SUM(quantity) AS closing FROM trades WHERE firmnumber = :firm AND tradedate <= :end " +
                "AND productcode IN (SELECT CAST(productcode AS varchar) FROM productmaster WHERE optiontype = 'MTF') AND (:angle <> 1 OR clientcode = ANY(string_to_array(:clients, ','))) " +
                "GROUP BY 1, 2 ORDER BY CASE WHEN :by = 'S' THEN scripcode ELSE clientcode END, 1, 2", Param(":firm", User.FirmNumber), Param(":start", tdStartdate.Date), Param(":end", tdEnddate.Date),
                Param(":angle", tnAngleselection), Param(":clients", (tcClientfilter ?? "").Replace(" ", "")), Param(":by", tcCalledFor ?? "")));
        }

        /// <summary>Books the file's square-off rows "client|scrip|quantity|rate" as sales of the product in the square-off exchange (tcSqExchangecode,
        /// else tcExchangecode); returns the day's sales of the product there.</summary>
        public clsZipFile setSebiMtfSqrOff(string tcFileName, string tcExchangecode, string tcBooktypecode, string tcExchangeOperation, string tcBooktype, string tcProducttype, DateTime tdTransactiondate, int tnSettlement, int tnProductcode, string tcSqExchangecode, string tcSqExchangeOperation)
        {
            string exchange = string.IsNullOrWhiteSpace(tcSqExchangecode) ? tcExchangecode : tcSqExchangecode;
            Func<OracleParameter[]> binds = () => new[] { Param(":firm", User.FirmNumber), Param(":year", User.FinancialYear), Param(":exch", exchange ?? ""), Param(":book", tcBooktypecode ?? ""),
                Param(":sett", tnSettlement), Param(":tdate", tdTransactiondate.Date), Param(":product", tnProductcode.ToString()) };
            foreach (string[] f in ReadUpload(tcFileName))
                ExecuteNonQuery("insert into trades (firmnumber, financialyear, exchangecode, booktypecode, settlementno, tradedate, clientcode, productcode, scripcode, quantity, rate) " +
                    "values (:firm, :year, :exch, :book, :sett, :tdate, :code, :product, :scrip, :qty, :rate)",
                    binds().Concat(new[] { Param(":code", f[0]), Param(":scrip", f[1]), Param(":qty", -Number(f[2])), Param(":rate", Number(f[3])) }).ToArray());
            return ToZipFile(GetDataTable("select tradeid, clientcode, scripcode, quantity, rate from trades where firmnumber = :firm and exchangecode = :exch and tradedate = :tdate and productcode = :product " +
                "and quantity < 0 and booktypecode = :book and settlementno = :sett order by tradeid", binds()));
        }
    }
}
