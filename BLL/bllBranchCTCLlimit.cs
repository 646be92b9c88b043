/*
 * Reads and maintains the firm's branch CTCL limits (buy, sell and net per exchange and segment).
 * The list comes back zipped with the user's role buttons for the screen, and the save method runs
 * the add, change or delete statement for a single limit row.
 */
using Model;

namespace BLL
{
    public class bllBranchCTCLlimit : bllBase
    {
        public bllBranchCTCLlimit(modUser user) : base(user)
        {
        }

        public clsZipFile getBranchCTCLimit(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Branch CTCL Limit");
            // The left join keeps a limit row whose branch is missing from branchmaster; its
            // branchname then comes back null.
            return ToZipFile(GetDataTable("select l.branchcode, b.branchname, l.exchangecode, l.segment, l.buylimit, l.selllimit, l.netlimit, l.effectivedate from branchctcllimit l"
                + " left join branchmaster b on b.firmnumber = l.firmnumber and b.branchcode = l.branchcode where l.firmnumber = :firm order by l.branchcode, l.exchangecode, l.segment",
                Param(":firm", User?.FirmNumber)));
        }

        public string ExProcBranchCTCLimit(BranchCTCLimitParam vGetProcBranchCTCLimit, string UserAction)
        {
            var o = vGetProcBranchCTCLimit;
            // All three statements share one parameter set keyed by firm, branch, exchange and
            // segment. A null segment is saved as CM, so that row must also be passed with CM to
            // be changed or deleted.
            return SaveByAction("CTCL limit of branch " + o.BranchCode, UserAction,
                "insert into branchctcllimit values (:firm, :branch, :exch, :seg, :buy, :sell, :net) on conflict do nothing",
                "update branchctcllimit set buylimit = :buy, selllimit = :sell, netlimit = :net where firmnumber = :firm and branchcode = :branch and exchangecode = :exch and segment = :seg",
                "delete from branchctcllimit where firmnumber = :firm and branchcode = :branch and exchangecode = :exch and segment = :seg",
                Param(":firm", User?.FirmNumber), Param(":branch", o.BranchCode), Param(":exch", o.ExchangeCode), Param(":seg", o.Segment ?? "CM"),
                Param(":buy", o.BuyLimit), Param(":sell", o.SellLimit), Param(":net", o.NetLimit));
        }
    }
}
