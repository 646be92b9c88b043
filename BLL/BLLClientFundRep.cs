/*
 * Builds the client fund report from the ledger and handles its files in the download folder. It
 * can write a DAT export next to the report, write DAT files from supplied text, and zip named
 * files together. BLLActiveInactiveClient reuses getExchange and CreateZip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Model;

namespace BLL
{
    public class BLLClientFundRep : bllBase
    {
        public BLLClientFundRep(modUser user) : base(user)
        {
        }

        public clsZipFile getExchange()
        {
            return ToZipFile(GetDataTable("select exchangecode, exchangename, segment from exchangemaster order by exchangecode"));
        }

        /// <summary>Each client's ledger movement over the dates and balance at the end date on the exchange ('' all), F&amp;O left out
        /// when tnIgnoreFO is 1, only non-zero balances when tnLedgerBal is 1; with tnFileGen 1 also written as the DAT file tcFileName.</summary>
        public clsZipFile getClientFund(string tcExch, DateTime dtStartDate, DateTime dtEndDate, int tnFileGen, string tcFileName, int tnIgnoreFO, int tnLedgerBal, out string cMemberCode, out string datPath)
        {
            // balance sums every entry up to the end date, while movement sums only the entries
            // from the start date on. For example, 100 before the start date and -30 after it give
            // a movement of -30 and a balance of 70. Ledger rows whose exchange is not in
            // exchangemaster count as non-F&O.
            var rows = GetDataTable(@"select l.clientcode, c.clientname, c.pan, sum(case when l.voucherdate >= :f then l.amount else 0 end) as movement, sum(l.amount) as balance
  from ledger l join clientmaster c on c.firmnumber = l.firmnumber and c.clientcode = l.clientcode
  left join exchangemaster e on e.exchangecode = l.exchangecode
 where l.firmnumber = :firm and l.voucherdate <= :t and :ex in ('', l.exchangecode) and (:nofo = 0 or coalesce(e.segment, '') <> 'FO')
 group by l.clientcode, c.clientname, c.pan having :bal = 0 or sum(l.amount) <> 0 order by 1",
                Param(":f", dtStartDate.Date), Param(":t", dtEndDate.Date), Param(":firm", User.FirmNumber), Param(":ex", tcExch ?? ""), Param(":nofo", tnIgnoreFO), Param(":bal", tnLedgerBal));
            // The member code is the smallest among the firm's members on the exchange, or among
            // all exchanges when none is given.
            cMemberCode = Convert.ToString(ExecuteScalar("select min(membercode) from tradingmember where firmnumber = :firm and :ex in ('', exchangecode)",
                Param(":firm", User.FirmNumber), Param(":ex", tcExch ?? "")));
            datPath = getDownloadPath();
            // The DAT file is written only when requested and when there are rows.
            if (tnFileGen == 1 && rows.Rows.Count > 0)
                WriteExportFile(SafeFileName(tcFileName, "ClientFund.dat"), rows, "|", false);
            return ToZipFile(rows);
        }

        public string CreateDAT(List<string> lstFileName, List<string> lstFileData)
        {
            var names = lstFileName.Select(n => SafeFileName(n, "ClientFund.dat")).ToList();
            // Names and contents pair up by position, and a name without content gets an empty
            // file.
            for (int i = 0; i < names.Count; i++)
                File.WriteAllText(getDownloadPath(names[i]), i < lstFileData.Count ? lstFileData[i] : "");
            return string.Join(",", names);
        }

        /// <summary>Packs the download folder's files named into one zip there, named after the first; its name.</summary>
        public string CreateZip(List<string> arr)
        {
            // Names that SafeFileName turns into empty strings are dropped, and the first
            // remaining name becomes the zip's name, so at least one must remain. Each file is
            // read whole into memory.
            var names = arr.Select(n => SafeFileName(n, "")).Where(n => n != "").ToList();
            string zipName = Path.ChangeExtension(names[0], ".zip");
            using (var zip = new ZipOutputStream(File.Create(getDownloadPath(zipName))))
                foreach (string name in names)
                {
                    byte[] data = File.ReadAllBytes(getDownloadPath(name));
                    zip.PutNextEntry(new ZipEntry(name));
                    zip.Write(data, 0, data.Length);
                }
            return zipName;
        }
    }
}
