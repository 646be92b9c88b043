/*
 * Moves client money between this NBFC firm and a chosen securities firm. Balances lists clients
 * whose ledger balances in the two firms make a move possible. InsertNBFCtoSecuritybll turns an
 * upload into matching vouchers in both firms: a payment here and a receipt in the securities
 * firm. It caps each amount at the client's credit and can split it into parts. The lookup methods
 * supply the other firms, their bank accounts, and the next cheque number and balance for a cash
 * or bank account. insertInstitutionalpayout books demat-out rows and writes them to a report
 * file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllNBFCtoSecurities : bllBase
    {
        public bllNBFCtoSecurities(modUser user) : base(user)
        {
        }

        clsZipFile Balances(ModNBFCtoSecurities nbfc, int toSecurities)
        {
            // Balances are ledger sums up to the as-on date, taken per firm with FILTER. With
            // toSecurities = 1 a client is listed when the NBFC sum is negative. Otherwise the
            // NBFC sum must be positive and the securities sum negative. A client with no rows in
            // a firm gets a null sum and fails the test.
            return ToZipFile(GetDataTable("select * from (select clientcode, sum(amount) filter (where firmnumber = :firm) nbfcbalance, sum(amount) filter (where firmnumber = :sec) securitiesbalance " +
                "from ledger where voucherdate <= :asof group by 1) b where case when :tosec = 1 then nbfcbalance < 0 else nbfcbalance > 0 and securitiesbalance < 0 end order by 1",
                Param(":firm", User.FirmNumber), Param(":sec", nbfc.SecuritiesFirm ?? ""), Param(":asof", nbfc.AsOnDate.Date), Param(":tosec", toSecurities)));
        }

        public clsZipFile GetNBFCtoSecuritybll(ModNBFCtoSecurities nbfc)
        {
            return Balances(nbfc, 1);
        }

        public clsZipFile getSecuritytoNBFC(ModNBFCtoSecurities nbfc)
        {
            return Balances(nbfc, 0);
        }

        /// <summary>The import's "client|amount", at most the credit less NNbfcMinimumBalance, paid here and received in the securities firm.</summary>
        public string InsertNBFCtoSecuritybll(string icimportfile, string icnbfcfile, string icsecuritiesfile, string icfiledirectory, string icnbfcvoucherseries, string icnbfcexchange, double innbfcvoucherno, DateTime idnbfcvoucherdate, string icnbfccashbank, string icnbfcchequenumber, string icnbfcnarrationline1, string icnbfcnarrationline2, string icnbfcnarrationline3, string icnbfcnarrationline4, string icsecuritiesfirmnumber, string icsecuritiesvoucherseries, string icsecuritiesexchange, double insecuritiesvoucherno, DateTime idsecuritiesvoucherdate, string icsecuritiescashbank, string icsecuritiesnarrationline1, string icsecuritiesnarrationline2, string icsecuritiesnarrationline3, string icsecuritiesnarrationline4, string icexportbankformat, string icnbfcshortcode, string icnbfcbankaccountnumber, string icnbfcbankbranch, string icsecuritiesbankaccountnumber, string icnbfctransfer, long NNbfcBreakupValue, long NNbfcMinimumBalance, string tcOption, int tnPurpose, int tnautomarkbankreco)
        {
            // Credit is the negated sum of amounts over every date for this firm, so a sum of
            // -300000 gives a credit of 300000.
            var credit = GetDataTable("select clientcode, -sum(amount) from ledger where firmnumber = :firm group by 1", Param(":firm", User.FirmNumber)).Rows.Cast<DataRow>().ToDictionary(r => r[0], r => (decimal)r[1]);
            var details = new List<string>();
            // left is the lower of the requested amount and the credit less the minimum balance. A
            // client with no ledger rows counts as credit 0. For example, a request of 250000
            // against a credit of 200000 with a minimum of 10000 gives 190000. With a breakup
            // value of 100000 this is split into 100000 and 90000. A breakup value of 0 or less
            // keeps a single part. When left is zero or less the loop adds nothing.
            foreach (string[] f in ReadUpload(icimportfile))
                for (decimal left = Math.Min(decimal.Parse(f[1]), (credit.ContainsKey(f[0]) ? credit[f[0]] : 0) - NNbfcMinimumBalance), part; left > 0; left -= part)
                    details.Add(f[0] + "|" + (part = NNbfcBreakupValue > 0 ? Math.Min(left, NNbfcBreakupValue) : left));
            if (details.Count == 0)
                return "Nothing to move";
            // Both vouchers carry the same "client|amount" lines. The voucher number is the series
            // followed by the number, and only when the number is positive. The four narration
            // lines are joined without separators.
            CashBankParam voucher(string type, DateTime date, string bank, string series, double no, string narration) => new CashBankParam { VoucherType = type, VoucherDate = date,
                CashBankCode = bank, SeriesCode = series, VoucherNo = no > 0 ? series + no : null, Narration = narration, Details = string.Join("\n", details) };
            CashBankParam nbfc = voucher("BP", idnbfcvoucherdate, icnbfccashbank, icnbfcvoucherseries, innbfcvoucherno, icnbfcnarrationline1 + icnbfcnarrationline2 + icnbfcnarrationline3 + icnbfcnarrationline4);
            // A cheque number that is not a whole number is stored as 0.
            nbfc.ChequeNo = long.TryParse(icnbfcchequenumber, out long cheque) ? cheque : 0;
            // The receipt is posted under a copy of the user's login with the firm switched to the
            // securities firm.
            var securities = new modUser { UserName = User.UserName, Password = User.Password, DataString = User.DataString, FirmNumber = icsecuritiesfirmnumber, FinancialYear = User.FinancialYear };
            // The NBFC payment runs first. If that call throws, no receipt is posted.
            return "NBFC: " + new bllCashBankPayDetails(User).CashBankProcedure(nbfc, icnbfcexchange) + "; securities: " + new bllCashBankPayDetails(securities).CashBankProcedure(voucher("BR", idsecuritiesvoucherdate,
                icsecuritiescashbank, icsecuritiesvoucherseries, insecuritiesvoucherno, icsecuritiesnarrationline1 + icsecuritiesnarrationline2 + icsecuritiesnarrationline3 + icsecuritiesnarrationline4), icsecuritiesexchange);
        }

        public clsZipFile getNBFCtoSecuritiesDetails()
        {
            return ToZipFile(GetDataTable("select firmnumber, firmname from multicompany where firmnumber <> :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile getNBFCtoSecuritiesDetailsFilter(string firm)
        {
            // Lists only accounts that have a bank code. A null firm is sent as an empty string.
            return ToZipFile(GetDataTable("select accountcode, accountname, bankcode, bankaccountno from setupaccounts where firmnumber = :firm and bankcode is not null order by 1", Param(":firm", firm ?? "")));
        }

        /// <summary>Books the file's payouts "client|scrip|quantity" (demat out), listed in lcJustfilename.</summary>
        public clsZipFile insertInstitutionalpayout(string lcJustfilename, string lcoption, string lcInstitutionalFile, InstitutionpayoutSC _InstitutionpayoutSC)
        {
            InstitutionpayoutSC sc = _InstitutionpayoutSC;
            var rows = new DataTable();
            // Each row is inserted as a trantype 'O' record for the given exchange, book type,
            // settlement and payout date. The returned columns of all rows are merged into one
            // table.
            foreach (string[] f in ReadUpload(lcInstitutionalFile))
                rows.Merge(GetDataTable("insert into dematinout (firmnumber, exchangecode, booktypecode, settlementno, transdate, clientcode, scripcode, trantype, quantity) " +
                    "values (:firm, :exch, :book, :sett, :tdate, :code, :scrip, 'O', :qty) returning clientcode, scripcode, quantity, transdate",
                    Param(":firm", User.FirmNumber), Param(":exch", sc.ExchangeCode), Param(":book", sc.BookTypeCode), Param(":sett", sc.SettlementNo), Param(":tdate", sc.PayoutDate.Date),
                    Param(":code", f[0]), Param(":scrip", f[1]), Param(":qty", decimal.Parse(f[2]))));
            // The merged rows are written under lcJustfilename with the report name
            // InstPayout.csv.
            return WriteReportFile(rows, lcJustfilename, "InstPayout.csv", null);
        }

        public string showDD(string tcAccounttype, string tcCashbankcode, string tcSeriescode, int tnVoucherno, out string chequeno, out double cashamount)
        {
            // The next cheque number is the largest all-digit chequeno in the series plus one. For
            // example, 1001, 1002 and "A12" give 1003, and no numeric cheques give 1. The scalar
            // subqueries always return exactly one row.
            DataRow row = GetDataTable("select (select accountname from setupaccounts where firmnumber = :firm and accountcode = :code), (select coalesce(max(cast(chequeno as bigint)), 0) + 1 from ledger " +
                "where firmnumber = :firm and clientcode = :code and seriescode = :series and chequeno ~ '^[0-9]+$'), (select coalesce(sum(amount), 0) from ledger where firmnumber = :firm and clientcode = :code)",
                Param(":firm", User.FirmNumber), Param(":code", tcCashbankcode ?? ""), Param(":series", tcSeriescode ?? "")).Rows[0];
            // A cash account, type "C", gets no cheque number.
            chequeno = tcAccounttype == "C" ? "" : row[1].ToString();
            cashamount = Convert.ToDouble(row[2]);
            return row[0].ToString();
        }
    }
}
