/*
 * Exports trades and ledger balances to files and imports the bank's responses into the ledger.
 * UpExportToPMS writes a group's trades for an exchange and segment between two dates given as
 * day-first text. UpGetFinacle nets ledger amounts per client and bank account. UpExportFinacle
 * decompresses that result and splits it into debit and credit files. ImportFinacleresponce posts
 * successful response lines to the ledger and reports failed ones. It skips file names recorded
 * through InsertFinrespfilerecord. Borrowed funds are read and upserted per date.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    public class bllExportToPMS : bllBase
    {
        public bllExportToPMS(modUser user) : base(user) { }

        /// <summary>
        /// Parses with the en-GB culture, so the day comes before the month; unparsable text
        /// throws.
        /// </summary>
        static DateTime Day(string text) => DateTime.Parse(text, new System.Globalization.CultureInfo("en-GB"));

        public clsZipFile SelectInvestorSegment()
        {
            // Unions the firm's investor groups with all exchanges (not filtered by firm) under
            // the columns code and name.
            return ToZipFile(GetDataTable("select groupid code, groupname as name from investorgroup where firmnumber = :firm union all select exchangecode, segment from exchangemaster", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile UpExportToPMS(string InvestorGroup, string Exchange, string Segment, string FromDate, string ToDate, out string ocResult, out string ocFilename)
        {
            // Restricts the export to trades of clients in the investor group, kept in tradeid
            // order.
            DataTable rows = GetDataTable(@"select tradedate, clientcode, scripcode, quantity, rate, brokerage from trades join clientmaster using (firmnumber, clientcode)
 where firmnumber = :firm and groupcode = :g and exchangecode = :ex and segment = :seg and tradedate between :d1 and :d2 order by tradeid", Param(":firm", User.FirmNumber),
                Param(":g", InvestorGroup), Param(":ex", Exchange), Param(":seg", Segment), Param(":d1", Day(FromDate)), Param(":d2", Day(ToDate)));
            // ocFilename stays null when WriteReportFile returns null.
            ocFilename = WriteReportFile(rows, "PMS_" + InvestorGroup + ".csv", "", null)?.ZipName;
            ocResult = rows.Rows.Count + " trades exported";
            return ToZipFile(rows);
        }

        /// <summary>tcIgnoreOwnClient Y: no pro clients (operatorprofile).</summary>
        public clsZipFile UpGetFinacle(string Exchange, string TranDate, string ExpTranDate, string tcIgnoreOwnClient, string tcIgnoreExpiry, out string ocResult)
        {
            // line is "bankaccount|abs(net)|clientcode", while the amount column keeps the sign.
            // Because AND binds tighter than OR, the expiry date is included only when
            // tcIgnoreExpiry is not Y. With tcIgnoreOwnClient Y, pro client codes are excluded.
            // Clients netting to zero are dropped.
            DataTable rows = GetDataTable(@"select clientcode, sum(amount) amount, bankaccount || '|' || abs(sum(amount)) || '|' || clientcode line from ledger join clientmaster using (firmnumber, clientcode)
 where firmnumber = :firm and exchangecode = :ex and (voucherdate = :d or voucherdate = :e and :ie <> 'Y') and (:io <> 'Y' or clientcode not in (select proclientcode from operatorprofile))
 group by 1, bankaccount having sum(amount) <> 0 order by 1", Param(":firm", User.FirmNumber), Param(":ex", Exchange), Param(":d", Day(TranDate)), Param(":e", Day(ExpTranDate)),
                Param(":ie", tcIgnoreExpiry ?? ""), Param(":io", tcIgnoreOwnClient ?? ""));
            ocResult = rows.Rows.Count + " rows";
            return ToZipFile(rows);
        }

        public clsZipFile UpExportFinacle(string Exchange, string TranDate, string ExpTranDate, string tcIgnoreOwnClient, string tcIgnoreExpiry, out string ocResult, out string ocFilename1, out string ocFilename2)
        {
            clsZipFile zip = UpGetFinacle(Exchange, TranDate, ExpTranDate, tcIgnoreOwnClient, tcIgnoreExpiry, out ocResult);
            // Reads the zip that ToZipFile produced back from the download folder and decompresses
            // it, instead of querying again. A null zip yields no rows, so both files are still
            // written, empty.
            DataRow[] rows = zip == null ? new DataRow[0] : Compressor.DecompExecute<DataTable>(File.ReadAllBytes(getDownloadPath(zip.ZipName)), "").Select();
            ocFilename1 = "FinacleDR" + Exchange + ".txt";
            ocFilename2 = "FinacleCR" + Exchange + ".txt";
            // Positive nets go to the DR file and negative ones to the CR file. For example, -500
            // goes to CR with 500 in its line.
            File.WriteAllLines(getDownloadPath(ocFilename1), rows.Where(r => (decimal)r["amount"] > 0).Select(r => (string)r["line"]));
            File.WriteAllLines(getDownloadPath(ocFilename2), rows.Where(r => (decimal)r["amount"] < 0).Select(r => (string)r["line"]));
            return zip;
        }

        /// <summary>Lines "client|amount|status"; recorded files are skipped.</summary>
        public clsZipFile ImportFinacleresponce(string tcDebitfile, string tcCreditfile, string tcRecSeriescode, string tcPayseriescode, string tcExchange, out clsZipFile tcFailurefilename)
        {
            // The FROM/WHERE fragment shared by both queries. Debit-file rows are tagged R with
            // the receipt series and sign -1, and credit-file rows are tagged P with the pay
            // series and sign 1. Files already recorded are skipped. The fragment ends in
            // upper(f[3]) so that each caller appends its own status test.
            string lines = @" from (select 'R' t, :rs s, -1 sg, :dn fn, * from uploadrows(:d) union all select 'P', :ps, 1, :cn, * from uploadrows(:c)) u
 where fn not in (select filename from finacleresponse where firmnumber = :firm) and upper(f[3])";
            // A factory is used so that each of the two queries gets its own fresh parameter array
            // with the same values.
            Func<Oracle.ManagedDataAccess.Client.OracleParameter[]> binds = () => new[] { Param(":rs", tcRecSeriescode), Param(":ps", tcPayseriescode), Param(":dn", tcDebitfile),
                Param(":cn", tcCreditfile), Param(":d", FileText(tcDebitfile)), Param(":c", FileText(tcCreditfile)),
                Param(":firm", User.FirmNumber), Param(":ex", tcExchange) };
            // Lines whose status is anything but S go to the failure report.
            tcFailurefilename = WriteReportFile(GetDataTable("select fn, array_to_string(f, '|') line" + lines + " <> 'S'", binds()), "FinacleFailure.csv", "", null);
            // S lines become ledger entries with voucher number series/n. A debit line of 500
            // posts -500 and a credit line posts +500. The file is not recorded here, so
            // re-importing it before InsertFinrespfilerecord runs posts it again.
            return ToZipFile(GetDataTable(@"insert into ledger (firmnumber, voucherno, vouchertype, voucherdate, clientcode, exchangecode, amount)
 select :firm, s || '/' || n, t, current_date, f[1], :ex, sg * abs(cast(f[2] as numeric))" + lines + " = 'S' returning voucherno, clientcode, amount", binds()));
        }

        public string InsertFinrespfilerecord(string tcFilename, bool tlInsert)
        {
            // Inserting a name that is already recorded does nothing. Outcome receives A or D and
            // the affected row count.
            return Outcome("Response file", tlInsert ? 'A' : 'D', ExecuteNonQuery(tlInsert ? "insert into finacleresponse values (:firm, :f) on conflict do nothing"
                : "delete from finacleresponse where firmnumber = :firm and filename = :f", Param(":firm", User.FirmNumber), Param(":f", tcFilename)));
        }

        public clsZipFile GetBorrowedFund(DateTime tdTranDate)
        {
            return ToZipFile(GetDataTable("select * from borrowedfund where firmnumber = :firm and funddate = :d", Param(":firm", User.FirmNumber), Param(":d", tdTranDate)));
        }

        public string UpdateBorrowedFund(Double tnBorrowFund, DateTime tdTranDate)
        {
            // Keeps one borrowed-fund amount per firm and date; saving again overwrites it.
            ExecuteNonQuery("insert into borrowedfund values (:firm, :d, :amt) on conflict (firmnumber, funddate) do update set amount = :amt", Param(":firm", User.FirmNumber), Param(":d", tdTranDate), Param(":amt", tnBorrowFund));
            return "Borrowed fund saved";
        }
    }
}
