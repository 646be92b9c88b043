/*
 * Keeps the CTCL terminal rows of the current user's firm in nbfcctclterminal and serves them as a
 * grid zip or a printed file. Saving hands SaveByAction an insert, an update and a delete
 * statement along with the user action. Both reads go through Terminals, so the grid and the print
 * show the same rows in the same order.
 */
using System.Data;
using Model;

namespace BLL
{
    public class bllCTCLterminal : bllBase
    {
        public bllCTCLterminal(modUser user) : base(user)
        {
        }

        public string ExProcCTCLterminal(CTCLterminalParam vGetProcCTCLtermParam, string UserAction)
        {
            var o = vGetProcCTCLtermParam;
            // The firm always comes from the user, never from the parameter. An insert of an
            // existing key is ignored by on conflict do nothing. Update and delete match firm,
            // exchange and terminal, so an update can change only branch and client.
            return SaveByAction("CTCL terminal " + o.TerminalId, UserAction,
                "insert into nbfcctclterminal values (:firm, :exch, :term, :branch, :client) on conflict do nothing",
                "update nbfcctclterminal set branchcode = :branch, clientcode = :client where firmnumber = :firm and exchangecode = :exch and terminalid = :term",
                "delete from nbfcctclterminal where firmnumber = :firm and exchangecode = :exch and terminalid = :term",
                Param(":firm", User?.FirmNumber), Param(":exch", o.ExchangeCode), Param(":term", o.TerminalId), Param(":branch", o.BranchCode), Param(":client", o.ClientCode));
        }

        /// <summary>Prints the terminals to tcfilename; p_OutputType is the file's kind, XML or CSV (empty when there are none).</summary>
        public clsZipFile GetDosCTCLTerminal(string tcfilename, int tncopies, int tnFileType, string tcFirmname, out string p_OutputType)
        {
            return PrintFile(Terminals(), tcfilename, tnFileType, "ctclterminals", "Exchange,Terminal,Branch,Client", out p_OutputType, tcFirmname, tncopies);
        }

        public clsZipFile getCTCLterminal(out string[] RoleButton)
        {
            RoleButton = RoleButtons("NBFC CTCL Terminal Master");
            return ToZipFile(Terminals());
        }

        DataTable Terminals()
        {
            return GetDataTable("select exchangecode, terminalid, branchcode, clientcode from nbfcctclterminal where firmnumber = :firm order by 1, 2", Param(":firm", User?.FirmNumber));
        }
    }
}
