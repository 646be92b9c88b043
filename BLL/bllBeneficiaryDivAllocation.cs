/*
 * Computes dividend and IPO-allotment figures for the login's firm's clients and turns uploaded
 * lines into a journal, POA dividend records or purchase bookings. Holders, built on the
 * HoldingsSql text, returns each client's net position in a scrip as of a date, and Dividends adds
 * an amount at the rate per share. The pool variant reads bentransfer instead. JvExportforBenDiv
 * builds journal lines from an upload, can number the journal from LastNumber, and returns the
 * saved journal's rows. Num parses every uploaded number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;
using static System.FormattableString;

namespace BLL
{
    public class bllBeneficiaryDivAllocation : bllBase
    {
        public bllBeneficiaryDivAllocation(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Creates a fresh :firm parameter for the login's firm on each read.
        /// </summary>
        OracleParameter Firm { get { return Param(":firm", User.FirmNumber); } }

        /// <summary>
        /// Invariant culture, so "1234.50" parses the same whatever the server's locale. Bad text
        /// throws FormatException.
        /// </summary>
        internal static decimal Num(string text)
        {
            return decimal.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>Holders of the scrip on the date (shorts too when shorts), POA clients only when poa.</summary>
        internal DataTable Holders(string clients, string scrip, DateTime date, bool shorts, bool poa, string columns, string join, params OracleParameter[] more)
        {
            // The columns and join arguments are spliced into the select, and the caller's extra
            // parameters are bound ahead of the fixed ones. With shorts, every position row passes
            // whatever its sign. With poa, only clients with a POA demat account pass.
            return GetDataTable(HoldingsSql + "select clientcode, clientname, p.scripcode, netqty as quantity" + columns + " from pos p join clientmaster using (firmnumber, clientcode)" + join +
                " where firmnumber = :firm and p.scripcode = :scrip and (netqty > 0 or :shorts) and (not :poa or (firmnumber, clientcode) in " +
                "(select firmnumber, clientcode from clientdpaccount where poa)) order by 1", more.Concat(new[] { Param(":asof", date.Date),
                Param(":firms", User.FirmNumber), Param(":exchanges", ""), Param(":clients", clients), Firm, Param(":scrip", scrip ?? ""), Param(":shorts", shorts), Param(":poa", poa) }).ToArray());
        }

        DataTable Dividends(List<BeneficiaryDivAllocationSC> clients, string scrip, DateTime date, double rate, bool shorts, bool poa)
        {
            // A null client list becomes an empty string. The amount is netqty × rate rounded to 2
            // and is negative for short positions; for example, 150 shares at 2.5 give 375.00.
            return Holders(string.Join(",", (clients ?? new List<BeneficiaryDivAllocationSC>()).Select(m => m.ClientCode)), scrip, date, shorts, poa,
                ", round(p.netqty * :rate, 2) as amount", "", Param(":rate", (decimal)rate));
        }

        clsZipFile Search(string firm, string branch, string text, bool tds)
        {
            // A blank firm means the login's firm. Only active clients are listed, the text may
            // appear anywhere in the code or name, and tds also requires a PAN.
            return ToZipFile(GetDataTable("select clientcode, clientname, branchcode, pan from clientmaster where firmnumber = coalesce(nullif(:firm, ''), :own) and active " +
                "and (:branch = '' or branchcode = :branch) and (clientcode ilike :s or clientname ilike :s) and (not :tds or pan is not null) order by 1",
                Param(":firm", firm ?? ""), Param(":own", User.FirmNumber), Param(":branch", branch ?? ""), Param(":s", "%" + text + "%"), Param(":tds", tds)));
        }

        public clsZipFile getSearchClientlist(string tcFirmnumber, string tcFiltercond, string tcBranchFilter, string tcSubstring)
        {
            return Search(tcFirmnumber, tcBranchFilter, tcSubstring, false);
        }

        public clsZipFile getSearchtdsClientlist(string tcFirmnumber, string tcFiltercond, string tcBranchFilter, string tcSubstring)
        {
            return Search(tcFirmnumber, tcBranchFilter, tcSubstring, true);
        }

        public clsZipFile GetMasterDetails(string tcMainstring, string tcstring)
        {
            // The text must appear in the code or the name, and the main string must start the
            // code or the name. The two tests may match different columns.
            return ToZipFile(GetDataTable("select scripcode, scripname, isin from scripmaster where (scripcode ilike :s or scripname ilike :s) and (scripcode ilike :m or scripname ilike :m) order by 1",
                Param(":s", "%" + tcstring + "%"), Param(":m", tcMainstring + "%")));
        }

        /// <summary>Each holder's dividend on the record date; tnDebitqtyforDiv 1 also charges those short.</summary>
        public clsZipFile GetDivAllocation(List<BeneficiaryDivAllocationSC> mList, string tcScripcode, DateTime tdTransactiondt, double tnRatepershare, int tnDebitqtyforDiv, bool tlAllocatebyqty, string tcScripxmlfile)
        {
            return ToZipFile(Dividends(mList, tcScripcode, tdTransactiondt, tnRatepershare, tnDebitqtyforDiv == 1, false));
        }

        /// <summary>The dividend of shares in the pool on the record date that went to clients up to tdEnddate.</summary>
        public clsZipFile GetDivPoolAllocation(string tcScripcode, DateTime tdTransactiondt, double tnRatepershare, DateTime tdEnddate, string tcScripxmlfile)
        {
            // Counts shares moved to clients after the record date up to the end date, summed per
            // client. The amount is that quantity × the rate, rounded to 2.
            return ToZipFile(GetDataTable("select clientcode, clientname, scripcode, sum(quantity) as quantity, round(sum(quantity) * :rate, 2) as amount from bentransfer " +
                "join clientmaster using (firmnumber, clientcode) where firmnumber = :firm and scripcode = :scrip and transferdate > :d and transferdate <= :e group by 1, 2, 3 order by 1",
                Param(":rate", (decimal)tnRatepershare), Firm, Param(":scrip", tcScripcode ?? ""), Param(":d", tdTransactiondt.Date), Param(":e", tdEnddate.Date)));
        }

        /// <summary>The series' last voucher number (vouchers numbered series + number).</summary>
        DataTable LastNumber(string series)
        {
            // Drops the series prefix, strips the non-digits and takes the largest remaining
            // number. For example, with series "JV", voucher "JV0042" gives 42. A voucher with no
            // digits after the prefix is skipped, and no matching voucher gives 0.
            return GetDataTable(@"select :s as seriescode, coalesce(max(nullif(regexp_replace(substr(voucherno, length(:s) + 1), '\D', '', 'g'), '')::int), 0) as lastno " +
                "from ledger where firmnumber = :firm and voucherno like :s || '%'", Param(":s", series ?? ""), Firm);
        }

        public clsZipFile GetLastseriesnumber(string tcSeriescode)
        {
            return ToZipFile(LastNumber(tcSeriescode));
        }

        public int GetLockstatus(DateTime tdJvdate)
        {
            return new BllManualTransEntryMTC(User).getCheckLockStatus("", "", "", 0, "", tdJvdate, true);
        }

        /// <summary>The JV of the file's lines "client|quantity": tcDebitaccode debited quantity × rate, each client credited that less TDS at tnTdsrate,
        /// the TDS to tcTdsaccount; numbered tcJvnumber, else (tnUseseries 1) the series' next. Returns the JV's rows.</summary>
        public clsZipFile JvExportforBenDiv(string tcXmlfilename, string tcScripcode, string tcScripname, string tcJvnumber, int tnUseseries, string tcDebitaccode, string tcExchCode, string tcNarraion1, string tcNarraion2, string tcNarraion3, string tcNarraion4, string tcSeriscode, string tcSeriestag, DateTime tdUpdatedt, DateTime tdJvDate, int tnMarkDebitqty, double tnRatepershare, bool tbBeneficiarydiv, bool lbScripimport, string tcTdsaccount, double tnTdsrate)
        {
            // A result of 1 from the lock check means the date is locked; nothing is posted and
            // the method returns null.
            if (GetLockstatus(tdJvDate) == 1)
                return null;
            string narration = string.Join(" ", "Dividend " + tcScripname, tcNarraion1, tcNarraion2, tcNarraion3, tcNarraion4).Trim();
            decimal total = 0, tds = 0;
            var details = ReadUpload(tcXmlfilename).Select(f =>
            {
                // The amount is quantity × rate rounded to 2, and TDS is amount × rate % rounded
                // to 2, taken only from positive amounts. For example, 100 shares at 3.5 give
                // 350.00; at 10 % TDS is 35.00 and the client is credited 315.00.
                decimal amount = Math.Round(Num(f[1]) * (decimal)tnRatepershare, 2), cut = amount > 0 ? Math.Round(amount * (decimal)tnTdsrate / 100, 2) : 0;
                // total and tds accumulate inside the Select. ToList runs it at once, so both are
                // final before the debit and TDS lines are added.
                total += amount;
                tds += cut;
                // Each line is "account|debit|credit|narration", formatted with the invariant
                // culture so decimals use a dot.
                return Invariant($"{f[0]}|0|{amount - cut}|{narration}");
            }).ToList();
            // The debit account takes the gross total, which equals the client credits plus the
            // TDS line.
            details.Add(Invariant($"{tcDebitaccode}|{total}|0|{narration}"));
            if (tds != 0)
                details.Add(Invariant($"{tcTdsaccount}|0|{tds}|TDS"));
            // A given number wins. If the number is blank and tnUseseries is 1, the number is the
            // series plus the last number + 1, for example "JV" + 43. Otherwise the blank number
            // is passed on as it is.
            string number = !string.IsNullOrWhiteSpace(tcJvnumber) || tnUseseries != 1 ? tcJvnumber
                : tcSeriscode + (Convert.ToInt32(LastNumber(tcSeriscode).Rows[0]["lastno"]) + 1);
            var cashBank = new bllCashBankPayDetails(User);
            string saved = cashBank.JournalProcedure(new JournalParam { VoucherNo = number, VoucherDate = tdJvDate, Narration = narration, Details = string.Join("\n", details) });
            // Success is recognised by text ending in " saved", and its second word is taken as
            // the voucher to reload. Any other answer gives null.
            return saved.EndsWith(" saved") ? cashBank.getJournalEdit(saved.Split(' ')[1], "", "", "", out string jv) : null;
        }

        public clsZipFile GetPOADivAllocation(List<BeneficiaryDivAllocationSC> mList, string tcScripcode, DateTime tdRecorddate, double tnRatepershare, DateTime tdEnddate)
        {
            // Only POA clients' long positions are included.
            return ToZipFile(Dividends(mList, tcScripcode, tdRecorddate, tnRatepershare, false, true));
        }

        /// <summary>Records the file's lines "client|scrip|quantity|amount" (blValiduptodt: of POA clients only).</summary>
        public string SavePoaDivalloc(string tcXmlFile, DateTime tdRecorddate, bool blValiduptodt)
        {
            // Each line is inserted only if the check is off or the client has a POA account. A
            // repeated client, scrip and date overwrites the earlier quantity and amount. Skipped
            // lines add 0 to the count.
            int saved = ReadUpload(tcXmlFile).Sum(f => ExecuteNonQuery("insert into poadividend (firmnumber, clientcode, scripcode, recorddate, quantity, amount) select :firm, :client, :scrip, :d, :q, :amt " +
                "where not :valid or exists (select 1 from clientdpaccount where firmnumber = :firm and clientcode = :client and poa) on conflict (firmnumber, clientcode, scripcode, recorddate) do update set quantity = :q, amount = :amt", Firm,
                Param(":client", f[0].Trim()), Param(":scrip", f[1].Trim()), Param(":d", tdRecorddate.Date), Param(":q", Num(f[2])), Param(":amt", Num(f[3])), Param(":valid", blValiduptodt)));
            return saved + " POA dividend(s) saved";
        }

        /// <summary>The allotment file's lines matched to clients and the exchange's scrips (blank: any). Forms: common "client|scrip|quantity", DP28 "beneficiary id|ISIN|quantity",
        /// DP29 "DP id|beneficiary id|ISIN|quantity".</summary>
        public clsZipFile getipoallocation(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDp29file, DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, bool IsNsdl, int IsDP28file, int IsCommonFile)
        {
            var rows = new DataTable();
            bool common = IsCommonFile == 1;
            // DP29 lines start with a DP id, which shifts the beneficiary, ISIN and quantity one
            // field to the right. For "dp|ben|isin|qty", o is 1, so ben is f[1] and qty is f[3].
            int o = common || IsDP28file == 1 ? 0 : 1;
            // Runs one query per line and appends the results. A line matching several clients or
            // scrips adds a row for each pair, and a line with no match adds nothing. Common lines
            // match by client code, the others by beneficiary id, and by DP id only for DP29.
            foreach (string[] f in ReadUpload(tcDp29file))
                rows.Merge(GetDataTable("select c.clientcode, c.clientname, s.scripcode, cast(:q as numeric) as quantity from clientmaster c join scripmaster s on (s.scripcode = :scrip or s.isin = :scrip) " +
                    "and (:exch = '' or s.exchangecode = :exch) " +
                    "where c.firmnumber = :firm and (c.clientcode = :client or exists (select 1 from clientdpaccount d where d.firmnumber = c.firmnumber and d.clientcode = c.clientcode " +
                    "and d.beneficiaryid = :ben and (:dp = '' or d.dpid = :dp)))", Param(":q", Num(f[o + 2])), Param(":scrip", f[o + 1].Trim()), Firm,
                    Param(":client", common ? f[0].Trim() : ""), Param(":ben", common ? "" : f[o].Trim()), Param(":dp", o == 1 ? f[0].Trim() : ""), Param(":exch", tcExchangecode ?? "")));
            return ToZipFile(rows);
        }

        /// <summary>Books the file's lines "client|quantity" as purchases of the scrip at the market rate.</summary>
        public string saveipoalloc(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcScripcode, string tcXmlFile, DateTime tdTransactiondt, double tnMarketrate)
        {
            var book = new BllManualTransEntryMTC(User);
            // Each line's quantity comes from its second field. The reply counts the bookings that
            // Book reports.
            return ReadUpload(tcXmlFile).Sum(f => book.Book(tcExchcode, tcBooktypecode, tnSettlement, tdTransactiondt, f[0], tcScripcode, Num(f[1]), (decimal)tnMarketrate)) + " allotment(s) booked";
        }
    }
}
