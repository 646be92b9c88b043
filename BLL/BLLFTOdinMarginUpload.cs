/*
 * Handles CTCL margin data. It lists terminals with their client's latest margin, turns an
 * uploaded margin file into per-exchange export rows, shows uploaded files in a grid, and imports
 * an export into marginbreakup. Uploaded text is bound as one string and read by uploadrows. The
 * SQL takes its fields as f[1]–f[3] and its order as n. The export's rows, in
 * exchange|client|amount order, are the ones Sp_EquateMarginImport later reads back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    public class BLLFTOdinMarginUpload : bllBase
    {
        public BLLFTOdinMarginUpload(modUser user) : base(user)
        {
        }

        /// <summary>The terminals on the CTCL software with their client's latest margin.</summary>
        public clsZipFile getFtOdinMarginDetails(int ctclSoftware)
        {
            // The correlated subquery takes the amount at the newest margindate. A client with no
            // margin row gets 0.
            return ToZipFile(GetDataTable(@"select t.clientcode, c.clientname, t.exchangecode, t.terminal, coalesce((select marginamount from clientmargin m where m.firmnumber = t.firmnumber
 and m.clientcode = t.clientcode order by margindate desc limit 1), 0) margin from ctclterminal t join clientmaster c using (firmnumber, clientcode) where t.firmnumber = :firm and t.ctclsoftware = :sw order by 3, 4",
                Param(":firm", User.FirmNumber), Param(":sw", ctclSoftware)));
        }

        /// <summary>Lines "client|exchange|amount" of the firm's clients into one file an exchange, loadedForm_exchange.txt.</summary>
        public clsZipFile getOdinMarginUploadExport(string fileName, string loadedForm, out List<List<string>> zipFileNames)
        {
            // The inner join drops lines whose first field is not one of the firm's client codes.
            // A non-numeric third field makes the cast fail. Rows are ordered by exchange, then
            // file order.
            var rows = GetDataTable(@"select f[2] exchangecode, c.clientcode, cast(f[3] as numeric) amount from uploadrows(:f) join clientmaster c on c.firmnumber = :firm and c.clientcode = f[1] order by 1, n",
                Param(":f", FileText(fileName)), Param(":firm", User.FirmNumber));
            // bllMaxPosLmt.Files gets column 0, the exchange, and the pattern loadedForm_{0}.txt.
            // Only each result's ZipName is kept, one per single-item list.
            zipFileNames = bllMaxPosLmt.Files(rows, 0, loadedForm + "_{0}.txt").Select(f => new List<string> { f.ZipName }).ToList();
            return ToZipFile(rows);
        }

        public List<clsZipFile> getOdinGridData(string[] fileName)
        {
            // The grid files hold the client code in field 2. The left join keeps unknown codes,
            // with a null clientname.
            return fileName.Select(f => ToZipFile(GetDataTable(@"select f[2] clientcode, c.clientname, cast(f[3] as numeric) amount from uploadrows(:f)
 left join clientmaster c on c.firmnumber = :firm and c.clientcode = f[2] order by n", Param(":f", FileText(f)), Param(":firm", User.FirmNumber)))).ToList();
        }

        /// <summary>The export's rows (exchange, client, amount) as the firm's margin breakup of today, replacing those clients' rows of the exchange.</summary>
        public string Sp_EquateMarginImport(string zipName)
        {
            DataTable rows = Compressor.DecompExecute<DataTable>(File.ReadAllBytes(getDownloadPath(zipName)), "");
            // Rows are rejoined as pipe lines in column order, so field 1 is the exchange and
            // field 2 the client. The delete clears today's rows of each client and exchange in
            // the file, and the insert adds the file's amounts with today's date.
            return ExecuteNonQuery(@"with f as (select f[1] e, f[2] c, cast(f[3] as numeric) a from uploadrows(:f)), d as (delete from marginbreakup m using f
 where m.firmnumber = :firm and m.margindate = current_date and m.clientcode = f.c and m.exchangecode = f.e) insert into marginbreakup select :firm, current_date, c, e, a from f",
                Param(":f", string.Join("\n", rows.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)))), Param(":firm", User.FirmNumber)) + " margin row(s) imported";
        }
    }
}
