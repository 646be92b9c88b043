/*
 * Runs exchange file imports as single PostgreSQL statements. Each file's text is passed to
 * uploadrows, whose rows are read as field arrays f. Covered imports are scrip book types, scrip
 * creation, lien comparison, strike adjustment trades, auctions, license acts and segregation
 * allocations. Auction handles both NSE and BSE auctions: it books close-outs and ledger journal
 * entries, then writes an export file. Most methods return the statement's returned rows as a zip
 * and, where shown, a count message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using Model;

namespace BLL
{
    public class bllNSEBooktypetransfer : bllBase
    {
        public bllNSEBooktypetransfer(modUser user) : base(user) { }

        static string Text(string file) => FileText(file);

        /// <summary>File: scrip|book type.</summary>
        public string TransferNSEbooktype(string tcFilename, string tcExch, string tcExchOperation, int tnCorporateaction, string OptionName, string tcBooktype, DateTime dtTrans,
            out List<BookTypeTransfer> lstBSEScripDet, string tcSegment, out clsZipFile loZipData, int tnCommonEpi, int tnslbmfile)
        {
            // A non-empty tcBooktype overrides the book type in each row. Existing rows on the
            // exchange with a different book type are deleted. The count covers only rows the
            // insert actually added.
            lstBSEScripDet = GetList<BookTypeTransfer>(@"with r as (select f[1] scripcode, coalesce(nullif(:bt, ''), f[2]) booktype from uploadrows(:f)),
 d as (delete from scripbooktype x using r where x.exchangecode = :ex and x.scripcode = r.scripcode and x.booktype <> r.booktype),
 i as (insert into scripbooktype select scripcode, :ex, booktype from r on conflict do nothing returning scripcode, booktype) select * from i",
                Param(":bt", tcBooktype ?? ""), Param(":f", Text(tcFilename)), Param(":ex", tcExch));
            loZipData = ToZipFile(lstBSEScripDet);
            return lstBSEScripDet.Count + " scrips transferred";
        }

        /// <summary>Files: scrip|name|isin|lot.</summary>
        public clsZipFile BseNseScripcreation(string tcBSEFilename, string tcNSEfilename, string OptionName, DateTime dtTransDate, string tcBseNsecombinefile, int tnIgnoreInactive, string FileNamefreepoa, int tnUpdateLot)
        {
            // A scrip that already exists only has its market lot updated, and only when :lot = 1.
            // Otherwise it is skipped and left out of the returned rows. With :ig = 1, scrips
            // listed as inactive for their exchange are skipped.
            return WriteReportFile(GetDataTable(@"insert into scripmaster (scripcode, scripname, isin, exchangecode, marketlot)
 select f[1], f[2], f[3], e, CAST(f[4] AS integer) from (select 'BSE' e, f from uploadrows(:b) union all select 'NSE', f from uploadrows(:n)) r
 where :ig = 0 or not exists (select 1 from inactivescrip i where i.exchangecode = e and i.scripcode = f[1])
 on conflict (scripcode) do update set marketlot = excluded.marketlot where :lot = 1 returning scripcode, scripname, exchangecode, marketlot",
                Param(":b", Text(tcBSEFilename)), Param(":n", Text(tcNSEfilename)), Param(":ig", tnIgnoreInactive), Param(":lot", tnUpdateLot)), tcBseNsecombinefile, "scrips.csv", null);
        }

        /// <summary>File: dpid|client|scrip|quantity; clearing type 1 margin pledges, 2 others, 0 all.</summary>
        public clsZipFile GetCitiBankLienDetails(string tcFilename, string OptionName, DateTime dtTrans, string tcpledgeedpid, string tcpledgeedpcode, int lnclearingtype, int tnCommRepledge, modSelectioncmmon mselection = null)
        {
            // Clearing type 1 counts margin-account pledges and 2 counts the rest. The full join
            // keeps one-sided pairs, so a pledge of 60 with no lien shows a difference of -60. A
            // missing upper client bound applies no upper limit.
            return ToZipFile(GetDataTable(@"with f as (select f[2] clientcode, f[3] scripcode, CAST(f[4] AS numeric) lien from uploadrows(:f) where f[1] = :dp),
 p as (select clientcode, scripcode, sum(quantity) pledged from pledgestock where firmnumber = :firm and pledgecode = :pc and :ct in (0, case when marginaccount then 1 else 2 end) group by 1, 2)
 select clientcode, scripcode, coalesce(lien, 0) lien, coalesce(pledged, 0) pledged, coalesce(lien, 0) - coalesce(pledged, 0) difference
 from f full join p using (clientcode, scripcode) where clientcode between coalesce(:lo, '') and coalesce(:hi, clientcode) order by 1, 2",
                Param(":f", Text(tcFilename)), Param(":dp", tcpledgeedpid), Param(":firm", User.FirmNumber), Param(":pc", tcpledgeedpcode), Param(":ct", lnclearingtype),
                Param(":lo", mselection?.ClientFrom), Param(":hi", mselection?.ClientTo)));
        }

        /// <summary>Files: client|scrip|quantity|rate.</summary>
        public clsZipFile GetAutoStrikemodification(DateTime tdTransactiondate, string tcExistingpositionfile, string tcAdjustedpositionfile, string tcSymbol, string tcExchangecode,
            string tcBooktypecode, int tnSettlement, string tcParentbroker, int inMethodtype)
        {
            // Existing positions are booked with negated quantity and adjusted positions as they
            // are, reversing the old position. Only scrips starting with tcSymbol are kept. A null
            // symbol makes the pattern null and matches nothing.
            return ToZipFile(GetDataTable(@"insert into trades (firmnumber, exchangecode, segment, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate)
 select :firm, :ex, 'FO', :bt, :st, :d, f[1], f[2], k * CAST(f[3] AS numeric), CAST(f[4] AS numeric)
 from (select -1 k, f from uploadrows(:o) union all select 1, f from uploadrows(:a)) r where f[2] like :sym || '%' returning clientcode, scripcode, quantity, rate",
                Param(":firm", User.FirmNumber), Param(":ex", tcExchangecode ?? ""), Param(":bt", tcBooktypecode), Param(":st", tnSettlement), Param(":d", tdTransactiondate.Date),
                Param(":o", Text(tcExistingpositionfile)), Param(":a", Text(tcAdjustedpositionfile)), Param(":sym", tcSymbol)));
        }

        /// <summary>File: client|scrip|quantity|rate. Debits value + STT % + penalty.</summary>
        public clsZipFile NseAuctionFileTransfer(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcAuctionfile, string tcReportfile,
            DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, int tnCreditcloseout, double tnPenaltyamount,
            int tnCsvfile, int tnFtpfileselection, double tnSttcharges, out string tcFileName, out DateTime opdate, int tnAddDollar, string tcFobgfile, int tnCommonfileformat)
        {
            string file = SafeFileName(tcAuctionfile, "");
            // With FTP selection 1 the file is first downloaded from the configured FTP path into
            // the download folder.
            if (tnFtpfileselection == 1)
                new WebClient { Credentials = new NetworkCredential(WebConfigVal(User, "ftp_username"), WebConfigVal(User, "ftp_password")) }.DownloadFile(WebConfigVal(User, "ftp_path") + file, getDownloadPath(file));
            // CSV files use commas and others use pipes.
            return Auction("B", tcExchangecode, tcBooktypecode, tnSettlement, file, tdTransactiondate, tnCreditcloseout, tnSttcharges, tnPenaltyamount,
                tnCsvfile == 1 ? "," : "|", SafeFileName(tcReportfile, "nseauction.csv"), out opdate, out tcFileName);
        }

        /// <summary>Self auctions are internal close-outs.</summary>
        public clsZipFile BseAuctionFileTransfer(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcAuctionfile, DateTime tdTransactiondate,
            string tcBooktype, string tcExchangeOperation, int tnCreditcloseout, int tnSelfAuction, int tnAutobreakup, int tnChargeServicetax,
            int tnAspermarkup, int tnAddDollar, out DateTime opdate, out string tcFileName)
        {
            // tnChargeServicetax 0 makes the rate zero. A rate of 1 applies the exchange's service
            // tax percentage.
            double tax = Convert.ToDouble(ExecuteScalar("select coalesce(max(nservicetax), 0) * :c from exchangesetup where firmnumber = :firm and cexchangecode = :ex and coperation = :op",
                Param(":c", tnChargeServicetax), Param(":firm", User.FirmNumber), Param(":ex", tcExchangecode ?? ""), Param(":op", tcExchangeOperation)));
            // Self auctions are booked as kind "I" with no penalty.
            return Auction(tnSelfAuction == 1 ? "I" : "B", tcExchangecode, tcBooktypecode, tnSettlement, tcAuctionfile, tdTransactiondate, tnCreditcloseout, tax, 0,
                ",", "bseauction" + tnSettlement + ".csv", out opdate, out tcFileName);
        }

        clsZipFile Auction(string kind, string ex, string bt, int st, string file, DateTime date, int credit, double pct, double penalty, string separator, string report,
            out DateTime opdate, out string fileName)
        {
            // Each ledger amount is q × p × (1 + pct/100) + penalty, rounded to 2 places. With q
            // 10, p 200, pct 0.1 and penalty 50 this gives 2052.00. A credit close-out (:cr = 1)
            // flips the sign to -2052. Every returned row carries the same payout date, or the
            // transaction date when there is no settlement row.
            DataTable rows = GetDataTable(@"with r as (select f[1] c, f[2] s, CAST(f[3] AS numeric) q, CAST(f[4] AS numeric) p from uploadrows(:f)),
 o as (insert into closeout (firmnumber, kind, exchangecode, booktypecode, settlementno, clientcode, scripcode, quantity, rate) select :firm, :k, :ex, :bt, :st, c, s, q, p from r),
 l as (insert into ledger (firmnumber, vouchertype, voucherdate, clientcode, exchangecode, booktypecode, settlementno, amount, narration)
  select :firm, 'JV', :d, c, :ex, :bt, :st, round(q * p * (1 + CAST(:pct AS numeric) / 100) + CAST(:pen AS numeric), 2) * (1 - 2 * :cr), 'Auction ' || s from r
  returning clientcode, narration, amount)
 select l.*, coalesce(m.payoutdate, :d) opdate from l left join settlementmaster m on m.firmnumber = :firm and m.exchangecode = :ex and m.booktypecode = :bt and m.settlementno = :st",
                Param(":f", Text(file)), Param(":firm", User.FirmNumber), Param(":k", kind), Param(":ex", ex ?? ""), Param(":bt", bt ?? ""), Param(":st", st), Param(":d", date.Date),
                Param(":pct", pct), Param(":pen", penalty), Param(":cr", credit));
            // With no rows, opdate falls back to the transaction date.
            opdate = rows.Rows.Count > 0 ? (DateTime)rows.Rows[0]["opdate"] : date;
            fileName = WriteExportFile(report, rows, separator, true).ZipName;
            return ToZipFile(rows);
        }

        /// <summary>File: scrip|act.</summary>
        public string AddLicenseAct(string lcFileName, string tcOption, out clsZipFile loZipData, string tcFileType)
        {
            // For CSV files every comma becomes a field separator. Only scrips already in
            // scripmaster are updated.
            DataTable rows = GetDataTable("update scripmaster m set licenseact = f[2] from uploadrows(:f) where m.scripcode = f[1] returning m.scripcode, m.licenseact",
                Param(":f", tcFileType == "CSV" ? Text(lcFileName).Replace(',', '|') : Text(lcFileName)));
            loZipData = ToZipFile(rows);
            return rows.Rows.Count + " scrips updated";
        }

        /// <summary>File: code|client|amount|status.</summary>
        public string importSegregationalloresponse(string tcCCcode, DateTime tdTransactiondate, string tcFilename)
        {
            // PostgreSQL always runs the delete CTE even though nothing reads it. Importing again
            // for the same clearing code and date replaces that day's rows with the file's rows
            // for that code.
            return ExecuteNonQuery(@"with d as (delete from segallocation where firmnumber = :firm and cccode = :cc and transdate = :d)
 insert into segallocation select :firm, :cc, :d, f[2], CAST(f[3] AS numeric), f[4] from uploadrows(:f) where f[1] = :cc",
                Param(":firm", User.FirmNumber), Param(":cc", tcCCcode), Param(":d", tdTransactiondate.Date), Param(":f", Text(tcFilename))) + " rows imported";
        }

        public clsZipFile getCCLookup()
        {
            return ToZipFile(GetDataTable("select cccode, ccname from clearingcode where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        public void TransferNSEbooktype(string tcFilename, string tcExch, string tcExchOperation, int tnCorporateaction, string OptionName, string tcBooktype, DateTime dtTrans, ref string lcMessage)
        {
            // Runs the full import with no segment and zero flags, keeping only the message.
            lcMessage = TransferNSEbooktype(tcFilename, tcExch, tcExchOperation, tnCorporateaction, OptionName, tcBooktype, dtTrans, out List<BookTypeTransfer> scrips, "", out clsZipFile file, 0, 0);
        }
    }
}
