/*
 * Finds bulk deals: for each day, scrip, client and side, the traded quantity as a percentage of
 * the scrip's listed shares, kept when it reaches a threshold. Deals feeds both the screen report
 * over all days and a one-day CSV export. CreateBulkZip then zips a single file from the download
 * folder.
 */
using System;
using System.Data;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Model;

namespace BLL
{
    public class BLLBulkDeal : bllBase
    {
        public BLLBulkDeal(modUser user) : base(user)
        {
        }

        public clsZipFile getExchangeOfDate(DateTime tdTransactiondate)
        {
            return ToZipFile(GetDataTable("select distinct exchangecode, booktypecode, settlementno from trades where firmnumber = :firm and tradedate = :dt order by 1, 2, 3",
                Param(":firm", User.FirmNumber), Param(":dt", tdTransactiondate.Date)));
        }

        /// <summary>Per day, scrip, client (code starting with main, holding sub) and side of the settlements, the quantity when at least percent of the listed shares.</summary>
        DataTable Deals(string settlements, double percent, string main, string sub, DateTime? day)
        {
            // Quantities are summed as absolute values within each side, so buys and sells never
            // net off, and avgrate is weighted by quantity. For example, 600 at 10 and 400 at 12
            // give 1000 at 10.8, and with 50000 listed shares perc is 2. Scrips with no listed
            // shares are left out, which also keeps the division away from zero. A null day sets
            // :any to 1 so that every date passes.
            return GetDataTable("select t.tradedate, t.scripcode, s.scripname, t.clientcode, case when t.quantity > 0 then 'BUY' else 'SELL' end side, sum(abs(t.quantity)) quantity, " +
                "round(sum(abs(t.quantity) * t.rate) / sum(abs(t.quantity)), 4) avgrate, round(sum(abs(t.quantity)) * 100 / max(s.listedshares), 4) perc from trades t join scripmaster s using (scripcode) " +
                "where t.firmnumber = :firm and " + bllTransactionDeletion.SettlementIn +
                " and t.clientcode ilike :main || '%' and t.clientcode ilike '%' || :sub || '%' and (:any = 1 or t.tradedate = :dt) and s.listedshares > 0 group by 1, 2, 3, 4, 5 " +
                "having sum(abs(t.quantity)) * 100 / max(s.listedshares) >= :perc order by 1, 2, 4", Param(":firm", User.FirmNumber), Param(":setl", bllTransactionDeletion.Keys(settlements)),
                Param(":main", main ?? ""), Param(":sub", sub ?? ""), Param(":any", day.HasValue ? 0 : 1), Param(":dt", (day ?? DateTime.Today).Date), Param(":perc", percent));
        }

        public clsZipFile getBulkdealdetails(string lcCashSettleFilter, double lnBulkPerc, string lcMainString, string lcSubstring)
        {
            return ToZipFile(Deals(lcCashSettleFilter, lnBulkPerc, lcMainString, lcSubstring, null));
        }

        /// <summary>The day's deals in BulkDeal_yyyyMMdd.csv; its name ("" when none).</summary>
        public string BulkExport(string lcCashSettleFilter, double lnBulkPerc, string lcMainString, string lcSubstring, DateTime ldTranDate)
        {
            // The file name carries the trade date. A null result from WriteReportFile comes back
            // as an empty name.
            clsZipFile file = WriteReportFile(Deals(lcCashSettleFilter, lnBulkPerc, lcMainString, lcSubstring, ldTranDate), "BulkDeal_" + ldTranDate.ToString("yyyyMMdd") + ".csv", "BulkDeal.csv", null);
            return file == null ? "" : file.ZipName;
        }

        /// <summary>The file named zipped under its name; the zip's name.</summary>
        public string CreateBulkZip(string FilePath)
        {
            // The zip takes the file's name with a .zip extension and holds a single entry under
            // that file's name.
            string name = SafeFileName(FilePath, "BulkDeal.csv"), zipName = Path.ChangeExtension(name, ".zip");
            byte[] data = File.ReadAllBytes(getDownloadPath(name));
            using (var zip = new ZipOutputStream(File.Create(getDownloadPath(zipName))))
            {
                zip.PutNextEntry(new ZipEntry(name));
                zip.Write(data, 0, data.Length);
            }
            return zipName;
        }
    }
}
