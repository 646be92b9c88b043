/*
 * Imports market rates from uploaded files into marketrate. It also gives the screens their lists
 * of exchanges and book types, import files and settlements, together with the option's sample
 * files. Rates are upserted per firm, kind, date, exchange and scrip, so importing a file again
 * replaces its rates rather than duplicating them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllClMktRateImp : bllBase
    {
        public bllClMktRateImp(modUser user) : base(user)
        {
        }

        internal List<SampleFiles> SampleFilesOf(string option)
        {
            // Sample files are looked up by option name alone, with no firm number.
            return GetList<SampleFiles>("select optionname, exchangecode, filename from samplefile where optionname = :opt order by 2, 3", Param(":opt", option ?? ""));
        }

        /// <summary>M2M (the auto job): the rate files set up for the firm (exchangeimport); else exchanges with their book types.</summary>
        public clsZipFile GetExchangeDetails(string OptionCalled, out List<SampleFiles> loSampleFile)
        {
            loSampleFile = SampleFilesOf(OptionCalled);
            // The file type is the text after the last dot, so "rates.csv" gives "csv", and a name
            // without a dot gives the whole name.
            if (OptionCalled == "M2M")
                return ToZipFile(GetList<ModClMktBkpTyp>("select exchangecode cexchange, groupcode cbooktypecode, groupname cbooktype, filename cfilename, substring(filename from '[^.]*$') cfiletype, " +
                    "import_flag from exchangeimport where firmnumber = :firm and optionname = :opt order by 1, 2", Param(":firm", User.FirmNumber), Param(":opt", OptionCalled)));
            // Any other option gets every exchange joined to its book types, not limited to the
            // firm.
            return ToZipFile(GetDataTable("select * from exchangemaster join booktypemaster using (exchangecode) order by 1, 4"));
        }

        /// <summary>Files: "exchange|yyyy-MM-dd|scrip|rate", or a listed item's "scrip|rate"; kind lcCalledState, also HAVALA and OBLIGATION where the item adds its rates to them. Items without a file are left out; CRESPONSEMSG counts each one's rates.</summary>
        public clsZipFile GetImportMktRate(string FileName, string lcCalledState, List<ModClMktBkpTyp> MarketBookTypeCodeList, ref string lcError)
        {
            var saved = new DataTable();
            // With no list, one item is built from FileName. Items with no new file name are
            // skipped.
            foreach (ModClMktBkpTyp item in (MarketBookTypeCodeList ?? new List<ModClMktBkpTyp> { new ModClMktBkpTyp { CNEWFILENAME = FileName } }).Where(x => x.CNEWFILENAME != null))
            {
                // The row count before this item lets the message count only this item's rates.
                int before = saved.Rows.Count;
                // Null kinds are dropped, so the same file is read up to three times, once per
                // kind. A line with at most three fields is given the item's exchange and date in
                // front. For example, "INFY|1520.5" becomes exchange, date, INFY, 1520.5. Rates
                // are parsed in the invariant culture, so the decimal mark must be a dot.
                foreach (string kind in new[] { lcCalledState ?? "", item.NAddToHavala ? "HAVALA" : null, item.NAddToOblig ? "OBLIGATION" : null }.Where(k => k != null))
                    foreach (string[] f in ReadUpload(item.CNEWFILENAME).Select(f => f.Length > 3 ? f : new[] { item.CEXCHANGE, item.DTRANDATE.ToString("yyyy-MM-dd") }.Concat(f).ToArray()))
                        saved.Merge(GetDataTable("insert into marketrate values (:firm, :kind, cast(:d as date), :ex, :scrip, :rate, :book, :settl) on conflict (firmnumber, kind, ratedate, exchangecode, scripcode) " +
                            "do update set rate = :rate, booktypecode = :book, settlementno = :settl returning kind, exchangecode, ratedate, scripcode, rate", Param(":firm", User.FirmNumber), Param(":kind", kind),
                            Param(":d", f[1]), Param(":ex", f[0]), Param(":scrip", f[2]), Param(":rate", decimal.Parse(f[3], CultureInfo.InvariantCulture)), Param(":book", item.CBOOKTYPECODE ?? ""), Param(":settl", item.NSettlement)));
                // The count covers every kind: a 50-line file that is also added to havala reports
                // 100.
                item.CRESPONSEMSG = saved.Rows.Count - before + " rate(s) imported ";
            }
            return ToZipFile(saved);
        }

        /// <summary>Angle 1: any date.</summary>
        public clsZipFile getSettlementMaster(Int32 tnAngleSelection, String tcExchangecode, String tcBooktypecode, Int32 tnSettlement, DateTime tdTranDate, string OptionCalled, out List<SampleFiles> loSampleFile)
        {
            loSampleFile = SampleFilesOf(OptionCalled);
            // Angle 1 passes DateTime.MinValue as both dates; any other angle uses tdTranDate as
            // both the start and the end date.
            DateTime date = tnAngleSelection == 1 ? DateTime.MinValue : tdTranDate;
            return ToZipFile(SettlementRows(User.FirmNumber, tcExchangecode, tcBooktypecode, tnSettlement, date, date));
        }
    }
}
