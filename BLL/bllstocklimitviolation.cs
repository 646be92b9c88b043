/*
 * Builds the stock limit violation screen's data: the firm list for the picker and, for a chosen
 * firm and POA date, the scrips whose holding exceeds a limit. Violations is the shared core. It
 * asks bllStockLimit for limit rows and then strips rows that are not over the limit or fall under
 * a value floor. getNBFCScripExpo returns that table zipped with no value floor.
 * getStocklimitViolationDosFile sends it through PrintFile with a turnover floor. GetFirm is
 * separate and also fills the caller's role buttons.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    /// <summary>
    /// Every public method uses the User passed to the constructor when it builds helper BLL
    /// objects, so helpers run for the same user.
    /// </summary>
    public class bllstocklimitviolation : bllBase
    {
        public bllstocklimitviolation(modUser user) : base(user)
        {
        }

        /// <summary>
        /// RoleButton is an out parameter, so it is filled by the role lookup before the firm table
        /// is queried and zipped.
        /// </summary>
        public clsZipFile GetFirm(out string[] RoleButton)
        {
            // The same screen label is passed for all three arguments of CommonRolesDetails.
            new bllLDClassLibrary(User).CommonRolesDetails("Stock Limit Violation", "Stock Limit Violation", "Stock Limit Violation", out RoleButton);
            // "order by 1" sorts on the first selected column, so firms come back ordered by
            // firmnumber.
            return ToZipFile(GetDataTable("select firmnumber, firmname from multicompany order by 1"));
        }

        /// <summary>The scrips whose holding on the POA date (tcfirmnumber's clients, all firms' with tnIgnorefirm 1) exceeds the NBFC firm's limit (else
        /// tcfirmnumber's) and whose value is at least minValue; ordered by value ('V'), excess ('Q') or scrip.</summary>
        DataTable Violations(string firm, DateTime poaDate, int ignoreFirm, string nbfcFirm, int ascending, string orderWise, double minValue)
        {
            // A blank or whitespace nbfcFirm falls back to firm as the limit firm. ignoreFirm 1
            // passes "" in place of firm. Any orderWise other than "V" or "Q" sorts by scripcode,
            // and only ascending == 1 gives true. Example: ("F1", date, 1, "", 0, "Q") calls
            // Limits("F1", "", date, "excess", false).
            DataTable rows = new bllStockLimit(User).Limits(string.IsNullOrWhiteSpace(nbfcFirm) ? firm : nbfcFirm, ignoreFirm == 1 ? "" : firm, poaDate,
                orderWise == "V" ? "value" : orderWise == "Q" ? "excess" : "scripcode", ascending == 1);
            // Select returns an array copy, so removing rows inside the loop does not disturb the
            // enumeration. The invariant culture keeps a "." decimal in the filter text, so 1500.5
            // is written as "1500.5" and not "1500,5". With minValue 1000, a row with excess 0 or
            // value 999 is removed, and a row with excess 5 and value 1000 stays.
            foreach (DataRow row in rows.Select("excess <= 0 or value < " + minValue.ToString(System.Globalization.CultureInfo.InvariantCulture)))
                rows.Rows.Remove(row);
            // The returned table is the same instance Limits produced, trimmed in place.
            return rows;
        }

        /// <summary>
        /// The value floor is fixed at 0, so only rows with excess &lt;= 0 or a negative value are
        /// dropped.
        /// </summary>
        public clsZipFile getNBFCScripExpo(string tcfirmnumber, DateTime tdPOAdate, int tnIgnorefirm, string tcNBFCfirmnumber, int tnAscendingorder, string tcOrderwise)
        {
            // The caller's sort and firm options pass straight through to Violations.
            return ToZipFile(Violations(tcfirmnumber, tdPOAdate, tnIgnorefirm, tcNBFCfirmnumber, tnAscendingorder, tcOrderwise, 0));
        }

        /// <summary>
        /// tnTurnover is used as the minimum value, so scrips valued below it are left out of the
        /// printed file.
        /// </summary>
        public clsZipFile getStocklimitViolationDosFile(string tcfirmnumber, DateTime tdPOAdate, int tnIgnorefirm, string tcNBFCfirmnumber, string txtfilename, int tnCopies, string tcCompanyname, int tnAscenorder, string tcOrderwise, double tnTurnover, string tcOutputType, string tcPoadate)
        {
            // Receives PrintFile's out result, which this method discards.
            string ignored;
            // tcOutputType "XML" selects mode 2 and any other value selects 1. The header string
            // names seven columns in the order the report prints them.
            return PrintFile(Violations(tcfirmnumber, tdPOAdate, tnIgnorefirm, tcNBFCfirmnumber, tnAscenorder, tcOrderwise, tnTurnover), txtfilename, tcOutputType == "XML" ? 2 : 1,
                "StockLimitViolation", "Scrip,Name,Limit,Holding,Excess,Utilised %,Value", out ignored, tcCompanyname, tnCopies);
        }
    }
}
