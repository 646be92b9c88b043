/*
 * Prepares custodial delivery requests from trades and uploads. Sales lists sold quantities per
 * client, scrip and exchange against holdings and ledger balance, for POA or non-POA clients.
 * Uploaded lines are saved as dpinstruction rows through Save. Offers reads the day's offers for
 * sale back, for display and export. Non-POA requests with status R count as blocked funds.
 */
using System;
using System.Linq;
using Model;

namespace BLL.DayToDay.Demat_Stock_Transfer
{
    /// <summary>dpinstruction kinds Q (POA), N (non-POA; blocks quantity × rate), S (offer for sale). A blank or null exchange means all.</summary>
    public class bllCustodialTradesPOARequest : bllBase
    {
        public bllCustodialTradesPOARequest(modUser user) : base(user)
        {
        }

        /// <summary>
        /// A new parameter object is built on each read, so every query gets its own.
        /// </summary>
        Oracle.ManagedDataAccess.Client.OracleParameter Firm => Param(":firm", User?.FirmNumber);

        public clsZipFile CheckLedgerBalance(string cClientCode, bool IsCheckLedgerBalance, string cOptionType)
        {
            // Casting the flag to int gives 0 or 1, so an unchecked balance reads 0. One row comes
            // back with the client, the balance and the blocked amount.
            return ToZipFile(GetDataTable("select :cl as clientcode, (select coalesce(sum(amount), 0) * :chk::int from ledger where firmnumber = :firm and clientcode = :cl) as balance, " +
                "(select coalesce(sum(quantity * rate), 0) from dpinstruction where firmnumber = :firm and clientcode = :cl and kind = 'N' and status = 'R') as blocked",
                Param(":chk", IsCheckLedgerBalance), Firm, Param(":cl", cClientCode)));
        }

        public clsZipFile GetExchangeList(string mFilterString, string vOptionType)
        {
            // Matches exchange codes that start with the trimmed filter.
            return ToZipFile(GetDataTable("select * from exchangemaster where exchangecode ilike :f || '%' order by 1", Param(":f", mFilterString?.Trim())));
        }

        public clsZipFile GetNonPOABlockFunds()
        {
            return ToZipFile(GetDataTable("select clientcode, sum(quantity * rate) as blocked from dpinstruction where firmnumber = :firm and kind = 'N' and status = 'R' group by 1 order by 1",
                Firm));
        }

        public clsZipFile OfferForSellExport(DateTime dPOADate, string cScripfilter, string vExchangeCode, string vExchangeOperation, out clsZipFile ExportDataView)
        {
            var rows = Offers(dPOADate, cScripfilter, vExchangeCode);
            ExportDataView = ToZipFile(rows);
            // The file is named OFS_ plus the trimmed exchange and the date as _yyyyMMdd, with
            // OFS.csv as the given name. The same rows come back in ExportDataView.
            return WriteReportFile(rows, "OFS_" + vExchangeCode?.Trim() + dPOADate.ToString("_yyyyMMdd") + ".csv", "OFS.csv", null);
        }

        System.Data.DataTable Offers(DateTime date, string scrips, string exchange)
        {
            // A blank or whitespace exchange matches all, since trimming makes it ''. scrips is a
            // comma list.
            return GetDataTable("select clientcode, scripcode, exchangecode, quantity, rate from dpinstruction where firmnumber = :firm and kind = 'S' and requestdate = :d " +
                "and trim(:ex) in ('', exchangecode) and (:sc = '' or scripcode = any(string_to_array(:sc, ','))) order by instructionid",
                Firm, Param(":d", date.Date), Param(":ex", exchange ?? ""), Param(":sc", scrips ?? ""));
        }

        public clsZipFile getCompanyList(int tnAngleselection, string tcMainstring, string tcSubstring, DateTime tdTransactiondate)
        {
            // Only scrips the firm traded that day are listed. Angle 1 matches the code's prefix,
            // any other angle the name's prefix, and the substring must also appear in the name.
            return ToZipFile(GetDataTable("select * from scripmaster where scripcode in (select scripcode from trades where firmnumber = :firm and tradedate = :d) " +
                "and (case when :a = 1 then scripcode else scripname end) ilike :m || '%' and scripname ilike '%' || :s || '%' order by 1",
                Firm, Param(":d", tdTransactiondate.Date), Param(":a", tnAngleselection), Param(":m", tcMainstring ?? ""), Param(":s", tcSubstring ?? "")));
        }

        public clsZipFile getCustodialTradesNonPOARequest(DateTime dPOADate, string cClientFilter, string cScripFilter, DateTime tdFinanceDate, string OptionName, string vExchangeCode)
        {
            // Non-POA covers one day and an optional client list, with pledges excluded.
            return Sales(false, dPOADate, dPOADate, cClientFilter ?? "", cScripFilter, tdFinanceDate, vExchangeCode, 0);
        }

        public clsZipFile getCustodialTradesPOARequest(DateTime dPOADate, string cScripfilter, DateTime tdFinancedate, string cCutOffTime, string OptionName, DateTime? dEndDate, string vExchangeCode, int tnIncludePledgestocks)
        {
            // POA runs from dPOADate to dEndDate (the same day when null), covers all POA clients,
            // and counts pledges according to tnIncludePledgestocks.
            return Sales(true, dPOADate, dEndDate ?? dPOADate, "", cScripfilter, tdFinancedate, vExchangeCode, tnIncludePledgestocks);
        }

        clsZipFile Sales(bool poa, DateTime start, DateTime end, string clients, string scrips, DateTime financeDate, string exchange, int withPledged)
        {
            // Only sales (negative quantity) count, so soldqty is positive. heldqty is demat in
            // minus out up to the end date, plus unreleased pledges when :pl is 1: in 100, out 30
            // and pledged 20 give 90. The ledger balance runs to the finance date.
            return ToZipFile(GetDataTable(@"select clientcode, scripcode, exchangecode, -sum(quantity) as soldqty,
       (select coalesce(sum(case trantype when 'I' then quantity else -quantity end), 0) from dematinout where firmnumber = :firm and clientcode = t.clientcode and scripcode = t.scripcode and transdate <= :ed)
       + :pl * (select coalesce(sum(quantity), 0) from pledgestock where firmnumber = :firm and clientcode = t.clientcode and scripcode = t.scripcode and not unmarked) as heldqty,
       (select coalesce(sum(amount), 0) from ledger where firmnumber = :firm and clientcode = t.clientcode and voucherdate <= :fd) as ledgerbalance
  from trades t where firmnumber = :firm and quantity < 0 and tradedate between :sd and :ed and trim(:ex) in ('', exchangecode)
   and clientcode in (select clientcode from clientmaster where firmnumber = :firm and poa = :poa and (:cl = '' or clientcode = any(string_to_array(:cl, ','))))
   and (:sc = '' or scripcode = any(string_to_array(:sc, ','))) group by 1, 2, 3 order by 1, 2, 3",
                Firm, Param(":ed", end.Date), Param(":pl", withPledged), Param(":fd", financeDate.Date), Param(":sd", start.Date), Param(":ex", exchange ?? ""),
                Param(":poa", poa), Param(":cl", clients), Param(":sc", scrips ?? "")));
        }

        /// <summary>Lines "client|scrip|exchange|quantity|rate".</summary>
        public string setCustodialTradesPOARequest(string tcPoaxmlfile, DateTime tdPoadate, DateTime? dEndDate, string cCutOffTime, bool IsNonPOA)
        {
            // Save returns the rows inserted per line, so three lines give "3 non-POA request(s)
            // saved". The execution date is the end date, or the request date when there is none.
            return ReadUpload(tcPoaxmlfile).Sum(f => Save(IsNonPOA ? "N" : "Q", f, tdPoadate, dEndDate ?? tdPoadate)) + (IsNonPOA ? " non-POA" : " POA") + " request(s) saved";
        }

        /// <summary>Lines "client|scrip|quantity|rate"; the date's offers on the exchange.</summary>
        public clsZipFile setOfferForSaleRequest(string tcPoaxmlfile, DateTime tdPoadate, string vExchangeCode, string vOptionType)
        {
            // Each line needs four fields. The exchange is put third so that the array has the
            // five-field shape Save reads.
            foreach (string[] f in ReadUpload(tcPoaxmlfile))
                Save("S", new[] { f[0], f[1], vExchangeCode, f[2], f[3] }, tdPoadate, tdPoadate);
            // Returns all of the date's offers on the exchange, including ones saved earlier.
            return ToZipFile(Offers(tdPoadate, "", vExchangeCode));
        }

        int Save(string kind, string[] f, DateTime date, DateTime executionDate)
        {
            // The fields are joined with '|' and split again in SQL, where arrays start at 1. So
            // f[1] is the client, f[4] and f[5] must parse as numbers, and fields past the fifth
            // are ignored.
            return ExecuteNonQuery("insert into dpinstruction (firmnumber, kind, clientcode, scripcode, exchangecode, quantity, rate, requestdate, executiondate) " +
                "select :firm, :k, f[1], f[2], f[3], f[4]::numeric, f[5]::numeric, :d, :xd from string_to_array(:f, '|') f", Firm, Param(":k", kind),
                Param(":f", string.Join("|", f)), Param(":d", date.Date), Param(":xd", executionDate.Date));
        }
    }
}
