using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>Client money moved between the NBFC firm (the login's) and a securities firm.</summary>
    public class bllNBFCtoSecurities : bllBase
    {
        public bllNBFCtoSecurities(modUser user) : base(user)
        {
        }

        /// <summary>Clients' balances in this firm and the securities firm up to the date; amount is this firm's credit (toSecurities)
        /// or, for clients in debit here and in credit there, the smaller of the two.</summary>
        clsZipFile Balances(ModNBFCtoSecurities nbfc, int toSecurities)
        {
            return ToZipFile(GetDataTable("SELECT c.clientcode, c.clientname, COALESCE(n.bal, 0) AS nbfcbalance, COALESCE(s.bal, 0) AS securitiesbalance, " +
                "CASE WHEN :tosec = 1 THEN -n.bal ELSE LEAST(-s.bal, n.bal) END AS amount FROM clientmaster c " +
                "LEFT JOIN (SELECT clientcode, SUM(amount) AS bal FROM ledger WHERE firmnumber = :firm AND voucherdate <= :asof GROUP BY 1) n USING (clientcode) " +
                "LEFT JOIN (SELECT clientcode, SUM(amount) AS bal FROM ledger WHERE firmnumber = :sec AND voucherdate <= :asof GROUP BY 1) s USING (clientcode) " +
                "WHERE c.firmnumber = :firm AND CASE WHEN :tosec = 1 THEN n.bal < 0 ELSE n.bal > 0 AND s.bal < 0 END ORDER BY 1",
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

        /// <summary>Moves the import file's amounts "client|amount" (each at most the client's credit here less NNbfcMinimumBalance): a bank payment
        /// to the clients in this firm and a bank receipt from them in the securities firm, each amount in lines of at most NNbfcBreakupValue.</summary>
        public string InsertNBFCtoSecuritybll(string icimportfile, string icnbfcfile, string icsecuritiesfile, string icfiledirectory, string icnbfcvoucherseries, string icnbfcexchange, double innbfcvoucherno, DateTime idnbfcvoucherdate, string icnbfccashbank, string icnbfcchequenumber, string icnbfcnarrationline1, string icnbfcnarrationline2, string icnbfcnarrationline3, string icnbfcnarrationline4, string icsecuritiesfirmnumber, string icsecuritiesvoucherseries, string icsecuritiesexchange, double insecuritiesvoucherno, DateTime idsecuritiesvoucherdate, string icsecuritiescashbank, string icsecuritiesnarrationline1, string icsecuritiesnarrationline2, string icsecuritiesnarrationline3, string icsecuritiesnarrationline4, string icexportbankformat, string icnbfcshortcode, string icnbfcbankaccountnumber, string icnbfcbankbranch, string icsecuritiesbankaccountnumber, string icnbfctransfer, long NNbfcBreakupValue, long NNbfcMinimumBalance, string tcOption, int tnPurpose, int tnautomarkbankreco)
        {
            Dictionary<string, decimal> credit = GetDataTable("select clientcode, -sum(amount) as credit from ledger where firmnumber = :firm group by clientcode", Param(":firm", User.FirmNumber))
                .Rows.Cast<DataRow>().ToDictionary(r => (string)r["clientcode"], r => (decimal)r["credit"]);
            var details = new List<string>();
            foreach (string[] f in ReadUpload(icimportfile))
            {
                decimal left = Math.Min(decimal.Parse(f[1], CultureInfo.InvariantCulture), (credit.ContainsKey(f[0]) ? credit[f[0]] : 0) - NNbfcMinimumBalance);
                for (; left > 0; left -= NNbfcBreakupValue > 0 ? NNbfcBreakupValue : left)
                    details.Add(f[0] + "|" + (NNbfcBreakupValue > 0 ? Math.Min(left, NNbfcBreakupValue) : left).ToString(CultureInfo.InvariantCulture));
            }
            if (details.Count == 0)
                return "Nothing to transfer";
            long cheque;
            string nbfc = new bllCashBankPayDetails(User).CashBankProcedure(new CashBankParam { VoucherType = "BP", VoucherDate = idnbfcvoucherdate, CashBankCode = icnbfccashbank,
                SeriesCode = icnbfcvoucherseries, VoucherNo = innbfcvoucherno > 0 ? icnbfcvoucherseries + innbfcvoucherno : null, ChequeNo = long.TryParse(icnbfcchequenumber, out cheque) ? cheque : 0,
                Narration = string.Join(" ", icnbfcnarrationline1, icnbfcnarrationline2, icnbfcnarrationline3, icnbfcnarrationline4).Trim(), Details = string.Join("\n", details) });
            var securitiesUser = new modUser { UserName = User.UserName, Password = User.Password, DataString = User.DataString, FirmNumber = icsecuritiesfirmnumber, FinancialYear = User.FinancialYear, BranchID = User.BranchID };
            string securities = new bllCashBankPayDetails(securitiesUser).CashBankProcedure(new CashBankParam { VoucherType = "BR", VoucherDate = idsecuritiesvoucherdate, CashBankCode = icsecuritiescashbank,
                SeriesCode = icsecuritiesvoucherseries, VoucherNo = insecuritiesvoucherno > 0 ? icsecuritiesvoucherseries + insecuritiesvoucherno : null,
                Narration = string.Join(" ", icsecuritiesnarrationline1, icsecuritiesnarrationline2, icsecuritiesnarrationline3, icsecuritiesnarrationline4).Trim(), Details = string.Join("\n", details) });
            return "NBFC firm " + User.FirmNumber + ": " + nbfc + "; securities firm " + icsecuritiesfirmnumber + ": " + securities;
        }

        /// <summary>The firms besides this one, to move money to.</summary>
        public clsZipFile getNBFCtoSecuritiesDetails()
        {
            return ToZipFile(GetDataTable("select firmnumber, firmname from multicompany where firmnumber <> :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>The firm's bank accounts.</summary>
        public clsZipFile getNBFCtoSecuritiesDetailsFilter(string firm)
        {
            return ToZipFile(GetDataTable("select accountcode, accountname, bankcode, bankaccountno from setupaccounts where firmnumber = :firm and bankcode is not null order by 1", Param(":firm", firm ?? "")));
        }

        /// <summary>Books the institutional file's payouts "client|scrip|quantity" as demat out rows of the settlement (lcoption D: removes them instead);
        /// returns the settlement's payouts written to lcJustfilename.</summary>
        public clsZipFile insertInstitutionalpayout(string lcJustfilename, string lcoption, string lcInstitutionalFile, InstitutionpayoutSC _InstitutionpayoutSC)
        {
            InstitutionpayoutSC sc = _InstitutionpayoutSC;
            Func<OracleParameter[]> binds = () => new[] { Param(":firm", User.FirmNumber), Param(":exch", sc.ExchangeCode ?? ""), Param(":book", sc.BookTypeCode ?? ""), Param(":sett", sc.SettlementNo) };
            foreach (string[] f in ReadUpload(lcInstitutionalFile))
            {
                ExecuteNonQuery("delete from dematinout where firmnumber = :firm and exchangecode = :exch and booktypecode = :book and settlementno = :sett and trantype = 'O' and clientcode = :code and scripcode = :scrip",
                    binds().Concat(new[] { Param(":code", f[0]), Param(":scrip", f[1]) }).ToArray());
                if (lcoption != "D")
                    ExecuteNonQuery("insert into dematinout (firmnumber, exchangecode, booktypecode, settlementno, transdate, clientcode, scripcode, trantype, quantity) values (:firm, :exch, :book, :sett, :tdate, :code, :scrip, 'O', :qty)",
                        binds().Concat(new[] { Param(":code", f[0]), Param(":scrip", f[1]), Param(":tdate", sc.PayoutDate.Date), Param(":qty", decimal.Parse(f[2], CultureInfo.InvariantCulture)) }).ToArray());
            }
            return WriteReportFile(GetDataTable("select clientcode, scripcode, quantity, transdate from dematinout where firmnumber = :firm and exchangecode = :exch and booktypecode = :book " +
                "and settlementno = :sett and trantype = 'O' order by 1, 2", binds()), lcJustfilename, "InstitutionalPayout.csv", null);
        }

        /// <summary>The account's name; chequeno the next cheque number of the series (empty for a cash account, tcAccounttype C), cashamount its balance.</summary>
        public string showDD(string tcAccounttype, string tcCashbankcode, string tcSeriescode, int tnVoucherno, out string chequeno, out double cashamount)
        {
            DataRow row = GetDataTable("select (select accountname from setupaccounts where firmnumber = :firm and accountcode = :code) as name, " +
                "(select coalesce(max(cast(chequeno as bigint)), 0) + 1 from ledger where firmnumber = :firm and clientcode = :code and seriescode = :series and chequeno ~ '^[0-9]+$') as nextcheque, " +
                "(select coalesce(sum(amount), 0) from ledger where firmnumber = :firm and clientcode = :code) as balance",
                Param(":firm", User.FirmNumber), Param(":code", tcCashbankcode ?? ""), Param(":series", tcSeriescode ?? "")).Rows[0];
            chequeno = tcAccounttype == "C" ? "" : Convert.ToString(row["nextcheque"]);
            cashamount = Convert.ToDouble(row["balance"]);
            return Convert.ToString(row["name"]);
        }
    }
}
