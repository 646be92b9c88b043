/*
 * Maintains the derivative contract master (derivativemaster), keyed by internalcode. Columns
 * names the editable columns once. SetbllDerivativeMarketOpr builds its insert and update from
 * that list, so its value array must follow the same order. Find carries one text and instrument
 * filter that serves searching, the search list and printing. The other queries fill pick lists of
 * instrument types and cash securities.
 */
using System;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllDerivativesMarket : bllBase
    {
        public bllDerivativesMarket(modUser user) : base(user)
        {
        }

        /// <summary>
        /// The order is binding. Split on ", " these 32 names become :p0 to :p31 by position
        /// against the value array of SetbllDerivativeMarketOpr, and internalcode must stay first
        /// because update and delete key on :p0. Each name must be separated by exactly a comma and
        /// a space.
        /// </summary>
        const string Columns = "internalcode, scripname, scripcode, demat, instrutype, multiplier, expirydate, foperiod, cashsearchcode, baseunit, unitofmeasurement, " +
            "unitoftrading, tradeablelot, pricenumerator, pricedenominator, generalnumerator, generaldenominator, bloombergcode, cusipcode, seedolcode, reuterscode, " +
            "commodityt2t, excludestt, exchstockdetail, rssfee, agricommodity, commoditygroup, physical, shortscripname, exchangetoken, clearingcode, bseftradingcode";

        /// <summary>The contract's whole row.</summary>
        public clsZipFile FillBrowseDetailsExchanges(string code)
        {
            return ToZipFile(GetDataTable("select * from derivativemaster where internalcode = :code", Param(":code", code)));
        }

        public clsZipFile GetbllInstrumentName()
        {
            // Distinct non-null instrument types, sorted, for the instrument filter.
            return ToZipFile(GetDataTable("select distinct instrutype from derivativemaster where instrutype is not null order by 1"));
        }

        /// <summary>Contracts whose internal code, scrip code or name holds lcSearchstring, of instrument type lcSubString (any when empty).</summary>
        public clsZipFile SearchDerivativeMarket(string lcSearchstring, string lcSubString)
        {
            return ToZipFile(Find("*", lcSearchstring, lcSubString));
        }

        DataTable Find(string columns, string text, string instrument)
        {
            // concat_ws joins the three codes with spaces, skipping nulls, and ilike matches the
            // text anywhere without regard to case. For example "nifty" finds a contract named
            // "NIFTY 50". A text with a space can match across two fields. A null or empty text
            // matches every row, and an empty instrument means any type.
            return GetDataTable("select " + columns + " from derivativemaster where concat_ws(' ', internalcode, scripcode, scripname) ilike '%' || :text || '%' " +
                "and (:instr = '' or instrutype = :instr) order by internalcode", Param(":text", text ?? ""), Param(":instr", instrument ?? ""));
        }

        /// <summary>Adds, changes or deletes (by UserAction) the contract of icinternalcode, with the values in the order of Columns.</summary>
        public string SetbllDerivativeMarketOpr(string icinternalcode, string icscripname, string icscripcode, string icdemat, string icinstrutype, int inmultiplier, DateTime idexpirydate, int infoperiod, string iccashsearchcode, int inbaseunit, string icunitofmeasurement, string icunitoftrading, long intradeablelot, double inpricenumerator, double inpricedenominator, double inGeneralnumerator, double inGeneraldenominator, string icBloombergcode, string icCusipcode, string icSeedolcode, string icReuterscode, int inCommodityT2T, string icExcludeSTT, string icExchstockdetail, int inRssFee, int inagricommodity, string icnowcommoditygroup, int inphysical, string icshortscripname, string icexchangetoken, string icclearingcode, string icbseftradingcode, string UserAction)
        {
            // 32 values in the same order as the 32 names of Columns. The expiry is stored as a
            // date only.
            object[] values = { icinternalcode, icscripname, icscripcode, icdemat, icinstrutype, inmultiplier, idexpirydate.Date, infoperiod, iccashsearchcode, inbaseunit,
                icunitofmeasurement, icunitoftrading, intradeablelot, inpricenumerator, inpricedenominator, inGeneralnumerator, inGeneraldenominator, icBloombergcode,
                icCusipcode, icSeedolcode, icReuterscode, inCommodityT2T, icExcludeSTT, icExchstockdetail, inRssFee, inagricommodity, icnowcommoditygroup, inphysical,
                icshortscripname, icexchangetoken, icclearingcode, icbseftradingcode };
            string[] names = Columns.Split(new[] { ", " }, StringSplitOptions.None);
            char action = UserActionOf(UserAction);
            if (action == ' ')
                return "Unknown action " + UserAction;
            // Example of the built text: insert gives "values (:p0, :p1, … :p31)", and update
            // gives "internalcode = :p0, scripname = :p1, …", which rewrites every column, the key
            // with its own value. Any action other than D, A or blank takes the update path.
            string sql = action == 'D' ? "delete from derivativemaster where internalcode = :p0"
                : action == 'A' ? "insert into derivativemaster (" + Columns + ") values (:p" + string.Join(", :p", Enumerable.Range(0, names.Length)) + ") on conflict do nothing"
                : "update derivativemaster set " + string.Join(", ", names.Select((n, i) => n + " = :p" + i)) + " where internalcode = :p0";
            // A delete binds only the first value, as :p0. Every other action binds all 32 values
            // by position.
            int rows = ExecuteNonQuery(sql, (action == 'D' ? values.Take(1) : values).Select((v, i) => Param(":p" + i, v)).ToArray());
            // When no row is affected, an add means the key already existed (the insert does
            // nothing on conflict) and any other action found no contract. Otherwise A reports
            // "added", E "changed", and any other action "deleted".
            return rows == 0 ? (action == 'A' ? "Contract " + icinternalcode + " already exists" : "No contract " + icinternalcode) : "Contract " + icinternalcode + (action == 'A' ? " added" : action == 'E' ? " changed" : " deleted");
        }

        /// <summary>The securities a contract's cash search code can name.</summary>
        public clsZipFile getExchangeSecurityCode()
        {
            // Every security of every exchange, with no firm filter.
            return ToZipFile(GetDataTable("select scripcode, scripname, exchangecode from scripmaster order by scripcode"));
        }

        /// <summary>Prints the contracts that lcMainString finds to the file named, as PrintFile does.</summary>
        public clsZipFile getbllDerivativeDosFile(string ctxtFilename, string p_OutputType, int tnCopies, string companyName, string lcMainString, int tnFileType)
        {
            // Prints every column of Columns for the contracts lcMainString finds, of any
            // instrument type. The file type and the copies are passed on unchanged.
            return PrintFile(Find(Columns, lcMainString, ""), ctxtFilename, tnFileType, "Derivative", null, out _, companyName, tnCopies);
        }

        public clsZipFile getbllDerivativeSearch(string lcFilter)
        {
            // Only five columns are returned for the search list.
            return ToZipFile(Find("internalcode, scripcode, scripname, instrutype, expirydate", lcFilter, ""));
        }
    }
}
