/*
 * Loads per-client PC margins from a downloaded CSV, saves them per exchange and date, and writes
 * them back out with each client's ledger credit. getExchDetails lists the exchanges with a
 * settlement open on the date. getGridData reads PC_exchange_yyyyMMdd.csv and keeps only the
 * firm's known clients. SaveImportpcmargin upserts the list it is given and reports whether every
 * row was written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    public class bllImportPcMargin : bllBase
    {
        public bllImportPcMargin(modUser user) : base(user)
        {
        }

        public clsZipFile getExchDetails(DateTime tdTrandate)
        {
            // An exchange is listed once, however many of the firm's settlements span the date.
            return ToZipFile(GetDataTable("select distinct exchangecode, exchangename from settlementmaster join exchangemaster using (exchangecode) where firmnumber = :firm and :d between startdate and enddate",
                Param(":firm", User.FirmNumber), Param(":d", tdTrandate.Date)));
        }

        /// <summary>PC_exchange_yyyyMMdd.csv: "client,margin"; negative ones with tnApplyreversemargin 1.</summary>
        public clsZipFile getGridData(string Exchange, string Operator, DateTime tdTransactiondate, Int16 tnAngleSelection, Int32 tnApplyreversemargin, out string CsvFileName)
        {
            // The same name locates the file in the download folder and is returned to the caller.
            CsvFileName = "PC_" + Exchange + "_" + tdTransactiondate.ToString("yyyyMMdd") + ".csv";
            // ToDictionary throws if clientmaster holds a client code twice for the firm.
            var names = GetDataTable("select clientcode, clientname from clientmaster where firmnumber = :firm", Param(":firm", User.FirmNumber)).Select().ToDictionary(r => (string)r[0], r => (string)r[1]);
            // Lines are split at ',' and kept only when the first field is a known client.
            // decimal.Parse throws on a malformed margin.
            return ToZipFile(File.ReadAllLines(getDownloadPath(CsvFileName)).Select(l => l.Split(',')).Where(f => names.ContainsKey(f[0]))
                .Select(f => new ModImportPcMargin { EXCHANGECODE = Exchange, CLIENTCODE = f[0], CLIENTNAME = names[f[0]], MARGIN = decimal.Parse(f[1], CultureInfo.InvariantCulture) })
                .Where(m => m.MARGIN >= 0 || tnApplyreversemargin == 1).OrderBy(m => tnAngleSelection == 1 ? m.CLIENTNAME : m.CLIENTCODE).ToList());
        }

        /// <summary>mcCollatfile and mcSpanlevied: the margins saved, with the ledger credit.</summary>
        public Boolean SaveImportpcmargin(List<ModImportPcMargin> Exchlist, string tcFileName, DateTime tdTrandate, out clsZipFile mcCollatfile, out clsZipFile mcSpanlevied)
        {
            // Stored under kind 'PC'; re-saving a client on the same date and exchange replaces
            // the value.
            int saved = Exchlist.Sum(m => ExecuteNonQuery("insert into exchmargin values (:firm, :d, :ex, 'PC', :code, :v) on conflict (firmnumber, margindate, exchangecode, kind, code) do update set value = :v",
                Param(":firm", User.FirmNumber), Param(":d", tdTrandate.Date), Param(":ex", m.EXCHANGECODE), Param(":code", m.CLIENTCODE), Param(":v", m.MARGIN)));
            // Ledger credit is the negated ledger balance up to the margin date, floored at zero:
            // a balance of -500 gives 500 and one of 200 gives 0. With no ledger rows the sum is
            // NULL, and greatest ignores it, giving 0.
            Func<string, clsZipFile> file = name => WriteReportFile(GetDataTable("select exchangecode, code clientcode, value margin, greatest(-(select sum(amount) from ledger l where l.firmnumber = m.firmnumber " +
                "and clientcode = code and voucherdate <= margindate), 0) ledgercredit from exchmargin m where firmnumber = :firm and margindate = :d and kind = 'PC' and exchangecode = any(:ex) order by 1, 2",
                Param(":firm", User.FirmNumber), Param(":d", tdTrandate.Date), Param(":ex", Exchlist.Select(m => m.EXCHANGECODE).ToArray())), name, "", null);
            // Both outputs come from the same query and differ only in file name.
            mcSpanlevied = file(tcFileName);
            mcCollatfile = file("Collateral_" + tdTrandate.ToString("yyyyMMdd") + ".csv");
            // True only if the summed results equal the list size, so one row that returns 0 makes
            // the save report false.
            return saved == Exchlist.Count;
        }
    }
}
