/*
 * Keeps the branches each operator of the user's firm may work on, and reads and saves the Win
 * cheque layout. The profile side lists operators and branches, reads one operator's branches, and
 * replaces them once the operator is found. The layout side copies field rows (fieldname, toppos,
 * leftpos) onto the matching Top and Left properties of one PrePrintedChqWinSC, and Rows turns
 * those property pairs back into field rows for SaveLayouts. Every layout field therefore needs
 * both a Top and a Left property.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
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
            // The kind column tells the rows apart; ordering by kind and then code puts every
            // BRANCH row before the OPERATOR rows.
            return ToZipFile(GetDataTable("select 'OPERATOR' kind, username code, employeeid codename from usermaster where firmnumber = :firm " +
                "union all select 'BRANCH', branchcode, branchname from branchmaster where firmnumber = :firm order by 1, 2", Param(":firm", User?.FirmNumber)));
        }

        public clsZipFile getBranchOptProfile(string tcOperator, out string[] RoleButton)
        {
            RoleButton = RoleButtons("BranchOperatorProfile");
            // The left join keeps an operator's branch row even when branchmaster lacks that code;
            // its branchname is then null.
            return ToZipFile(GetDataTable("select o.operator, o.branchcode, b.branchname from branchoperator o left join branchmaster b on b.firmnumber = o.firmnumber and b.branchcode = o.branchcode " +
                "where o.firmnumber = :firm and o.operator = :op order by 2", Param(":firm", User?.FirmNumber), Param(":op", (tcOperator ?? "").Trim())));
        }

        /// <summary>Replaces the operator's branches with those of BranchCodes (a comma list) that the firm has.</summary>
        public string BranchOptProfileUpdate(BranchOperatorProfileParam vBranchOperatorProfileParam)
        {
            string op = (vBranchOperatorProfileParam.Operator ?? "").Trim();
            // An unknown operator returns here, before the delete, so its existing branches stay
            // untouched.
            if (ExecuteScalar("select 1 from usermaster where firmnumber = :firm and username = :op", Param(":firm", User?.FirmNumber), Param(":op", op)) == null)
                return "Operator " + op + " not found";
            ExecuteNonQuery("delete from branchoperator where firmnumber = :firm and operator = :op", Param(":firm", User?.FirmNumber), Param(":op", op));
            // Only codes the firm has in branchmaster are inserted, so unknown codes are dropped.
            // For example, "B1,B9" with no B9 saves 1 branch.
            int saved = ExecuteNonQuery("insert into branchoperator select :firm, :op, branchcode from branchmaster where firmnumber = :firm and branchcode = any(string_to_array(:codes, ','))",
                Param(":firm", User?.FirmNumber), Param(":op", op), Param(":codes", bllRelRiskFact.Codes(vBranchOperatorProfileParam.BranchCodes)));
            return saved + " branch(es) saved for operator " + op;
        }

        public clsZipFile getCBCodeWin()
        {
            return new BLLPrePrintChequeSetup(User).getCBCode();
        }

        /// <summary>The bank and branch's Win cheque layout as one PrePrintedChqWinSC: each field where the branch's, else the bank's, else the common layout puts it.</summary>
        public clsZipFile getChequeSetupWin(string tcBankCode, string tcBranchCode, out string[] RoleButton)
        {
            RoleButton = RoleButtons("PrePrintedChqSetupWin");
            DataTable fields = new BLLPrePrintChequeSetup(User).Layout("bankcode", tcBankCode, tcBranchCode, "CHEQUEWIN");
            var win = new PrePrintedChqWinSC { BankCode = tcBankCode, BranchCode = tcBranchCode };
            // A row with fieldname Amount sets AmountTop and AmountLeft. A name with no such
            // property makes GetProperty return null and the call throws.
            foreach (DataRow f in fields.Rows)
            {
                typeof(PrePrintedChqWinSC).GetProperty(f["fieldname"] + "Top").SetValue(win, f["toppos"]);
                typeof(PrePrintedChqWinSC).GetProperty(f["fieldname"] + "Left").SetValue(win, f["leftpos"]);
            }
            // With no field rows the result is packed from null instead of a list holding an empty
            // layout.
            return ToZipFile(fields.Rows.Count == 0 ? null : new List<PrePrintedChqWinSC> { win });
        }

        /// <summary>Saves the common Win layout, and unless ChkGlobalSetting, each bank's and branch's.</summary>
        public string SaveChequeSetupWin(PrePrintedChqWinSC lst, List<PrePrintedChqWinSC> lstBank, List<PrePrintedChqWinSC> lstBranch, bool ChkGlobalSetting)
        {
            // The single common layout is wrapped as a one-item level so all three levels go
            // through Rows alike.
            return new BLLPrePrintChequeSetup(User).SaveLayouts("CHEQUEWIN", ChkGlobalSetting, BLLPrePrintChequeSetup.Fields("BankCode", Rows(new[] { lst }), Rows(lstBank), Rows(lstBranch)));
        }

        /// <summary>Win layouts as field rows: each Top property with its Left.</summary>
        static IEnumerable<PrePrintChequeSetupSC> Rows(IEnumerable<PrePrintedChqWinSC> wins)
        {
            // A null list counts as empty and null entries are skipped. Each property ending in
            // Top gives a field name with Top removed, so DateTop becomes Date and is paired with
            // DateLeft.
            return (wins ?? new PrePrintedChqWinSC[0]).Where(w => w != null).SelectMany(w => typeof(PrePrintedChqWinSC).GetProperties().Where(p => p.Name.EndsWith("Top"))
                .Select(p => p.Name.Replace("Top", "")).Select(f => new PrePrintChequeSetupSC { BankCode = w.BankCode, BranchCode = w.BranchCode, FieldName = f,
                    TopPos = (decimal)BLLPrePrintChequeSetup.Prop(w, f + "Top"), LeftPos = (decimal)BLLPrePrintChequeSetup.Prop(w, f + "Left") }));
        }
    }
}
