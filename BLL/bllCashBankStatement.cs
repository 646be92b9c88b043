/*
 * Builds a cash or bank statement for one account and returns it either zipped for the screen or
 * as a printed file. Both forms get their rows from the private Statement helper, which passes the
 * bank code, date range, opening balance and year to bllCashBankRegi's Register. The account list
 * also comes from bllCashBankRegi, through Accounts.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllCashBankStatement : bllBase
    {
        public bllCashBankStatement(modUser user) : base(user)
        {
        }

        /// <summary>The bank's rows with a balance running from the opening; OptionTyp R or P keeps receipts or payments.</summary>
        DataTable Statement(string bank, DateTime start, DateTime end, double opening, string option, string year)
        {
            // A null option becomes empty, and " r " normalises to R. Anything other than R or P,
            // for example "B", goes to Register as an empty side.
            string side = (option ?? "").Trim().ToUpperInvariant();
            return new bllCashBankRegi(User).Register(bank ?? "", start, end, 0, "", 1, "", 1, "", 1, "", year: year, opening: opening, side: side == "R" || side == "P" ? side : "");
        }

        public clsZipFile getCashBankStatDetail(string PreFinancialYear)
        {
            return ToZipFile(new bllCashBankRegi(User).Accounts(0, PreFinancialYear));
        }

        public clsZipFile getCashBankStatRefresh(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, double tnOpeningbalance, string OptionTyp, string PreFinancialYear)
        {
            return ToZipFile(Statement(tcCashbankcode, tdStartdate, tdEnddate, tnOpeningbalance, OptionTyp, PreFinancialYear));
        }

        public clsZipFile getDosCBankStatement(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, double tnOpeningbalance, string tcBankName, string OptionTyp, int tnFileType, int tncopies, string tcFirmname, string tcfilename, string PreFinancialYear, out string p_OutputType)
        {
            return PrintFile(Statement(tcCashbankcode, tdStartdate, tdEnddate, tnOpeningbalance, OptionTyp, PreFinancialYear), tcfilename, tnFileType, "CashBankStatement", null,
                out p_OutputType, (tcFirmname + " " + tcBankName).Trim(), tncopies);
        }
    }
}
