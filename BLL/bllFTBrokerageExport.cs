/*
 * Selects the firm's trades for one product code between two dates with their brokerage. When
 * there are rows it writes them to a comma-separated CSV with the flag true, and it always returns
 * them zipped.
 */
using System;
using Model;

namespace BLL
{
    public class bllFTBrokerageExport : bllBase
    {
        public bllFTBrokerageExport(modUser user) : base(user)
        {
        }

        /// <summary>The firm's trades of the product between the dates with their brokerage, written to the export file (vFileDetail) and returned.</summary>
        public clsZipFile GetFTBrokerageExport(DateTime tdStartdate, DateTime tdEnddate, out string lcBrokerageOutputFilename, int tnProducttype, string tcOptionName, out clsZipFile vFileDetail)
        {
            // The product code is compared as text, and both dates are truncated to whole days so
            // that the range is inclusive.
            var trades = GetDataTable("select tradedate, clientcode, exchangecode, scripcode, quantity, rate, brokerage from trades " +
                "where firmnumber = :firm and productcode = :product and tradedate between :startdate and :enddate order by tradedate, tradeid",
                Param(":firm", User?.FirmNumber), Param(":product", tnProducttype.ToString()), Param(":startdate", tdStartdate.Date), Param(":enddate", tdEnddate.Date));
            // The name is the option name (or the SafeFileName fallback FTBrokerage) followed by
            // _yyyyMMdd for the start and for the end, then .csv.
            lcBrokerageOutputFilename = SafeFileName(tcOptionName, "FTBrokerage") + tdStartdate.ToString("_yyyyMMdd") + tdEnddate.ToString("_yyyyMMdd") + ".csv";
            // No file is written when no trades match, and vFileDetail is null then.
            vFileDetail = trades.Rows.Count == 0 ? null : WriteExportFile(lcBrokerageOutputFilename, trades, ",", true);
            return ToZipFile(trades);
        }
    }
}
