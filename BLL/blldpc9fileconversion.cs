/*
 * Converts a DPC9 upload into transfer rows for an exchange and settlement and writes them out
 * again as a text file. Getdpc9fileconversion reads the uploaded lines, and the screen passes the
 * resulting list to getDpc9file, which writes the comma-separated file and returns the per-ISIN
 * totals. The other methods fill the screen's lists of exchanges, book types and exchange setup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    public class blldpc9fileconversion : bllBase
    {
        public blldpc9fileconversion(modUser user) : base(user) { }

        public clsZipFile getExchDPC9(DateTime tdTransactiondate)
        {
            // An exchange is listed when one of its settlements runs from on or before the date to
            // on or after it; the time of day is dropped.
            return ToZipFile(GetDataTable("select distinct exchangecode from settlementmaster where firmnumber = :firm and :d between startdate and enddate order by 1", Param(":firm", User.FirmNumber), Param(":d", tdTransactiondate.Date)));
        }

        /// <summary>File: book type|isin|client|quantity|yyyy-MM-dd.</summary>
        public clsZipFile Getdpc9fileconversion(string tcExhange, string tcBooktypecode, int tnSettlement, string tcDp9file, DateTime tdStarddt, DateTime tdEnddate, string tcBooktype, string tcCDSLBooktype)
        {
            // Only lines whose first field is either of the two book types and whose fifth field
            // falls between the two dates are kept. The exchange and settlement come from the
            // arguments, the client, ISIN and quantity from fields 3, 2 and 4, in uploadrows' n
            // order.
            return ToZipFile(GetList<Dpc9fileconvert>(@"select :ex exchangecode, :st settlementno, f[3] clientcode, f[2] isin, CAST(f[4] AS numeric) quantity
 from uploadrows(:f) where f[1] in (:bt, :cbt) and CAST(f[5] AS date) between :a and :b order by n",
                Param(":ex", tcExhange ?? ""), Param(":st", tnSettlement), Param(":f", FileText(tcDp9file)), Param(":bt", tcBooktype),
                Param(":cbt", tcCDSLBooktype), Param(":a", tdStarddt.Date), Param(":b", tdEnddate.Date)));
        }

        /// <summary>vFileDetail: each ISIN's total.</summary>
        public clsZipFile getDpc9file(List<Dpc9fileconvert> mlistdpc9, out string tcdpc9file, out clsZipFile vFileDetail)
        {
            // The file name carries the current time down to the second.
            tcdpc9file = "DPC9_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt";
            File.WriteAllLines(getDownloadPath(tcdpc9file), mlistdpc9.Select(r => string.Join(",", r.ExchangeCode, r.SettlementNo, r.ClientCode, r.Isin, r.Quantity)));
            // For example, two rows of one ISIN with quantities 100 and 50 give a single total of
            // 150 for it.
            vFileDetail = ToZipFile(mlistdpc9.GroupBy(r => r.Isin).Select(g => new Dpc9fileconvert { Isin = g.Key, Quantity = g.Sum(r => r.Quantity) }).ToList());
            // Only the file's name is returned; its content stays in the download folder.
            return new clsZipFile { ZipName = tcdpc9file };
        }

        public clsZipFile GetExchbooktype()
        {
            // All exchanges' book types are listed, with no firm filter.
            return ToZipFile(GetDataTable("select exchangecode, booktypecode, booktypename from booktypemaster order by 1, 2"));
        }

        public clsZipFile GetSetup()
        {
            return ToZipFile(GetDataTable("select cexchangecode, coperation, ccdsldpid, ccdslclearingmemberid, cnsdlcmbpid from exchangesetup where firmnumber = :firm order by 1, 2",
                Param(":firm", User.FirmNumber)));
        }
    }
}
