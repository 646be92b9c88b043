/*
 * Keeps a firm's CTCL terminals, one list per option type, by passing fixed insert, update and
 * delete statements to the shared save routine and reading the list back ordered by exchange, then
 * terminal.
 */
using Model;

namespace BLL
{
    public class bllSqOffCtclTerminal : bllBase
    {
        public bllSqOffCtclTerminal(modUser user) : base(user)
        {
        }

        /// <summary>Saves a terminal of the OptionTyp list (square-off or SBU), as the terminal's UserAction asks.</summary>
        public string ExProcSqOffTermMast(SqOffCtclTerminalParam vGetProcSqOffTermParam, string OptionTyp)
        {
            var o = vGetProcSqOffTermParam;
            // The key is firm, option type, exchange and terminal, so an edit can change only the
            // branch. A null option type is saved as empty text, the same value the listing query
            // uses. Inserting a key that already exists adds nothing.
            return SaveByAction("CTCL terminal " + o.TerminalId, o.UserAction,
                "insert into sqoffctclterminal values (:firm, :opt, :exch, :term, :branch) on conflict do nothing",
                "update sqoffctclterminal set branchcode = :branch where firmnumber = :firm and optiontype = :opt and exchangecode = :exch and terminalid = :term",
                "delete from sqoffctclterminal where firmnumber = :firm and optiontype = :opt and exchangecode = :exch and terminalid = :term",
                Param(":firm", User?.FirmNumber), Param(":opt", OptionTyp ?? ""), Param(":exch", o.ExchangeCode), Param(":term", o.TerminalId), Param(":branch", o.BranchCode));
        }

        /// <summary>The terminals of the Optiontyp list (square-off or SBU).</summary>
        public clsZipFile getSqOffCtclTerminalDetails(string Optiontyp, out string[] RoleButton)
        {
            RoleButton = RoleButtons("SBU CTCL Terminal Master");
            return ToZipFile(GetDataTable("select exchangecode, terminalid, branchcode from sqoffctclterminal where firmnumber = :firm and optiontype = :opt order by 1, 2",
                Param(":firm", User?.FirmNumber), Param(":opt", Optiontyp ?? "")));
        }
    }
}
