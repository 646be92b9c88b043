/*
 * Produces margin funding risk factor reports and the settlement, exchange, setting and stock
 * limit data around them. RelRiskFact takes rows from RiskFactorRows for cleaned firm and exchange
 * lists and drops clients outside the pick list. On request it also drops those with a zero ledger
 * balance or zero stock value, then writes a report file and returns the rows zipped.
 * RelRiskFactBreakup forwards its filters to bllService1 and turns a reported error into an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllRelRiskFact : bllBase
    {
        public bllRelRiskFact(modUser user) : base(user)
        {
        }

        /// <summary>A filter list as comma-separated codes without spaces or quotes; "" = all.</summary>
        internal static string Codes(string value)
        {
            // Splits on commas, pipes, semicolons and line breaks, trims spaces and then quote
            // marks, and drops empty items. For example, "'A', 'B'|C" gives "A,B,C", while null or
            // a string of only separators gives "".
            return string.Join(",", (value ?? "").Split(',', '|', ';', '\r', '\n').Select(v => v.Trim().Trim('\'', '"').Trim()).Where(v => v != ""));
        }

        /// <summary>The settlements open on the date: each exchange's and book type's pay-in and payout.</summary>
        public clsZipFile GetDates(DateTime tdTransactiondate, string OptionName)
        {
            // A settlement is open when the date lies between its start and end dates, inclusive;
            // the inner join leaves out settlements whose exchange is missing from exchangemaster.
            return ToZipFile(GetDataTable("select s.exchangecode, e.segment, s.booktypecode, s.settlementno, s.payindate, s.payoutdate from settlementmaster s " +
                "join exchangemaster e on e.exchangecode = s.exchangecode where s.firmnumber = :firm and :d between s.startdate and s.enddate order by 1, 3",
                Param(":firm", User?.FirmNumber), Param(":d", tdTransactiondate.Date)));
        }

        /// <summary>Saves the file's lines (scrip|limit quantity) as the firm's stock limits from the date.</summary>
        public string GetStockLimit(string tcFirmnumber, string tcFilename, DateTime tdStartdate)
        {
            int saved = 0;
            // Upserts on firm, scrip and start date: a scrip repeated in the file keeps its last
            // limit, and updates count as saved too. An empty tcFirmnumber uses the user's firm,
            // and quantities use '.' as the decimal point whatever the server culture.
            foreach (string[] line in ReadUpload(tcFilename))
                saved += ExecuteNonQuery("insert into stocklimit values (:firm, :scrip, :d, :qty) on conflict (firmnumber, scripcode, startdate) do update set limitqty = excluded.limitqty",
                    Param(":firm", string.IsNullOrWhiteSpace(tcFirmnumber) ? User?.FirmNumber : tcFirmnumber), Param(":scrip", line[0].Trim()), Param(":d", tdStartdate.Date),
                    Param(":qty", decimal.Parse(line[1].Trim(), System.Globalization.CultureInfo.InvariantCulture)));
            return saved + " stock limit(s) saved";
        }

        /// <summary>The margin funding risk factor (RiskFactorRows) of the firms, exchanges and clients (tcMainstring, tcSubstring) filtered, as on tdStartdate,
        /// without nil balances (tnClearbalance 1) or stocks (tnClearStocks 1); also written to lcXmlFileName.</summary>
        public clsZipFile RelRiskFact(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, DateTime tdCommoditydate, string tcComFirmnumber, double tnSchemeper, string p_Opt, int tnDelayedpaycharges, int tnDpCharges, DateTime tdDpStartdate, DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, double tnOffmarket, DateTime tdMarketdate, int tnInpercentage, int tnBothside, int tnPerscriponlyonce, string tcDematfilter, int tnExcludepoa, string tcFinancialYear, out string lcXmlFileName, int tnLoginFirm, int tnSpanchargecode, int tnFuturereceipt, DateTime tdSpandate, int tnIgnorecusaaccount, int tnIgnorePoabenefitflag, int tnage, int tnDeducttodayqty, DateTime tdPoadate, int tnIgnoreFundedstocks, int tnExcludeSebimtfledgerbalance, int tnFastmethod, int tnIntradaymargin)
        {
            // tcFirmFilter wins over tcFirmnumber; both lists go through Codes, so quoted or
            // pipe-separated input works.
            DataTable rows = RiskFactorRows(Codes(string.IsNullOrWhiteSpace(tcFirmFilter) ? tcFirmnumber : tcFirmFilter), Codes(tcExchangeFilter), tdStartdate.Date, tnHaircut);
            // Holds the client codes of the pick list chosen by the angle selection and the two
            // strings; a HashSet keeps each row's check cheap.
            var picked = new HashSet<string>(ClientPickList(tnAngleselection, tcMainstring, tcSubstring).Rows.Cast<DataRow>().Select(r => (string)r["clientcode"]));
            // Loops over the array that Select returns rather than rows.Rows, so removing rows
            // does not disturb the loop. Since && binds before ||, a row goes for any of three
            // reasons: a client filter is given and the client is not picked, tnClearbalance is 1
            // and the balance is 0, or tnClearStocks is 1 and the stock value is 0. The casts need
            // decimal columns.
            foreach (DataRow row in rows.Select())
                if (!string.IsNullOrEmpty(tcMainstring + tcSubstring) && !picked.Contains((string)row["clientcode"]) || tnClearbalance == 1 && (decimal)row["ledgerbalance"] == 0
                    || tnClearStocks == 1 && (decimal)row["stockvalue"] == 0)
                    rows.Rows.Remove(row);
            // The file name carries the date as yyyyMMdd; lcXmlFileName is null when
            // WriteReportFile returns null.
            lcXmlFileName = WriteReportFile(rows, "RelRiskFact_" + tdStartdate.ToString("yyyyMMdd") + ".xml", "RelRiskFact.xml", null)?.ZipName;
            return ToZipFile(rows);
        }

        /// <summary>The client's (or else the branch's) scrips of the risk factor, as bllService1's margin funding breakup gives them.</summary>
        public clsZipFile RelRiskFactBreakup(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup, string tcClientcode, string tcBranchcode, DateTime tdCommoditydate, string tcComFirmnumber, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, DateTime tdSpandate, int tnIgnorecusaaccount, int tnAboveage, int tnIgnorePoabenefitflag, DateTime tdPoadate, int tnIgnoreFundedstocks, int tnFastmethod)
        {
            string error = null;
            // An empty tcFirmFilter falls back to tcFirmnumber, as in RelRiskFact; most numeric
            // options are sent as 0, and some arguments as null, rather than the caller's values.
            clsZipFile rows = new bllService1(User).LD_MarginFundingBreakup(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, 0, 0, 0, tnAngleselection, tdCashpayindate, tdFopayindate, tcMainstring, tcSubstring,
                tlCategoryclient, 0, 0, 0, 0, string.IsNullOrWhiteSpace(tcFirmFilter) ? tcFirmnumber : tcFirmFilter, tcExchangeFilter, null, null, null, null, tcDatacriteria, tcFirmnumber, 0, 0, 0, tcClientcode, tcBranchcode, null,
                tdSpandate, 0, 0, 0, 0, tdPoadate, 0, ref error);
            // An error reported through the ref argument becomes an InvalidOperationException
            // instead of a result.
            if (error != null)
                throw new InvalidOperationException(error);
            return rows;
        }

        /// <summary>Each exchange with the pay-in of its settlement open on the date.</summary>
        public clsZipFile getExchangeDetails(DateTime tdTransactiondate, string OptionName)
        {
            // The left join keeps exchanges with no open settlement, with a null payindate; min
            // takes the earliest pay-in when several settlements are open.
            return ToZipFile(GetDataTable("select e.exchangecode, e.exchangename, e.segment, min(s.payindate) payindate from exchangemaster e left join settlementmaster s " +
                "on s.exchangecode = e.exchangecode and s.firmnumber = :firm and :d between s.startdate and s.enddate group by 1, 2, 3 order by 1",
                Param(":firm", User?.FirmNumber), Param(":d", tdTransactiondate.Date)));
        }

        /// <summary>The firm's saved settings (setupparameters) of the year whose names begin with the option's name.</summary>
        public clsZipFile getFormAssignSetting(DateTime tdTransactiondate, string OptionName)
        {
            // ilike matches the prefix regardless of case; a null option becomes '', which lists
            // every setting of the year.
            return ToZipFile(GetDataTable("select parametername, parametervalue from setupparameters where firmnumber = :firm and financialyear = :fy and parametername ilike :opt || '%' order by 1",
                Param(":firm", User?.FirmNumber), Param(":fy", User?.FinancialYear), Param(":opt", OptionName ?? "")));
        }
    }
}
