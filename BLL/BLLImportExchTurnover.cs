/*
 * Sums an exchange's turnover from a downloaded file and upserts it, one figure per exchange and
 * trade date, into exchangeturnover.
 */
using System;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    public class BLLImportExchTurnover : bllBase
    {
        public BLLImportExchTurnover(modUser user) : base(user)
        {
        }

        public clsZipFile getExchImpExchTurnover() => ToZipFile(GetDataTable("select exchangecode, exchangename, segment from exchangemaster order by 1"));

        /// <summary>The last field of the file's lines of segment tcOperation (first field) summed; scrip files: quantity times rate.</summary>
        public string ImportExchTurnover(string tcExchange, string tcFileName, DateTime tdDwnldDate, int tnFileType, string tcOperation, bool tcScriptFile)
        {
            Func<string, decimal> num = v => decimal.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
            // File type 1 splits on commas, any other on pipes, and lines with one field are
            // skipped. In a scrip file each line adds its last field times the one before, so 100
            // and 25.50 give 2550. A non-numeric field throws, and nothing is stored.
            decimal turnover = File.ReadAllLines(getDownloadPath(SafeFileName(tcFileName, ""))).Select(l => l.Split(tnFileType == 1 ? ',' : '|')).Where(f => f.Length > 1 &&
                (string.IsNullOrWhiteSpace(tcOperation) || f[0].Trim() == tcOperation.Trim())).Sum(f => num(f.Last()) * (tcScriptFile ? num(f[f.Length - 2]) : 1));
            // Importing again for the same exchange and date replaces the turnover.
            return ExecuteScalar("insert into exchangeturnover values (:ex, :d, :t) on conflict (exchangecode, tradedate) do update set turnover = :t returning 'Turnover ' || turnover || ' of ' || exchangecode || ' imported'",
                Param(":ex", tcExchange), Param(":d", tdDwnldDate.Date), Param(":t", turnover)).ToString();
        }
    }
}
