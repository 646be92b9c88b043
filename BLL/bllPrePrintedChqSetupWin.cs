using Model;

namespace BLL
{
    /// <summary>The branch operator profile: the branches each operator of the firm may work on (branchoperator).</summary>
    public class bllPrePrintedChqSetupWin : bllBase
    {
        public bllPrePrintedChqSetupWin(modUser user) : base(user)
        {
        }

        /// <summary>The firm's operators and branches to pick from.</summary>
        public clsZipFile getBrOprProfileBasicDtls()
        {
            return ToZipFile(GetDataTable("select 'OPERATOR' kind, username code, employeeid codename from usermaster where firmnumber = :firm " +
                "union all select 'BRANCH', branchcode, branchname from branchmaster where firmnumber = :firm order by 1, 2", Param(":firm", User?.FirmNumber)));
        }

        public clsZipFile getBranchOptProfile(string tcOperator, out string[] RoleButton)
        {
            RoleButton = RoleButtons("BranchOperatorProfile");
            return ToZipFile(GetDataTable("select o.operator, o.branchcode, b.branchname from branchoperator o left join branchmaster b on b.firmnumber = o.firmnumber and b.branchcode = o.branchcode " +
                "where o.firmnumber = :firm and o.operator = :op order by 2", Param(":firm", User?.FirmNumber), Param(":op", (tcOperator ?? "").Trim())));
        }

        /// <summary>Replaces the operator's branches with those of BranchCodes (a comma list) that the firm has.</summary>
        public string BranchOptProfileUpdate(BranchOperatorProfileParam vBranchOperatorProfileParam)
        {
            string op = (vBranchOperatorProfileParam.Operator ?? "").Trim();
            if (ExecuteScalar("select 1 from usermaster where firmnumber = :firm and username = :op", Param(":firm", User?.FirmNumber), Param(":op", op)) == null)
                return "Operator " + op + " not found";
            ExecuteNonQuery("delete from branchoperator where firmnumber = :firm and operator = :op", Param(":firm", User?.FirmNumber), Param(":op", op));
            int saved = ExecuteNonQuery("insert into branchoperator select :firm, :op, branchcode from branchmaster where firmnumber = :firm and branchcode = any(string_to_array(:codes, ','))",
                Param(":firm", User?.FirmNumber), Param(":op", op), Param(":codes", bllRelRiskFact.Codes(vBranchOperatorProfileParam.BranchCodes)));
            return saved + " branch(es) saved for operator " + op;
        }
    }
}
