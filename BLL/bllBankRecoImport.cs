/*
 * Loads selected bank statement files into bankstatement. Each selected upload is read once for
 * every format row of its file type, and each line is parsed with that format's delimiter, columns
 * and date format. Accepted lines are inserted and the inserted rows are returned packed; rejected
 * lines are appended to lcError. CheckIsFileImported looks for rows already stored under the same
 * file type, import date and file name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    public class bllBankRecoImport : bllBase
    {
        public bllBankRecoImport(modUser user) : base(user)
        {
        }

        public clsZipFile getBankrecoimportDetail(string tcCountryName)
        {
            return ToZipFile(GetDataTable("select * from bankrecoformat where countryname = :country order by 1", Param(":country", tcCountryName ?? "")));
        }

        /// <summary>Files laid out as the FileType's format; lines unparsed or after the import date go to lcError.</summary>
        public clsZipFile Bankstmtimpo(List<BankRecoImportSC> LoListBankImport, out string lcError)
        {
            lcError = "";
            var saved = new DataTable();
            // If several format rows share a file type, the file is parsed once per format, so a
            // line can be inserted more than once.
            foreach (BankRecoImportSC x in LoListBankImport.Where(x => x.NSelect))
                foreach (DataRow fmt in GetDataTable("select * from bankrecoformat where filetype = :t", Param(":t", x.FileType ?? "")).Rows)
                    foreach (string line in File.ReadAllLines(getDownloadPath(SafeFileName(x.NEWFILENAME, ""))))
                    {
                        // The delimiter column must hold exactly one character, or Convert.ToChar
                        // throws.
                        string[] f = line.Split(Convert.ToChar(fmt["delimiter"]));
                        // Format columns are 1-based; for example, datecol 3 reads f[2]. A column
                        // past the end of the line yields "" instead of throwing.
                        Func<string, string> col = name => f.ElementAtOrDefault((int)fmt[name] - 1) ?? "";
                        DateTime date;
                        decimal amount;
                        // A line is kept only when its date parses exactly in the format and is
                        // not after the import date, and its amount parses with '.' as the decimal
                        // separator.
                        if (DateTime.TryParseExact(col("datecol"), (string)fmt["dateformat"], CultureInfo.InvariantCulture, 0, out date) && date <= x.DBANKRECOIMPORTDATE
                            && decimal.TryParse(col("amountcol"), NumberStyles.Number, CultureInfo.InvariantCulture, out amount))
                            saved.Merge(GetDataTable("insert into bankstatement (firmnumber, bankcode, linedate, chequeno, amount, narration, accountno, owncode, filetype, importdate, filename) " +
                                "values (:firm, :bank, :d, :chq, :amt, :narr, :acc, :own, :t, :imp, :file) returning *", Param(":firm", User.FirmNumber), Param(":bank", x.CBANKNAME), Param(":d", date),
                                Param(":chq", col("chequecol")), Param(":amt", amount), Param(":narr", col("narrationcol")), Param(":acc", x.CACCOUNTNO), Param(":own", x.OOWNCODE), Param(":t", x.FileType),
                                Param(":imp", x.DBANKRECOIMPORTDATE.Date), Param(":file", x.tcOrignalfilename ?? x.NEWFILENAME)));
                        else
                            lcError += line + " rejected. ";
                    }
            // pack serializes, then compresses.
            Func<object, byte[]> pack = data => Compressor.getCompressByteArray(Serialization.Server.Serialize(data), "");
            // ToZipFile returns null when nothing was saved, so a fresh clsZipFile keeps zip
            // usable.
            clsZipFile zip = ToZipFile(saved) ?? new clsZipFile();
            // The rows are packed twice: once as the ListItem, then again as the container.
            zip.ZipStream = pack(new ListContainer { ListItem = pack(saved) });
            return zip;
        }


        public bool CheckIsFileImported(string tcFileType, DateTime tdImportDate, string tcFileName)
        {
            // Bankstmtimpo stores tcOrignalfilename, or NEWFILENAME when that is null, so the file
            // name passed here must match that value.
            return Convert.ToInt64(ExecuteScalar("select count(*) from bankstatement where firmnumber = :firm and filetype = :t and importdate = :d and filename = :f",
                Param(":firm", User.FirmNumber), Param(":t", tcFileType ?? ""), Param(":d", tdImportDate.Date), Param(":f", tcFileName ?? ""))) > 0;
        }
    }
}
