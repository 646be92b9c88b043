/*
 * Loads exchange margin rates into the exchmargin table and clears odd-lot settlement positions.
 * getTransactiondateDetailsList and getTransactiondateDetails list the margin files expected for a
 * date. Importspanexchangemargin reads each chosen upload, saves its "code|value" rows through
 * SaveMargin with the extra margin applied, and returns the stored SPAN rates. The OddLots query
 * finds client and scrip quantities that are not a whole number of market lots. OddLotconversion
 * only previews them, while SaveOddlotconversion books reversing trades. FrrNowVarmargin builds
 * VaR rows from a scrip file and a bhavcopy, and SaveFrrNowVarmargin stores them as kind VAR for
 * BSE.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    public class bllExchangeSpanMargin : bllBase
    {
        public bllExchangeSpanMargin(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Groups trades by client, scrip, exchange, book type and settlement, and keeps the groups
        /// whose net quantity is not a multiple of the market lot. For example, a net of 125 with a
        /// lot of 50 gives oddqty 25. PostgreSQL mod takes the sign of the dividend, so a net of
        /// -125 gives -25. The rate is the one on the highest tradeid. Settlements are matched by
        /// comparing the joined "exchange|book|settlement" string against the :setl array.
        /// </summary>
        const string OddLots = "select t.clientcode, t.scripcode, mod(sum(t.quantity), s.marketlot) oddqty, (array_agg(t.rate order by t.tradeid desc))[1] rate, t.exchangecode, t.booktypecode, t.settlementno " +
            "from trades t join scripmaster s using (scripcode) where t.firmnumber = :firm and t.exchangecode || '|' || t.booktypecode || '|' || t.settlementno = any(:setl) " +
            "group by 1, 2, 5, 6, 7, s.marketlot having mod(sum(t.quantity), s.marketlot) <> 0";

        /// <summary>
        /// Builds the "exchange|book|settlement" keys in the same part order and with the same
        /// separator as the concatenation in OddLots, so the two match.
        /// </summary>
        static string[] Keys(IEnumerable<getSettlementMaster> list) => list.Select(s => s.ExchangeCode + "|" + s.BookTypeCode + "|" + s.SettlementNo).ToArray();

        /// <summary>Selected when Option_exchange_yyyyMMdd.txt is in.</summary>
        public clsZipFile getTransactiondateDetails(DateTime tdTransactiondate, string Option)
        {
            // Builds the default file name as Option_exchange_yyyyMMdd.txt; the exchange comes
            // from the row.
            Func<object, string> file = ex => Option + "_" + ex + "_" + tdTransactiondate.ToString("yyyyMMdd") + ".txt";
            // Passes the date as both range ends and reads SettlementRows columns by position: 1
            // is the exchange, 2 the group and 3 the settlement number (cast to int). A row is
            // pre-selected only when its file already exists in the download folder.
            return ToZipFile(SettlementRows(User.FirmNumber, "", "", 0, tdTransactiondate, tdTransactiondate).Select().Select(r => new ExchSpanMarginSC
            {
                EXCHCODE = (string)r[1], GROUPCODE = (string)r[2], VALLAN = (int)r[3], DOPDATE = tdTransactiondate, TCEXCHMARGINFILE = file(r[1]), Nselect = File.Exists(getDownloadPath(file(r[1])))
            }).ToList());
        }

        /// <summary>Span files: "scrip|rate", raised by the row's extra margin % (TNEXTRAMARGIN).</summary>
        public clsZipFile Importspanexchangemargin(List<ExchSpanMarginSC> lstExchSpn, DateTime tdTransactiondate, ref string lcError)
        {
            // Only the selected rows are imported, and the final query returns rates only for
            // their exchanges.
            List<ExchSpanMarginSC> chosen = lstExchSpn.FindAll(x => x.Nselect);
            // NEWFILENAME overrides the default name. The factor is 1 + TNEXTRAMARGIN/100, so with
            // an extra 20 a rate of 10 is stored as 12. An IOException is appended to lcError and
            // the loop moves to the next file. Parse errors are not caught.
            foreach (ExchSpanMarginSC x in chosen)
                try { ReadUpload(x.NEWFILENAME ?? x.TCEXCHMARGINFILE).ForEach(f => SaveMargin(tdTransactiondate, x.EXCHCODE, "SPAN", f, 1 + (decimal)x.TNEXTRAMARGIN / 100)); }
                catch (IOException e) { lcError += e.Message; }
            // Returns every SPAN rate stored for the date and exchanges, including rates saved by
            // earlier runs.
            return ToZipFile(GetDataTable("select exchangecode, code scripcode, value spanrate from exchmargin where firmnumber = :firm and margindate = :d and kind = 'SPAN' " +
                "and exchangecode = any(:ex) order by 1, 2", Param(":firm", User.FirmNumber), Param(":d", tdTransactiondate.Date), Param(":ex", chosen.Select(x => x.EXCHCODE).ToArray())));
        }

        /// <summary>
        /// Upserts one rate keyed by firm, date, exchange, kind and the trimmed code. f[1] is
        /// parsed with the invariant culture, so a dot is the decimal separator, and is then
        /// multiplied by factor. A null exchange is stored as "". A row with fewer than two fields
        /// throws. Returns the affected row count.
        /// </summary>
        int SaveMargin(DateTime date, string exchange, string kind, string[] f, decimal factor = 1)
        {
            return ExecuteNonQuery("insert into exchmargin values (:firm, :d, :ex, :kind, :code, :v) on conflict (firmnumber, margindate, exchangecode, kind, code) do update set value = :v",
                Param(":firm", User.FirmNumber), Param(":d", date.Date), Param(":ex", exchange ?? ""), Param(":kind", kind), Param(":code", f[0].Trim()), Param(":v", decimal.Parse(f[1], CultureInfo.InvariantCulture) * factor));
        }

        /// <summary>
        /// The parameter named Param hides the inherited helper, which is why bllBase.Param is
        /// written out in full below.
        /// </summary>
        public clsZipFile OddLotconversion(List<getSettlementMaster> Param)
        {
            return ToZipFile(GetDataTable(OddLots + " order by 1, 2", bllBase.Param(":firm", User.FirmNumber), bllBase.Param(":setl", Keys(Param))));
        }

        /// <summary>Reverses the odd lots at their last rate; a file per settlement.</summary>
        public List<clsZipFile> SaveOddlotconversion(List<getSettlementMaster> SaveParam, string FileName)
        {
            // Runs once per settlement. Each odd quantity is inserted as a trade of -oddqty at the
            // last rate, dated today, so a net of 125 becomes 100 and a second run finds nothing.
            // The inserted rows are written to FileName_exchange_book_settlement.csv. Settlements
            // whose WriteReportFile result is null are dropped from the list.
            return SaveParam.Select(s => WriteReportFile(GetDataTable("insert into trades (firmnumber, financialyear, clientcode, scripcode, quantity, rate, exchangecode, booktypecode, settlementno, tradedate) " +
                "select :firm, :year, clientcode, scripcode, -oddqty, rate, exchangecode, booktypecode, settlementno, current_date from (" + OddLots + ") o returning clientcode, scripcode, quantity, rate",
                Param(":firm", User.FirmNumber), Param(":year", User.FinancialYear), Param(":setl", Keys(new[] { s }))),
                SafeFileName(FileName, "OddLot") + "_" + Keys(new[] { s })[0].Replace('|', '_') + ".csv", "", null)).Where(f => f != null).ToList();
        }

        /// <summary>Scrip file "scrip|var %"; 100% where the bhavcopy ("code,...") lacks it.</summary>
        public clsZipFile FrrNowVarmargin(DateTime tdIlliquiddate, string tcScripmasterfile, string tcBsebhavcopycsvfile)
        {
            // The first comma field of every bhavcopy line counts as a traded code. Each
            // scrip-file row is joined with "|" and split again in SQL, where f[1] is the code and
            // f[2] the VaR percentage. Codes missing from the bhavcopy get 100.
            return ToZipFile(GetDataTable("select :d ratedate, f[1] scripcode, case when f[1] = any(:traded) then cast(f[2] as numeric) else 100 end varmargin from unnest(:lines) l, string_to_array(l, '|') f",
                Param(":d", tdIlliquiddate), Param(":traded", File.ReadAllLines(getDownloadPath(SafeFileName(tcBsebhavcopycsvfile, ""))).Select(l => l.Split(',')[0]).ToArray()),
                Param(":lines", ReadUpload(tcScripmasterfile).Select(f => string.Join("|", f)).ToArray())));
        }

        public string SaveFrrNowVarmargin(DateTime tdTransct, string tcSaveFile)
        {
            // Saves each row under BSE/VAR with factor 1; the count in the message is the sum of
            // affected rows.
            return ReadUpload(tcSaveFile).Sum(f => SaveMargin(tdTransct, "BSE", "VAR", f)) + " VaR margin(s) saved";
        }

        /// <summary>The option's files (exchangeimport) of the groups with a settlement on the date, selected; TCEXCHANGE the file site's folder.</summary>
        public List<ExchSpanMarginSC> getTransactiondateDetailsList(DateTime tdTransactiondate, string OptionName)
        {
            // Returns one row per exchangeimport entry of the option joined to each settlement
            // whose date range covers the date, matching the book type to the group. The file
            // name's DDMMYYYY placeholder is replaced by the date. Every row starts selected.
            return GetList<ExchSpanMarginSC>(@"select true nselect, e.exchangecode exchcode, e.exchangecode cexchange, e.groupcode, e.groupcode cgroupcode, e.groupname, s.settlementno vallan, :d dopdate,
 replace(e.filename, 'DDMMYYYY', to_char(:d, 'DDMMYYYY')) tcexchmarginfile, e.sitepath tcexchange from exchangeimport e join settlementmaster s on s.firmnumber = e.firmnumber
 and s.exchangecode = e.exchangecode and s.booktypecode = e.groupcode and :d between s.startdate and s.enddate where e.firmnumber = :firm and e.optionname = :opt order by 2, 4",
                Param(":firm", User.FirmNumber), Param(":d", tdTransactiondate.Date), Param(":opt", OptionName ?? ""));
        }
    }
}
