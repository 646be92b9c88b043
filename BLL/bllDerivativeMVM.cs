/*
 * Maintains derivative margin rows (derivativemvm), keyed by exchange, security and applicable
 * date, and shows them with the security name from scripmaster. The load pages the rows,
 * optionally only those of one segment's exchanges. SetDerivativeMVMMarginOpr maps the user action
 * to an insert, update or delete. Name and code lookups on scripmaster help pick a security, and
 * getMVMDosFile prints every row.
 */
using System;
using Model;

namespace BLL
{
    public class bllDerivativeMVM : bllBase
    {
        /// <summary>
        /// The left join keeps margins of a security missing from scripmaster, with a null name.
        /// The trailing space lets a where or order clause be appended.
        /// </summary>
        const string Rows = "select m.exchangecode, m.securitycode, s.scripname, m.appdate, m.margin, m.additionallong, m.additionalshort, m.speciallong, m.specialshort, " +
            "m.expirydate, m.asmmargin from derivativemvm m left join scripmaster s on s.scripcode = m.securitycode ";

        public bllDerivativeMVM(modUser user) : base(user)
        {
        }

        /// <summary>The margins of the exchanges of the segment tcOptionType names (all when empty).</summary>
        public clsZipFile GetbllDerivativeMVMLoad(int? RecordNum, bool AllRecords, string OptionName, string tcOptionType, out int count, out string[] RoleButton)
        {
            RoleButton = RoleButtons(OptionName, "Derivative MVM");
            // An empty or null type turns the segment filter off. The rows are ordered by
            // exchange, security and applicable date (columns 1, 2 and 4).
            return PagedLoad(GetDataTable(Rows + "where :type = '' or m.exchangecode in (select exchangecode from exchangemaster where segment = :type) order by 1, 2, 4",
                Param(":type", tcOptionType ?? "")), RecordNum, AllRecords, out count);
        }

        /// <summary>Adds, changes or deletes (by UserAction) the security's margins from appdate.</summary>
        public string SetDerivativeMVMMarginOpr(string exchange, string securitycode, DateTime appdate, double margin, double AdditionalLong, double AdditionalShort, double SpecialLong, double SpecialShort, DateTime ExpiryDate, double ctxtASMmar, string OptionName, string UserAction)
        {
            // The position in "AED" picks both the statement and the message: A is 0 (insert), E
            // is 1 (update), D is 2 (delete). Any other action gives -1.
            int action = "AED".IndexOf(UserActionOf(UserAction));
            if (action < 0)
                return "Unknown action " + UserAction;
            const string key = " where exchangecode = :exch and securitycode = :sec and appdate = :appdate";
            // The insert lists no columns, so its values follow the table's own column order. On
            // an existing key it does nothing and reports 0 rows. All ten parameters are passed
            // whatever the action.
            int rows = ExecuteNonQuery(new[] { "insert into derivativemvm values (:exch, :sec, :appdate, :margin, :addlong, :addshort, :spllong, :splshort, :expiry, :asm) on conflict do nothing",
                "update derivativemvm set margin = :margin, additionallong = :addlong, additionalshort = :addshort, speciallong = :spllong, specialshort = :splshort, expirydate = :expiry, asmmargin = :asm" + key,
                "delete from derivativemvm" + key }[action],
                Param(":exch", exchange), Param(":sec", securitycode), Param(":appdate", appdate.Date), Param(":margin", margin), Param(":addlong", AdditionalLong), Param(":addshort", AdditionalShort),
                Param(":spllong", SpecialLong), Param(":splshort", SpecialShort), Param(":expiry", ExpiryDate.Date), Param(":asm", ctxtASMmar));
            // For example, an add that hits an existing key gives "Margins of X already set", a
            // change or delete that matches nothing gives " not found", and a delete of one row
            // gives " deleted".
            return "Margins of " + securitycode + (rows == 0 ? (action == 0 ? " already set" : " not found") : new[] { " added", " changed", " deleted" }[action]);
        }

        /// <summary>The securities whose name holds the filter.</summary>
        public clsZipFile getCompanyName(string SearchFilter)
        {
            // Matching ignores case through lower on both sides, and a null filter is sent as ''.
            return ToZipFile(GetDataTable("select scripcode, scripname from scripmaster where strpos(lower(scripname), lower(:f)) > 0 order by scripname", Param(":f", SearchFilter ?? "")));
        }

        public clsZipFile getMVMDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName)
        {
            // Prints all margins unfiltered. The header names follow the column order of Rows.
            return PrintFile(GetDataTable(Rows + "order by 1, 2, 4"), tcOutputFileName, 1, "DerivativeMVM",
                "Exchange,Security,Name,Applicable From,Margin,Additional Long,Additional Short,Special Long,Special Short,Expiry,ASM Margin", out _, tcCompnayName, tnNoOfCopies);
        }

        public clsZipFile getSecurityName(string SecurityCode)
        {
            // One security's code, name, ISIN and exchange, matched on the exact code.
            return ToZipFile(GetDataTable("select scripcode, scripname, isin, exchangecode from scripmaster where scripcode = :code", Param(":code", SecurityCode)));
        }
    }
}
