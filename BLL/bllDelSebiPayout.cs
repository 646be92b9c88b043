/*
 * Serves the exchange file jobs of the demat and payout screens. It reads SEBI MTF lines and books
 * SEBI payouts into dematinout. It upserts scrip issue sizes, sets F&O contract multipliers and
 * stores two setup flags. It books funds-transfer vouchers into the ledger and totals GST per
 * client. Uploaded files go to SQL as text, and the uploadrows fields are matched against
 * scripmaster, clientmaster or clientdpaccount, so only lines with known codes are saved. Each
 * method runs on its own against the user's firm and, where used, financial year, with no shared
 * state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>
    /// Each query is scoped by the firm (and for ledger and setup rows the financial year) of the
    /// modUser passed to the constructor.
    /// </summary>
    public class bllDelSebiPayout : bllBase
    {
        public bllDelSebiPayout(modUser user) : base(user)
        {
        }

        /// <summary>The MTF file's lines (operation|client|scrip|quantity) of the operation, for the exchange's scrips; lcError names the clients not found.</summary>
        public clsZipFile GetSebiMtfdata(string tcExchange, string tcfilename, string tcOperation, ref string lcError)
        {
            // Fields f[1] to f[4] follow the operation|client|scrip|quantity layout. The inner
            // join to scripmaster drops lines whose scrip is not on the exchange. The left join to
            // clientmaster keeps lines whose client is unknown, with a null name. The operation is
            // compared case-insensitively, and rows keep their upload order through n.
            DataTable rows = GetDataTable(@"select f[2] clientcode, c.clientname, f[3] scripcode, s.scripname, CAST(f[4] AS numeric) quantity from uploadrows(:f) u
 join scripmaster s on s.scripcode = f[3] and s.exchangecode = :ex left join clientmaster c on c.firmnumber = :firm and c.clientcode = f[2]
 where upper(f[1]) = upper(:op) order by n", Param(":f", FileText(tcfilename)), Param(":ex", tcExchange ?? ""), Param(":firm", User.FirmNumber), Param(":op", tcOperation ?? ""));
            // DataTable.Select filters the unknown-client rows, which stay in the returned table.
            // Two unknown codes A1 and B2 give "Client A1 not found, Client B2 not found"; with
            // none, lcError becomes an empty string.
            lcError = string.Join(", ", rows.Select("clientname is null").Select(r => "Client " + r["clientcode"] + " not found"));
            // The rows returned include the unknown-client lines named in lcError.
            return ToZipFile(rows);
        }

        /// <summary>Books the SEBI payout as the client's demat payout (dematinout, source SEBI).</summary>
        public string InsertSebiPayout(DelSebiPayout listSeb)
        {
            // When MissingClient returns a message, the ?? returns it as the result and the insert
            // is not run. Otherwise the affected-row count is suffixed, giving "1 SEBI payout
            // saved". Only the date part of PayoutDate is stored, and the row is an out ('O')
            // movement.
            return MissingClient(listSeb.ClientCode) ?? ExecuteNonQuery(@"insert into dematinout (firmnumber, exchangecode, booktypecode, settlementno, transdate, clientcode, scripcode, trantype, quantity, source)
 values (:firm, :ex, :bt, :st, :d, :c, :s, 'O', :q, 'SEBI')", Param(":firm", User.FirmNumber), Param(":ex", listSeb.ExchangeCode ?? ""), Param(":bt", listSeb.BookTypeCode ?? ""),
                Param(":st", listSeb.SettlementNo), Param(":d", listSeb.PayoutDate.Date), Param(":c", listSeb.ClientCode), Param(":s", listSeb.ScripCode ?? ""), Param(":q", listSeb.Quantity)) + " SEBI payout saved";
        }

        /// <summary>Saves the issue sizes of the exchange's scrips (others left out), noting the file; the rows saved.</summary>
        public clsZipFile CompanyIssueDetails(List<ScripIssueSizeSC> lstCompIssueDet, string tcExchangeCode, string tcMainfilename, long lnFilesize)
        {
            // Each list item becomes a "scrip|size" line, formatted with the invariant culture so
            // 1500.5 is written as "1500.5" whatever the server locale, which CAST AS numeric can
            // read. The join to scripmaster skips scrips of other exchanges. An existing
            // (exchange, scrip) row has its size and file name and size overwritten rather than
            // duplicated. RETURNING yields one row per scrip inserted or updated.
            return ToZipFile(GetDataTable(@"insert into scripissuesize select s.exchangecode, s.scripcode, CAST(f[2] AS numeric), :fn, :sz from uploadrows(:f)
 join scripmaster s on s.scripcode = f[1] and s.exchangecode = :ex on conflict (exchangecode, scripcode) do update set issuesize = excluded.issuesize, filename = :fn, filesize = :sz
 returning scripcode, issuesize", Param(":f", string.Join("\n", lstCompIssueDet.Select(r => r.ScripCode + "|" + r.IssueSize.ToString(CultureInfo.InvariantCulture)))), Param(":ex", tcExchangeCode ?? ""), Param(":fn", tcMainfilename ?? ""), Param(":sz", lnFilesize)));
        }

        /// <summary>As CompanyIssueDetails, from the file's "scrip|issue size" lines.</summary>
        public clsZipFile companyIssueSizeforNSE(string tcfilename, string tcExchangeCode, string tcMainfilename, long lnFilesize)
        {
            // ReadUpload gives zero-based field arrays, so f[0] is the scrip and f[1] the size.
            // decimal.Parse with the invariant culture throws on a size like "1,500.5" or a
            // missing field. That happens while the list is built, so nothing is saved for the
            // file.
            return CompanyIssueDetails(ReadUpload(tcfilename).Select(f => new ScripIssueSizeSC { ScripCode = f[0], IssueSize = decimal.Parse(f[1], CultureInfo.InvariantCulture) }).ToList(), tcExchangeCode, tcMainfilename, lnFilesize);
        }

        public clsZipFile FOGetExchList()
        {
            return ToZipFile(GetDataTable("select exchangecode, exchangename from exchangemaster where segment = 'FO' order by 1"));
        }

        /// <summary>Sets the multiplier of the exchange's contracts from the file's "internal code|multiplier" lines; loZipData the contracts changed.</summary>
        public string GetFOContractMultiplier(string tcfilename, string tcExchangecode, out clsZipFile loZipData)
        {
            // The UPDATE … FROM pairs each uploaded line with the contract of the same internal
            // code on the exchange. Codes not found change nothing, and a multiplier that is not
            // an integer makes the CAST fail.
            DataTable rows = GetDataTable(@"update derivativemaster set multiplier = CAST(f[2] AS integer) from uploadrows(:f) where internalcode = f[1] and exchangecode = :ex
 returning internalcode, scripname, multiplier", Param(":f", FileText(tcfilename)), Param(":ex", tcExchangecode ?? ""));
            loZipData = ToZipFile(rows);
            // The count is the number of RETURNING rows, i.e. contracts actually updated. With 10
            // lines of which 8 match, the result is "8 contract multipliers updated".
            return rows.Rows.Count + " contract multipliers updated";
        }

        public string UpdateFirmName(string tcoldfirmname, string tcnewfirmname)
        {
            // Every multicompany row with the old name is renamed. The affected-row count goes to
            // Outcome together with the label and 'E'.
            return Outcome("Firm " + tcoldfirmname, 'E', ExecuteNonQuery("update multicompany set firmname = :nw where firmname = :old", Param(":nw", tcnewfirmname), Param(":old", tcoldfirmname ?? "")));
        }

        public string[] RoleCheck(out string[] RoleButton, string tcOptionType)
        {
            // The same array is put in the out parameter and returned.
            return RoleButton = RoleButtons(tcOptionType);
        }

        /// <summary>The firm's active clients registered on the exchange (clientmaster.segments).</summary>
        public clsZipFile GetClientAnnexure(string tcExchange)
        {
            // segments is a comma list, so exchange NSE matches "BSE,NSE" but not "NSEFO".
            // Inactive clients are left out.
            return ToZipFile(GetDataTable(@"select clientcode, clientname, pan, mobileno, email, address, city, state, pincode from clientmaster
 where firmnumber = :firm and active and :ex = any(string_to_array(segments, ',')) order by 1", Param(":firm", User.FirmNumber), Param(":ex", tcExchange ?? "")));
        }

        /// <summary>Saves the flags as the firm's setup parameters CHECKACCOUNTGROUP and CHECKACCOUNT of the year; what it saved.</summary>
        public string UpdateCheckSQL(int CheckAccountGroup, int CheckAccount)
        {
            // Both flags are written as text in one upsert, keyed on firm, year and parameter
            // name, so calling again overwrites rather than duplicates. Flags 1 and 0 give
            // "CHECKACCOUNTGROUP 1, CHECKACCOUNT 0", in the order RETURNING yields the rows.
            return string.Join(", ", GetDataTable(@"insert into setupparameters select :firm, :fy, n, v from (values ('CHECKACCOUNTGROUP', :g), ('CHECKACCOUNT', :a)) x(n, v)
 on conflict (firmnumber, financialyear, parametername) do update set parametervalue = excluded.parametervalue returning parametername || ' ' || parametervalue",
                Param(":firm", User.FirmNumber), Param(":fy", User.FinancialYear), Param(":g", CheckAccountGroup.ToString()), Param(":a", CheckAccount.ToString())).Rows.Cast<DataRow>().Select(r => r[0]));
        }

        public clsZipFile getSeriesMaster()
        {
            // Series are ordered by bank code, then voucher type.
            return ToZipFile(GetDataTable("select bankcode, vouchertype, prefix, startno, endno from voucherseries where firmnumber = :firm order by 1, 2", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Books the file's "client (BO id when tnchkClientbocode is 1)|amount" lines of known clients: journals when tnPurpose is 1,
        /// else payments (amount above 0) and receipts, numbered tag + series code + '/' + line; the entries booked.</summary>
        public clsZipFile GetFundsTransferDet(string tcFiletouse, int tnchkClientbocode, string tcFilepath, string tcPySeriescode, string tcPySeriestag, string tcReSeriescode, string tcReSeriestag, string tcJvSeriescode, string tcJvSeriestag, DateTime dtTransactiondate, string tcExchange, int tnPurpose)
        {
            // The LATERAL picks each line's voucher type and series. tnPurpose 1 always gives JV.
            // Otherwise amount 500 gives BP and any amount at or below 0 gives BR. With tag "P"
            // and code "01", line n = 3 gets voucher number "P01/3". In BO mode the first field is
            // a beneficiary id, mapped through clientdpaccount to one matching account's client.
            // Lines whose client is not found fall out of the inner join and book nothing. The
            // amount is stored with its sign as uploaded.
            return ToZipFile(GetDataTable(@"insert into ledger (firmnumber, financialyear, voucherno, vouchertype, voucherdate, clientcode, exchangecode, amount, narration)
 select :firm, :fy, v[2] || '/' || n, v[1], :d, c.clientcode, :ex, CAST(f[2] AS numeric), 'Funds transfer' from uploadrows(:f)
 cross join LATERAL (select case when :p = 1 then array['JV', :jt || :jc] when CAST(f[2] AS numeric) > 0 then array['BP', :pt || :pc] else array['BR', :rt || :rc] end v) x
 join clientmaster c on c.firmnumber = :firm and c.clientcode = case when :bo = 1 then (select clientcode from clientdpaccount b where b.firmnumber = :firm and b.beneficiaryid = f[1] limit 1) else f[1] end order by n
 returning voucherno, vouchertype, clientcode, amount", Param(":firm", User.FirmNumber), Param(":fy", User.FinancialYear), Param(":d", dtTransactiondate.Date), Param(":ex", tcExchange ?? ""),
                Param(":f", FileText(tcFiletouse)), Param(":p", tnPurpose), Param(":bo", tnchkClientbocode), Param(":jt", tcJvSeriestag ?? ""), Param(":jc", tcJvSeriescode ?? ""),
                Param(":pt", tcPySeriestag ?? ""), Param(":pc", tcPySeriescode ?? ""), Param(":rt", tcReSeriestag ?? ""), Param(":rc", tcReSeriescode ?? "")));
        }

        /// <summary>Per client, the brokerage and GST (trades.servicetax) of the exchange's trades from tdStartDate to tdEndDate (option P), else on tdTransDate.</summary>
        public clsZipFile GetGstDetails(string tcExchange, DateTime tdTransDate, DateTime tdStartDate, DateTime tdEndDate, string tcoptionType)
        {
            // Only "P" selects the period; any other value, null included, reports a single day.
            bool period = tcoptionType == "P";
            // BETWEEN is inclusive. Outside a period both bounds are tdTransDate, so only that
            // date's trades count. Clients without trades in the range do not appear.
            return ToZipFile(GetDataTable(@"select t.clientcode, c.clientname, c.state, sum(t.brokerage) brokerage, sum(t.servicetax) gst from trades t
 join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode where t.firmnumber = :firm and t.exchangecode = :ex and t.tradedate between :f and :t group by 1, 2, 3 order by 1",
                Param(":firm", User.FirmNumber), Param(":ex", tcExchange ?? ""), Param(":f", (period ? tdStartDate : tdTransDate).Date), Param(":t", (period ? tdEndDate : tdTransDate).Date)));
        }
    }
}
