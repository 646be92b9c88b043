/*
 * Turns exchange margin files into client margin records and reports. Per-exchange uploads are
 * merged into a client-by-exchange table and a pipe-delimited export. Pipe files are loaded into
 * the firm's margin and breakup tables for a date. Those margins are then set against ledger
 * balances and pledged stock to give each client's shortfall. Per-exchange margin files are also
 * written from XML or MTM uploads, with names built from the exchanges in settlement. Text reaches
 * SQL as one string that the shared FileRows fragment splits into lines, and every query is bound
 * to the user's firm.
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
    public class bllMarginMoney : bllBase
    {
        public bllMarginMoney(modUser user) : base(user)
        {
        }

        /// <summary>A "|" file's lines as SQL rows l, bound to :l.</summary>
        internal const string FileRows = " from unnest(string_to_array(replace(:l, E'\\r', ''), E'\\n')) l where l <> ''";

        /// <summary>Files "client|margin" to "client|exchange|margin"; headers "exchange|date|rows".</summary>
        public clsZipFile Margin(string tdTransactiondate, int tnEntireclients, out string NcdxHeader, out string tcXmlmarginfile, out string Icexheader, out string NmceHeader, List<getExchangemaster> loExchGrd, int tnCommonfileformat)
        {
            // The date arrives as text and is parsed with the invariant culture. It is then reused
            // as ddMMyyyy in the headers and in the export file name.
            string day = DateTime.Parse(tdTransactiondate, CultureInfo.InvariantCulture).ToString("ddMMyyyy");
            // Each line of every grid file is prefixed with its exchange code, or with "ALL" when
            // tnCommonfileformat is 1. For example, "C01|500" from the NCDEX file becomes
            // "NCDEX|C01|500" and is read back as client C01, exchange NCDEX, margin 500. Lines
            // for the same client and exchange are summed. With tnEntireclients 1, firm clients
            // missing from every file are added with exchange ALL and margin 0. A non-numeric
            // third field makes the cast, and so the query, fail.
            DataTable t = GetDataTable("with f as (select split_part(l, '|', 2) clientcode, split_part(l, '|', 1) exchangecode, cast(split_part(l, '|', 3) as numeric) m" + FileRows +
                ") select clientcode, exchangecode, sum(m) margin from f group by 1, 2 union all select clientcode, 'ALL', 0 from clientmaster where :all = 1 and firmnumber = :firm " +
                "and clientcode not in (select clientcode from f) order by 1, 2", Param(":all", tnEntireclients), Param(":firm", User.FirmNumber), Param(":l", string.Join("\n",
                loExchGrd.SelectMany(e => File.ReadAllLines(getDownloadPath(SafeFileName(e.FILENAME, ""))).Select(l => (tnCommonfileformat == 1 ? "ALL" : e.EXCHANGECODE) + "|" + l)))));
            // A header exists only for an exchange in the grid, and it counts that exchange's rows
            // plus the ALL rows. With 3 NCDEX rows and 2 ALL rows it is "NCDEX|ddMMyyyy|5";
            // otherwise it is empty.
            Func<string, string> head = x => loExchGrd.Any(e => e.EXCHANGECODE == x) ? x + "|" + day + "|" + t.Select("exchangecode in ('" + x + "', 'ALL')").Length : "";
            NcdxHeader = head("NCDEX");
            Icexheader = head("ICEX");
            NmceHeader = head("NMCE");
            // The out name is assigned inside the call, so the caller receives the name of the
            // file just written.
            WriteExportFile(tcXmlmarginfile = "Margin" + day + ".txt", t, "|", false);
            return ToZipFile(t);
        }

        /// <summary>Breakup lines "client|exchange|margin".</summary>
        public bool globalmarginsave(DateTime tdTransactiondate, string tcXmlmarginfile, string tcMarginbreakupXmlfile)
        {
            // Field 1 is the client and field 3 the amount, summed over that client's lines:
            // C01|NSE|100 and C01|MCX|50 store 150. An existing row for the client and date is
            // overwritten, not added to.
            ExecuteNonQuery("insert into clientmargin select :firm, split_part(l, '|', 1), :d, sum(cast(split_part(l, '|', 3) as numeric))" + FileRows + " group by 2 " +
                "on conflict (firmnumber, clientcode, margindate) do update set marginamount = excluded.marginamount", Param(":firm", User.FirmNumber), Param(":d", tdTransactiondate.Date), Param(":l", FileText(tcXmlmarginfile)));
            // Deleting the whole date first makes a rerun replace the breakup instead of
            // duplicating it. Both statements are sent in one command.
            ExecuteNonQuery("delete from marginbreakup where firmnumber = :firm and margindate = :d; insert into marginbreakup select :firm, :d, split_part(l, '|', 1), split_part(l, '|', 2), " +
                "cast(split_part(l, '|', 3) as numeric)" + FileRows, Param(":firm", User.FirmNumber), Param(":d", tdTransactiondate.Date), Param(":l", FileText(tcMarginbreakupXmlfile)));
            return true;
        }

        /// <summary>
        /// A pledge is valued at the latest cash-segment trade rate on or before the market date.
        /// On the same day the higher trade id wins, and a scrip that never traded is valued at 0.
        /// The text ends with "and " so the caller can append its condition.
        /// </summary>
        const string PledgeSql = "select clientcode, scripcode, quantity, quantity * coalesce((select rate from trades where scripcode = p.scripcode and segment = 'CM' and tradedate <= :mkt order by tradedate desc, " +
            "tradeid desc limit 1), 0) stockvalue from pledgestock p where firmnumber = :firm and ";

        DataTable Pledges(string where, DateTime market)
        {
            return GetDataTable(PledgeSql + where, Param(":firm", User.FirmNumber), Param(":mkt", market.Date));
        }

        /// <summary>Shortfall = margin + ledger - pledged stock.</summary>
        public clsZipFile globalposmargincalc(DateTime tdMarketdate, int tnDatasessionid, string tcNsefocode, string tcMcxcurcode, string tcNsecurcode, string tcBsefocode, DateTime tdIllstartdate, DateTime tdTransactiondate, DateTime tdFinancedate, int tnSettlement, string tcBackend, int tnBenstocks, int tnLasPoastock, DateTime tdPoadate, DateTime tdBentopooldate, DateTime tdBentopoolenddate, string tcXmlmarginfile, int tnEnablerules, string tcFilepath, int tnPoamovement, string tcMcxfocode, int tnEntireclients, string tcBsecurcode, int tnClearbalance, int tnMasterstockposition, int tnBentopoolactualcr, DateTime tdMtmfinancedate, string tcMcxcomexchange, string tcNcdexcomexchange, string tcNmceexchange, int tnApplybouncedebit, DateTime tdMargincrdate, out string CsvFileName, out clsZipFile mPOAStock, out clsZipFile mCollateralII, out clsZipFile mBentoClient, out clsZipFile mCollateral, out clsZipFile mDemat, out string vXmlFileName, int tnIgnorespan, int tnFamilymargincredit, int tnPersonalpoastocks, int tnExcludecashmargin, DateTime tdMargincr1date, int tnNetMtmcredit, int tnExcludeSebimtf, string tcIcexexchangecode, DateTime tdTplus1date, int tnApplyCommoditylogic, string tcBsecomexchange, string tcNsecomexchange, int tnIgnorecusaaccount, string tcBsecashexchange, string tcNsecashexchange, int tnPledgeinvocation, DateTime tdMtmplus2financedate, int tnIncludet1credit, DateTime tdTranminus2date, DateTime tdTranminus1date, DateTime tdTranminus3date, int tnFullEarlypayincredit, int tnExcludefomargin, int tnIgnoremarginbenefit, int tnMtf20percentbenefit, int tnIncludeEPNReversal, int tnEPN80Benefit, string tcNseexchange, string tcNsecurexchange, string tcMcxcurexchange, string tcBsefexchange, string tcMcxcapexchange, string tcBsecurexchange, string tcNcdexexchange, string tcIcexexchange, int tnSnapshotpeakcalc)
        {
            // Ledger is the sum of the client's entries up to the finance date, leaving out
            // bounced entries when tnClearbalance is nonzero. Margin is the amount stored for
            // exactly the transaction date, else 0, and stock counts only pledges that are not
            // unmarked. Shortfall is not floored: margin 1000, ledger 200 and stock 500 give 700,
            // while stock 1500 gives -300. Unless tnEntireclients is 1, only clients with a
            // non-zero margin are kept.
            DataTable rows = GetDataTable("with p as (" + PledgeSql + "not unmarked), s as (select clientcode, (select coalesce(sum(amount), 0) from ledger where firmnumber = :firm and clientcode = c.clientcode " +
                "and voucherdate <= :fin and (:clear = 0 or not bounced)) ledger, coalesce((select marginamount from clientmargin where firmnumber = :firm and clientcode = c.clientcode and margindate = :d), 0) margin, " +
                "(select coalesce(sum(stockvalue), 0) from p where clientcode = c.clientcode) stock from clientmaster c where firmnumber = :firm) " +
                "select *, margin + ledger - stock shortfall from s where :all = 1 or margin <> 0 order by 1", Param(":firm", User.FirmNumber), Param(":mkt", tdMarketdate.Date),
                Param(":fin", tdFinancedate.Date), Param(":clear", tnClearbalance), Param(":d", tdTransactiondate.Date), Param(":all", tnEntireclients));
            // These three pledge tables overlap: an unmarked pledge outside the margin account
            // appears in both the second and the third.
            mCollateral = ToZipFile(Pledges("marginaccount and not unmarked", tdMarketdate));
            mCollateralII = ToZipFile(Pledges("unmarked", tdMarketdate));
            mPOAStock = ToZipFile(Pledges("not marginaccount", tdMarketdate));
            mBentoClient = tnBenstocks == 1 ? ToZipFile(GetDataTable("select clientcode, dpid, dpcode from beneficiarymaster where firmnumber = :firm and clientcode is not null", Param(":firm", User.FirmNumber))) : null;
            // Net holding per client and scrip up to the transaction date, where inward ('I') adds
            // and any other trantype subtracts.
            mDemat = ToZipFile(GetDataTable("select clientcode, scripcode, sum(case trantype when 'I' then quantity else -quantity end) quantity from dematinout where firmnumber = :firm " +
                "and transdate <= :d group by 1, 2", Param(":firm", User.FirmNumber), Param(":d", tdTransactiondate.Date)));
            WriteExportFile(CsvFileName = "GlobalPosMargin" + tdTransactiondate.ToString("ddMMyyyy") + ".csv", rows, ",", true);
            rows.WriteXml(getDownloadPath(vXmlFileName = Path.ChangeExtension(CsvFileName, ".xml")));
            return ToZipFile(rows);
        }

        /// <summary>From each exchange's XML file, else its MTM file rows.</summary>
        public clsZipFile marginexport(string tcMtmrepxmlfile, string tcNsefoxmlfile, string tcNsecurxmlfile, string tcMcxcurxmlfile, string tcBsefxmlfile, string tcMcxfoxmlfile, string tcNsemarginfile, string tcNsecurmarginfile, string tcMcxcurmarginfile, string tcBsefmarginfile, string tcNseexchange, string tcNsecurexchange, string tcMcxcurexchange, string tcBsefexchange, DateTime tdTransactiondate, string tcMcxcapexchange, string tcMcxcapmarginfile, int tnDatasessionid, string tcFilepath, string tcBackend, string tcBsecurxmlfile, string tcBsecurcode, string tcBsecurmarginfile, string tcMcxcomexchange, string tcMcxcommarginfile, string tcMcxcomxmlfile, string tcNcdexexchange, string tcNcdexmarginfile, string tcNcdexxmlfile, string tcNmceexchange, string tcNmceexchangefile, string tcNmcexmlfile, string NcdxHeader, string tcIcexexchange, string tcIcexexchangefile, string Icexheader, string NmceHeader, int tnEntireclients, int tnSettlement, int tnIncludecollformtm, string tcNsecomexchange, string tcNsecomexchangefile, string tcBsecomexchange, string tcBsecomexchangefile, string tcNsecashexchange, string tcNsecashexchangefile, string tcBsecashexchange, string tcBsecashexchangefile, int tnCommonfileformat, int tnMarginbasedpeak, string tcNse12marginfile, int tnSnapshotpeakcalc)
        {
            // The values come in groups of four per exchange: exchange code, XML upload, output
            // margin file and header line. The loop steps by four, so every group must keep all
            // four slots, left empty where unused.
            string[] jobs = { tcNseexchange, tcNsefoxmlfile, tcNsemarginfile, "", tcNsecurexchange, tcNsecurxmlfile, tcNsecurmarginfile, "", tcMcxcurexchange, tcMcxcurxmlfile, tcMcxcurmarginfile, "",
                tcBsefexchange, tcBsefxmlfile, tcBsefmarginfile, "", tcMcxcapexchange, tcMcxfoxmlfile, tcMcxcapmarginfile, "", tcBsecurcode, tcBsecurxmlfile, tcBsecurmarginfile, "",
                tcMcxcomexchange, tcMcxcomxmlfile, tcMcxcommarginfile, "", tcNcdexexchange, tcNcdexxmlfile, tcNcdexmarginfile, NcdxHeader, tcNmceexchange, tcNmcexmlfile, tcNmceexchangefile, NmceHeader,
                tcIcexexchange, "", tcIcexexchangefile, Icexheader, tcNsecomexchange, "", tcNsecomexchangefile, "", tcBsecomexchange, "", tcBsecomexchangefile, "",
                tcNsecashexchange, "", tcNsecashexchangefile, "", tcBsecashexchange, "", tcBsecashexchangefile, "" };
            // MTM rows are read once and shared. With no MTM file the list is empty, so an
            // exchange without an XML file gets only its header line, if it has one.
            List<string[]> mtm = string.IsNullOrWhiteSpace(tcMtmrepxmlfile) ? new List<string[]>() : ReadUpload(tcMtmrepxmlfile);
            var files = new List<getExchangemaster>();
            for (int i = 0; i < jobs.Length; i += 4)
                if (!string.IsNullOrWhiteSpace(jobs[i]) && !string.IsNullOrWhiteSpace(jobs[i + 2]))
                {
                    string x = jobs[i], name = SafeFileName(jobs[i + 2], x);
                    // Without an XML file, MTM rows whose second field is the exchange code supply
                    // their first and third fields; otherwise the XML upload's first two fields
                    // are used. Each line is the date, the first field, the exchange when
                    // tnCommonfileformat is 1, then the second field. For example, client C01 with
                    // 250 on NSE gives "dd/MM/yyyy,C01,NSE,250".
                    var lines = (string.IsNullOrWhiteSpace(jobs[i + 1]) ? mtm.Where(f => f[1] == x).Select(f => new[] { f[0], f[2] }) : ReadUpload(jobs[i + 1]))
                        .Select(f => tdTransactiondate.ToString("dd/MM/yyyy") + "," + f[0] + (tnCommonfileformat == 1 ? "," + x : "") + "," + f[1]);
                    // A non-empty header goes first, and any existing file of the same name is
                    // overwritten.
                    File.WriteAllLines(getDownloadPath(name), (string.IsNullOrEmpty(jobs[i + 3]) ? lines : lines.Prepend(jobs[i + 3])).ToArray());
                    files.Add(new getExchangemaster { EXCHANGECODE = x, FILENAME = name });
                }
            return ToZipFile(files);
        }

        public clsZipFile GetExchangeDetails(DateTime ldTranDate, string OptionName)
        {
            // Returns the distinct exchange and book type pairs of settlements whose start-to-end
            // range covers the date.
            return ToZipFile(GetList<getExchangemaster>("select distinct exchangecode, booktypecode from settlementmaster where firmnumber = :firm and :d between startdate and enddate order by 1, 2", Param(":firm", User.FirmNumber), Param(":d", ldTranDate.Date)));
        }

        public clsZipFile getExchangefilename(List<getExchangemaster> lolist, DateTime tdTransactiondate, string tcFileType, string tcBooktypecode, string tcBankcode, string tcBankfileformat)
        {
            // Sets each entry's FILENAME in place. The non-blank parts among file type, exchange,
            // book type (the entry's own, else tcBooktypecode), bank code and date are joined with
            // "_". The extension is tcBankfileformat trimmed and lower-cased, or txt when blank.
            // For example, MRG, NSE, N, no bank and " CSV" give MRG_NSE_N_ddMMyyyy.csv.
            foreach (getExchangemaster e in lolist)
                e.FILENAME = string.Join("_", new[] { tcFileType, e.EXCHANGECODE, e.BOOKTYPECODE ?? tcBooktypecode, tcBankcode, tdTransactiondate.ToString("ddMMyyyy") }.Where(s => !string.IsNullOrWhiteSpace(s)))
                    + "." + (string.IsNullOrWhiteSpace(tcBankfileformat) ? "txt" : tcBankfileformat.Trim().ToLower());
            return ToZipFile(lolist);
        }
    }
}
