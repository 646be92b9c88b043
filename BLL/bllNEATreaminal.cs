/*
 * Maintains the firm's NEAT terminal register: one method adds, updates or deletes a terminal
 * through SaveByAction, and the other lists the terminals with the screen's role buttons.
 */
using Model;

namespace BLL
{
    public class bllNEATreaminal : bllBase
    {
        public bllNEATreaminal(modUser user) : base(user)
        {
        }

        public string ExProcNeatMast(NEATerminalParam vGetProcNeatParam, string UserAction)
        {
            var o = vGetProcNeatParam;
            // SaveByAction is given one statement each for insert, update and delete. The insert
            // skips a row that conflicts with an existing one instead of failing.
            return SaveByAction("NEAT terminal " + o.TerminalId, UserAction,
                "insert into neatterminal values (:firm, :exch, :term, :branch, :usr) on conflict do nothing",
                "update neatterminal set branchcode = :branch, userid = :usr where firmnumber = :firm and exchangecode = :exch and terminalid = :term",
                "delete from neatterminal where firmnumber = :firm and exchangecode = :exch and terminalid = :term",
                Param(":firm", User?.FirmNumber), Param(":exch", o.ExchangeCode), Param(":term", o.TerminalId), Param(":branch", o.BranchCode), Param(":usr", o.UserId));
        }

        public clsZipFile getNEATeminalreg(out string[] RoleButton)
        {
            RoleButton = RoleButtons("NEAT Terminal Registration");
            return ToZipFile(GetDataTable("select exchangecode, terminalid, branchcode, userid from neatterminal where firmnumber = :firm order by 1, 2", Param(":firm", User?.FirmNumber)));
        }
    }
}
