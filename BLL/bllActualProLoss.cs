/*
 * Builds trade reports, either for the screen (ToZipFile) or for print (PrintFile): profit and
 * loss per client contract, institutional trades against the market average, and business volume.
 * Each query goes through Trades, which appends one shared set of filters and the group by and
 * order by to the caller's select-and-from text. The screen and print methods of a report share
 * one query, so both forms give the same rows.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllActualProLoss : bllBase
    {
        public bllActualProLoss(modUser user) : base(user)
        {
        }

        /// <summary>
        /// A filter switches off on an empty value: '' for exchanges, book, products and clients, 0
        /// for either settlement bound, and allDates 1 for the date range. Firms has no such switch
        /// and is always applied as a comma list. The caller's extra parameters are bound ahead of
        /// the standard ones, and group serves as both the group by and the order by.
        /// </summary>
        DataTable Trades(string select, string group, string firms, string exch, string book, int from, int to, int allDates, DateTime d1, DateTime d2, string products, string clients, params OracleParameter[] more)
        {
            return GetDataTable(select + " where t.firmnumber = any(string_to_array(:firms, ',')) and (:ex = '' or t.exchangecode = any(string_to_array(:ex, ','))) and (:bt = '' or t.booktypecode = :bt) " +
                "and (:s1 = 0 or t.settlementno >= :s1) and (:s2 = 0 or t.settlementno <= :s2) and (:ad = 1 or t.tradedate between :d1 and :d2) and (:pr = '' or t.productcode = any(string_to_array(:pr, ','))) " +
                "and (:cl = '' or t.clientcode = any(string_to_array(:cl, ','))) group by " + group + " order by " + group, more.Concat(new[] { Param(":firms", firms), Param(":ex", bllRelRiskFact.Codes(exch)),
                Param(":bt", book ?? ""), Param(":s1", from), Param(":s2", to), Param(":ad", allDates), Param(":d1", d1.Date), Param(":d2", d2.Date), Param(":pr", bllRelRiskFact.Codes(products)),
                Param(":cl", bllRelRiskFact.Codes(clients)) }).ToArray());
        }

        /// <summary>Per client, scrip and segment: sales - purchases + open quantity at the contract's (segment's and strike's) last rate up to the market date.</summary>
        DataTable ProfitLoss(int allExch, string exch, int allBook, string book, int from, int to, DateTime d1, DateTime d2, string clients, int firmSel, string firms, DateTime market)
        {
            // The firm filter list is used only when firmSel is 1 and the list is not empty after
            // Codes; otherwise the user's own firm is used.
            string list = bllRelRiskFact.Codes(firms);
            // Quantity is signed, with buys positive. Example: buy 100 at 10 and sell 40 at 12,
            // with a market rate of 11, gives buyvalue 1000, sellvalue 480, openqty 60 and
            // profitloss 100×1 + (−40)×(−1) = 140, which is the realized 80 plus the open 60. The
            // market rate is the latest trade of the contract by date and then trade id, across
            // all firms, and null strikes match each other. A contract with no trade up to the
            // market date is valued at rate 0. Dates always filter here, and products never do.
            return Trades("select t.firmnumber, t.clientcode, t.scripcode, t.segment, sum(greatest(t.quantity, 0) * t.rate) buyvalue, " +
                "-sum(least(t.quantity, 0) * t.rate) sellvalue, sum(t.quantity) openqty, max(m.rate) marketrate, sum(t.quantity * (coalesce(m.rate, 0) - t.rate)) profitloss from trades t left join lateral " +
                "(select rate from trades m where m.scripcode = t.scripcode and m.segment = t.segment and m.strikeprice is not distinct from t.strikeprice and m.tradedate <= :mkt order by m.tradedate desc, m.tradeid desc limit 1) m on true", "1, 2, 3, 4",
                firmSel == 1 && list != "" ? list : User.FirmNumber, allExch == 1 ? "" : exch, allBook == 1 ? "" : book, from, to, 0, d1, d2, "", clients, Param(":mkt", market.Date));
        }

        public clsZipFile getActualProfitLoss(int tnAngleselection, int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, int tnFirmselection, string tcFirmfilter, DateTime tdMarketdate)
        {
            return ToZipFile(ProfitLoss(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tcClientfilter, tnFirmselection, tcFirmfilter, tdMarketdate));
        }

        public clsZipFile getDosActualProfitLoss(int tnAngleselection, int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, int tnFirmselection, string tcFirmfilter, int tnFileType, int tncopies, string tcfilename, string OptionType, string tcReportOutput, DateTime tdMarketdate, out string p_OutputType)
        {
            return PrintFile(ProfitLoss(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tcClientfilter, tnFirmselection, tcFirmfilter, tdMarketdate),
                tcfilename, tnFileType, "ActualProfitLoss", null, out p_OutputType, null, tncopies);
        }

        /// <summary>Institutional trades against the day's average rate of the scrip's other trades.</summary>
        public clsZipFile getInstitutionalMArketDiffr(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, float tnEntrireDate, DateTime tdStartdate, DateTime tdEnddate)
        {
            // The average is taken per day and scrip over trades whose instmark is not 1. An
            // institutional trade on a day with no such trade is dropped by the inner join.
            // Example: 10 bought at 105 against an average of 100 gives difference 50. A
            // tnEntrireDate of 1 drops the date range.
            return ToZipFile(Trades("select t.tradedate, t.clientcode, t.scripcode, sum(t.quantity) quantity, max(m.rate) marketrate, round(sum((t.rate - m.rate) * t.quantity), 2) difference " +
                "from trades t join (select tradedate, scripcode, avg(rate) rate from trades where instmark <> 1 group by 1, 2) m on m.tradedate = t.tradedate and m.scripcode = t.scripcode and t.instmark = 1", "1, 2, 3", User.FirmNumber,
                tnEntireexchange == 1 ? "" : tcExchangecode, tnEntirebooktype == 1 ? "" : tcBooktypecode, tnStartsettlement, tnEndsettlement, tnEntrireDate == 1 ? 1 : 0, tdStartdate, tdEnddate, "", ""));
        }

        DataTable Volume(string exch, string products, int allDates, DateTime d1, DateTime d2)
        {
            // No book, settlement or client filter applies. Volume counts both sides, so buying
            // and selling 10 at 100 gives 2000.
            return Trades("select t.exchangecode, t.productcode, sum(greatest(quantity, 0) * rate) buyvalue, -sum(least(quantity, 0) * rate) sellvalue, sum(abs(quantity) * rate) volume, sum(brokerage) brokerage " +
                "from trades t", "1, 2", User.FirmNumber, exch, "", 0, 0, allDates, d1, d2, products, "");
        }

        public clsZipFile BusinessVolume(string tcExchangeString, string tcProductString, int tnEntrireDate, DateTime tdStartdate, DateTime tdEnddate)
        {
            // The strings are passed as given, so '' selects every exchange or product.
            return ToZipFile(Volume(tcExchangeString, tcProductString, tnEntrireDate, tdStartdate, tdEnddate));
        }

        public clsZipFile DosBusinessVolume(int tnEntireexchange, int tnEntireProduct, string tcProductCode, string tcProdDesc, string tcExchangecode, int tnEntrireDate, DateTime tdStartdate, DateTime tdEnddate, int tnFileType, int tncopies, string tcfilename, string OptionType, string tcReportOutput, out string p_OutputType)
        {
            // Here the whole-exchange and whole-product flags blank the codes instead.
            return PrintFile(Volume(tnEntireexchange == 1 ? "" : tcExchangecode, tnEntireProduct == 1 ? "" : tcProductCode, tnEntrireDate, tdStartdate, tdEnddate), tcfilename, tnFileType, "BusinessVolume", null,
                out p_OutputType, null, tncopies);
        }
    }
}
