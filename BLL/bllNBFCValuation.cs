/*
 * Handles NBFC and MTF work: saves uploaded valuations, strike prices and MIS market rates, and
 * reports net positions, ineligible scrips, quarterly debit and credit balances and MTF
 * shortfalls. MtfSql, through Mtf, supplies the positive positions and last prices that
 * NonEligibleScrips and getSebiMtfSqrOff build on. getSebiMtfSqrOff writes a client|scrip|qty|rate
 * file in the layout that setSebiMtfSqrOff reads back, negating the quantity when it books trades.
 * MtfRows serves both SEBI MTF detail methods with settlement keys built by Key.
 */
using System;
using System.Collections.Generic;
using System.Data;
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

        /// <summary>
        /// pos holds the net quantity per client and scrip for the product up to :asof, and keeps
        /// only positive holdings. px takes each scrip's rate from its latest CM trade up to :asof
        /// across all firms, breaking ties by tradeid. The trailing space lets a select be
        /// appended.
        /// </summary>
        internal const string MtfSql = @"with pos as (select clientcode, scripcode, sum(quantity) netqty from trades where firmnumber = :firm and productcode = :product and tradedate <= :asof
    group by 1, 2 having sum(quantity) > 0),
px as (select distinct on (scripcode) scripcode, rate from trades where tradedate <= :asof and segment = 'CM' order by scripcode, tradedate desc, tradeid desc) ";

        /// <summary>
        /// A new parameter is created on each access, so each query gets its own.
        /// </summary>
        OracleParameter Firm => Param(":firm", User.FirmNumber);

        /// <summary>MtfSql, its positions of the exchange :exch (blank: all).</summary>
        static string Mtf => MtfSql.Replace("and tradedate", "and (:exch = '' or exchangecode = :exch) and tradedate");

        static string Side(string type)
        {
            // Keeps only the first letter, upper-cased, so "buy" becomes "B". A blank gives "".
            return string.IsNullOrWhiteSpace(type) ? "" : type.Trim().Substring(0, 1).ToUpper();
        }

        static decimal N(string text)
        {
            // Invariant culture makes "12.50" parse the same on any server. Malformed text throws.
            return decimal.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Saves the file's "client|ledger balance|stock value".</summary>
        public string NBFCFile(string XmlFileName)
        {
            // One row per line, stamped with the database's current date.
            return ReadUpload(XmlFileName).Sum(f => ExecuteNonQuery("insert into nbfcvaluation values (:firm, current_date, :code, :bal, :stock)",
                Firm, Param(":code", f[0]), Param(":bal", N(f[1])), Param(":stock", N(f[2])))) + " valuation(s) saved";
        }

        public clsZipFile NonEligibleScrips(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement, string tcExchangeOperation, out string tcOutputfile, int tnOdinfile, out clsZipFile vFileDetail)
        {
            // The left join keeps scrips with no CM trade, with null rate and value. Only scrips
            // not flagged mtfeligible appear.
            DataTable rows = GetDataTable(Mtf + "select clientcode, scripcode, scripname, netqty, rate, netqty * rate as value from pos join scripmaster using (scripcode) left join px using (scripcode) " +
                "where not mtfeligible order by 1, 2", Firm, Param(":product", tnProductcode.ToString()), Param(":asof", tdTransactiondate.Date), Param(":exch", tcExchangecode ?? ""));
            // The name carries the trade date as ddMMyyyy. The Odin flag picks .txt, otherwise
            // .csv.
            tcOutputfile = "NonEligible" + tdTransactiondate.ToString("ddMMyyyy") + (tnOdinfile == 1 ? ".txt" : ".csv");
            // The report gets a copy, so rows remains unchanged for the grid returned below.
            vFileDetail = WriteReportFile(rows.Copy(), tcOutputfile, tcOutputfile, null);
            return ToZipFile(rows);
        }

        public clsZipFile RefreshNBFCVal(out string[] RoleButton)
        {
            RoleButton = RoleButtons("NBFC Valuation");
            return ToZipFile(RiskFactorRows(User.FirmNumber, "", DateTime.Today, 0));
        }

        /// <summary>Net positions of the settlements listed (blank: all), of buys or sales as the cash (CM) and FO transaction types say ('B', 'S'; else both).</summary>
        public clsZipFile RefreshStrikePrice(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter, string tcNotionalfilter, bool tlIncludebf, out string[] RoleButton, bool tlOptionsatprevclose)
        {
            RoleButton = RoleButtons("Strike Price");
            // Picks the cash side for CM rows and the FO side for all others.
            const string type = "case when segment = 'CM' then :ctype else :ftype end";
            // A side other than B or S keeps all trades. 'B' keeps positive quantities and 'S'
            // negative ones; for example, ctype 'S' keeps a CM trade of -5. :bf true ignores the
            // financial year. The strike price is the scrip's latest by transdate.
            return ToZipFile(GetDataTable("select clientcode, scripcode, sum(quantity) netqty, (select strikeprice from strikeprice where firmnumber = :firm and scripcode = t.scripcode " +
                "order by transdate desc limit 1) strikeprice from trades t where firmnumber = :firm and (:bf or financialyear = :year) and (:clients = '' or clientcode = any(string_to_array(:clients, ','))) " +
                "and (:scrips = '' or scripcode = any(string_to_array(:scrips, ','))) and " + bllTransactionDeletion.SettlementIn +
                " and (" + type + " not in ('B', 'S') or (" + type + " = 'B') = (quantity > 0)) group by 1, 2 having sum(quantity) <> 0 order by case when :angle = 2 then scripcode else clientcode end, 1, 2",
                Firm, Param(":bf", tlIncludebf), Param(":year", User.FinancialYear ?? ""), Param(":clients", tcClientfilter ?? ""), Param(":scrips", tcScripfilter ?? ""), Param(":angle", tnAngleselection),
                Param(":setl", bllTransactionDeletion.Keys(tcCashsettlementfilter, tcFosettlementfilter)),
                Param(":ctype", Side(tcCashTransactiontype)), Param(":ftype", Side(tcFoTransactiontype))));
        }

        /// <summary>Saves the file's "scrip|price", replacing the scrip's price of the date.</summary>
        public string SaveStrikePrice(DateTime tdTransactiondate, string tXmlFilename, double tnBonusmultiplier, double tnReductionvalue, string tcExchangeOperation, double tnHavalarate)
        {
            // The price is (file price × bonus multiplier, with 0 treated as 1, − reduction) × (1
            // + havala rate / 100). For example, 100 with multiplier 2, reduction 10 and rate 5
            // gives (200 − 10) × 1.05 = 199.5.
            return ReadUpload(tXmlFilename).Sum(f => ExecuteNonQuery("with d as (delete from strikeprice where firmnumber = :firm and transdate = :tdate and scripcode = :scrip) insert into strikeprice values (:firm, :tdate, :scrip, :price)", Firm, Param(":tdate", tdTransactiondate.Date),
                Param(":scrip", f[0]), Param(":price", (N(f[1]) * (decimal)(tnBonusmultiplier == 0 ? 1 : tnBonusmultiplier) - (decimal)tnReductionvalue) * (1 + (decimal)tnHavalarate / 100)))) + " strike price(s) saved";
        }

        public clsZipFile getSEBQtrlySummary(int tnConsiderassettle, int tnIgnoreinstitution, int tnIgnoreSubbroker, int tnIgnoreclientwithzero)
        {
            // A client's balance is the sum of its ledger amounts, or 0 with no ledger rows. A
            // positive balance is a debit, and the credit amount is negated to be positive. For
            // example, balances 100, -40 and 0 give 1 debit client of 100 and 1 credit client of
            // 40. The zero flag drops the 0.
            return ToZipFile(GetDataTable("select count(*) filter (where bal > 0) debitclients, sum(bal) filter (where bal > 0) debitamount, count(*) filter (where bal < 0) creditclients, " +
                "-sum(bal) filter (where bal < 0) creditamount from (select coalesce(sum(amount), 0) bal from clientmaster c left join ledger l using (firmnumber, clientcode) " +
                "where firmnumber = :firm and (:inst = 0 or not isinstitution) and (:sub = 0 or remissiercode is null) " +
                "group by clientcode) b where :zero = 0 or bal <> 0", Firm, Param(":inst", tnIgnoreinstitution),
                Param(":sub", tnIgnoreSubbroker), Param(":zero", tnIgnoreclientwithzero)));
        }

        /// <summary>Clients whose debit exceeds stock × funding factor %; tcResult the file for setSebiMtfSqrOff.</summary>
        public clsZipFile getSebiMtfSqrOff(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, DateTime tdLedgerdate, int tnOnlyproductcr, string OptionName, int tnMtfvalfactor, double tnManualvalfactor, DateTime tdPreviousDt, int tnFullsquareoff, int tnOnlinesquareoff, string tcSebimtfsqoff, string tcExchangecode, string tcBooktypecode, string tcExchangeOperation, string tcBooktype, int tnSettlement, int tnAboveaamount, out string tcResult)
        {
            // shortfall is ledger up to :ldate minus the client's total stock value × factor /
            // 100. For example, ledger 50,000, stock 100,000 and factor 40 give 10,000. A partial
            // square-off at rate 300 takes least(netqty, ceil(33.3)) = 34. The inner px join drops
            // unpriced scrips. A manual factor above 0 overrides the MTF factor.
            DataTable rows = GetDataTable(Mtf + @", s as (select p.*, rate, (select sum(amount) from ledger where firmnumber = :firm and clientcode = p.clientcode and voucherdate <= :ldate)
    - sum(netqty * rate) over (partition by clientcode) * :factor / 100 shortfall from pos p join px using (scripcode))
select clientcode, scripcode, case when :full = 1 then netqty else least(netqty, ceil(shortfall / rate)) end sqoffqty, rate, shortfall from s where shortfall > :above order by 1, 2",
                Firm, Param(":product", tnProductcode.ToString()), Param(":asof", tdTransactiondate.Date), Param(":ldate", tdLedgerdate.Date),
                Param(":factor", (decimal)(tnManualvalfactor > 0 ? tnManualvalfactor : tnMtfvalfactor)), Param(":full", tnFullsquareoff), Param(":above", tnAboveaamount), Param(":exch", tcExchangecode ?? ""));
            tcResult = SafeFileName(tcSebimtfsqoff, "MtfSqOff.txt");
            // Writes the first four columns (client, scrip, square-off quantity, rate) in the
            // order setSebiMtfSqrOff reads them.
            File.WriteAllLines(getDownloadPath(tcResult), rows.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray.Take(4))));
            return ToZipFile(rows);
        }

        public clsZipFile getStrikePriceDtls(string tcExchangeCode, string tcBookType, int tnSettlement, string tcCompCode)
        {
            // A blank scrip code matches every scrip. Only scrips traded in the given exchange,
            // book and settlement are returned.
            return ToZipFile(GetDataTable("select scripcode, transdate, strikeprice from strikeprice where firmnumber = :firm and :scrip in ('', scripcode) and scripcode in (select scripcode from trades " +
                "where firmnumber = :firm and exchangecode = :exch and booktypecode = :book and settlementno = :sett)",
                Firm, Param(":scrip", tcCompCode ?? ""), Param(":exch", tcExchangeCode ?? ""), Param(":book", tcBookType ?? ""), Param(":sett", tnSettlement)));
        }

        public clsZipFile mtfstockmovement(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, string tcClientfilter, string tcCalledFor)
        {
            // opening sums the trades before the start date and is null when there are none.
            // closing sums all trades up to the end date. productcode || '' compares the codes as
            // text. :angle 1 applies the client list, and :by 'S' orders by scrip.
            return ToZipFile(GetDataTable("select clientcode, scripcode, sum(quantity) filter (where tradedate < :start) opening, sum(quantity) closing from trades where firmnumber = :firm and tradedate <= :end " +
                "and productcode in (select productcode || '' from productmaster where optiontype = 'MTF') and (:angle <> 1 or clientcode = any(string_to_array(:clients, ','))) " +
                "group by 1, 2 order by case when :by = 'S' then scripcode else clientcode end, 1, 2", Firm, Param(":start", tdStartdate.Date), Param(":end", tdEnddate.Date),
                Param(":angle", tnAngleselection), Param(":clients", tcClientfilter ?? ""), Param(":by", tcCalledFor ?? "")));
        }

        /// <summary>Books the file's "client|scrip|quantity|rate".</summary>
        public clsZipFile setSebiMtfSqrOff(string tcFileName, string tcExchangecode, string tcBooktypecode, string tcExchangeOperation, string tcBooktype, string tcProducttype, DateTime tdTransactiondate, int tnSettlement, int tnProductcode, string tcSqExchangecode, string tcSqExchangeOperation)
        {
            var booked = new DataTable();
            // Each line books one trade with its quantity negated. The square-off exchange
            // replaces the exchange when given, and the branch comes from clientmaster, or null if
            // the client is missing.
            foreach (string[] f in ReadUpload(tcFileName))
                booked.Merge(GetDataTable("insert into trades (firmnumber, financialyear, exchangecode, booktypecode, settlementno, tradedate, clientcode, branchcode, productcode, scripcode, quantity, rate) " +
                    "values (:firm, :year, :exch, :book, :sett, :tdate, :code, (select branchcode from clientmaster where firmnumber = :firm and clientcode = :code), :product, :scrip, :qty, :rate) " +
                    "returning tradeid, clientcode, scripcode, quantity, rate", Firm, Param(":year", User.FinancialYear), Param(":exch", string.IsNullOrWhiteSpace(tcSqExchangecode) ? tcExchangecode : tcSqExchangecode),
                    Param(":book", tcBooktypecode), Param(":sett", tnSettlement), Param(":tdate", tdTransactiondate.Date), Param(":product", tnProductcode.ToString()),
                    Param(":code", f[0]), Param(":scrip", f[1]), Param(":qty", -N(f[2])), Param(":rate", N(f[3]))));
            return ToZipFile(booked);
        }

        public clsZipFile getProductMaster()
        {
            return ToZipFile(GetDataTable("select productcode, productname, optiontype from productmaster order by 1"));
        }

        static string Key(string exch, string book, int sett)
        {
            // Key("EX", "BK", 7) gives "EX|BK|7". Callers join such keys with commas into the
            // :setl list.
            return exch + "|" + book + "|" + sett;
        }

        DataTable MtfRows(int product, string type, DateTime asOf, string settlements, string segment, int ignorePrevious, DateTime previous, DateTime market, DateTime finance)
        {
            // value is the net quantity × the latest CM rate up to :mkt, or 0 without one. ledger
            // sums the client's entries up to :fin. With ign 1 only trades strictly after :prev
            // count. Blank type or segment matches all, and callers pass the exchange operation as
            // the segment.
            return GetDataTable("select t.clientcode, t.scripcode, sum(t.quantity) netqty, sum(t.quantity) * coalesce((select rate from trades where scripcode = t.scripcode and segment = 'CM' and tradedate <= :mkt " +
                "order by tradedate desc, tradeid desc limit 1), 0) value, (select coalesce(sum(amount), 0) from ledger where firmnumber = :firm and clientcode = t.clientcode and voucherdate <= :fin) ledger " +
                "from trades t join productmaster p on p.productcode || '' = t.productcode where t.firmnumber = :firm and t.productcode = :product and :ptype in ('', p.optiontype) and t.tradedate <= :asof " +
                "and (:ign = 0 or t.tradedate > :prev) and :seg in ('', t.segment) and " + bllTransactionDeletion.SettlementIn + " group by 1, 2 having sum(t.quantity) <> 0 order by 1, 2",
                Firm, Param(":product", product.ToString()), Param(":ptype", type ?? ""), Param(":asof", asOf.Date), Param(":ign", ignorePrevious), Param(":prev", previous.Date),
                Param(":seg", segment ?? ""), Param(":setl", settlements), Param(":mkt", market.Date), Param(":fin", finance.Date));
        }

        public clsZipFile getSEBIMTFDetails(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcSecExchangecode, string tcSecBooktypecode, int tnSecSettlement, string tcBuyExchangecode, string tcBuyBooktypecode, int tnBuySettlement, string tcSecBuyExchangecode, string tcSecBuyBooktypecode, int tnSecBuySettlement, int tnIgnorePrevioustrades, DateTime tdPreviousdate, int tnPartialsquareoff, string tcT1Booktypecode, int tnT1Settlement, string tcT1SqBooktypecode, int tnT1SqSettlement, string tcExchangeOperation, int tnStoredOpeningposition, int tnMultiexchange, int tnNewCircular)
        {
            // Six settlement keys are built, and both T1 keys reuse the main exchange code. The
            // market and finance dates are both the transaction date.
            return ToZipFile(MtfRows(tnProductcode, tcProducttype, tdTransactiondate, string.Join(",", Key(tcExchangecode, tcBooktypecode, tnSettlement), Key(tcSecExchangecode, tcSecBooktypecode, tnSecSettlement),
                Key(tcBuyExchangecode, tcBuyBooktypecode, tnBuySettlement), Key(tcSecBuyExchangecode, tcSecBuyBooktypecode, tnSecBuySettlement), Key(tcExchangecode, tcT1Booktypecode, tnT1Settlement),
                Key(tcExchangecode, tcT1SqBooktypecode, tnT1SqSettlement)), tcExchangeOperation, tnIgnorePrevioustrades, tdPreviousdate, tdTransactiondate, tdTransactiondate));
        }

        public clsZipFile ExportSEBIMTFDetails(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcOperation, string tcXmlFilename, double tnTotalfundsrequired, string tcBuyExchangecode, string tcBuyBooktypecode, int tnBuySettlement, string tcSecOperation, string tcBuySecExchangecode, string tcBuySecBooktypecode, int tnBuySecSettlement, DateTime tdMarketdate, int tnApplyelmrate, int tnNewformat, DateTime tdFinancedate, out clsZipFile loGrid, DateTime tdFinanceplusdate, int tnIncluderepledgestocks, int tnActualLedgermethod, string tcSqExchangecode, string tcSqBooktypecode, int tnSqSettlement, int tnIgnorePrevioustrades, DateTime tdPreviousdate, int tnPartialsquareoff, int tnUseAgreementnumber, string tcT1Booktypecode, int tnT1Settlement, string tcT1SqBooktypecode, int tnT1SqSettlement, int tnMtfcashmargin, int tnCompleteMtfreporting, int tnNewCircular, int tnGrossSettlement, int tnMultiexchange, DateTime tdVardate)
        {
            // Five keys are built, and the T1 keys reuse the buy exchange code. The market and
            // finance dates come from the arguments.
            DataTable rows = MtfRows(tnProductcode, tcProducttype, tdTransactiondate, string.Join(",", Key(tcBuyExchangecode, tcBuyBooktypecode, tnBuySettlement),
                Key(tcBuySecExchangecode, tcBuySecBooktypecode, tnBuySecSettlement), Key(tcSqExchangecode, tcSqBooktypecode, tnSqSettlement), Key(tcBuyExchangecode, tcT1Booktypecode, tnT1Settlement),
                Key(tcBuyExchangecode, tcT1SqBooktypecode, tnT1SqSettlement)), tcOperation, tnIgnorePrevioustrades, tdPreviousdate, tdMarketdate, tdFinancedate);
            loGrid = ToZipFile(rows);
            // The default report name carries the transaction date as ddMMyyyy.
            return WriteReportFile(rows, tcXmlFilename, "SEBIMTF" + tdTransactiondate.ToString("ddMMyyyy") + ".csv", null);
        }

        /// <summary>Saves the MIS market rates (marketrate of kind MIS) given; the rows saved.</summary>
        public clsZipFile MarketRateFile(List<NBFCValData> lstMisMarketRateData)
        {
            var saved = new DataTable();
            foreach (NBFCValData r in lstMisMarketRateData)
                saved.Merge(GetDataTable("insert into marketrate values (:firm, 'MIS', :d, :ex, :scrip, :rate) on conflict (firmnumber, kind, ratedate, exchangecode, scripcode) " +
                    "do update set rate = :rate returning scripcode, exchangecode, ratedate, rate", Firm, Param(":d", r.RateDate.Date), Param(":ex", r.ExchangeCode ?? ""), Param(":scrip", r.ScripCode), Param(":rate", r.Rate)));
            return ToZipFile(saved);
        }

        /// <summary>The latest MIS market rate of each scrip and exchange.</summary>
        public clsZipFile RefreshMisMarketRate(out string[] RoleButton)
        {
            RoleButton = RoleButtons("MIS Market Rate");
            // distinct on, ordered by ratedate descending, keeps only the newest rate for each
            // scrip and exchange pair.
            return ToZipFile(GetDataTable("select distinct on (scripcode, exchangecode) scripcode, exchangecode, ratedate, rate from marketrate where firmnumber = :firm and kind = 'MIS' " +
                "order by scripcode, exchangecode, ratedate desc", Firm));
        }
}
}
