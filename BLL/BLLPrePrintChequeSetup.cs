using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Pre-printed layouts (printsetup): each field's print position per setup kind, for the common layout, a bank or exchange (code) and its branch.</summary>
    public class BLLPrePrintChequeSetup : bllBase
    {
        public BLLPrePrintChequeSetup(modUser user) : base(user)
        {
        }

        public clsZipFile getCBCode()
        {
            return ToZipFile(GetDataTable("select bankcode, bankname from bankmaster where firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)));
        }

        public clsZipFile getChequeSetup(string tcBankCode, string tcBranchCode, out string[] RoleButton)
        {
            RoleButton = RoleButtons("PrePrintChequeSetup");
            return ToZipFile(Layout("bankcode", tcBankCode, tcBranchCode, "CHEQUE"));
        }

        public string SaveChequeSetup(List<PrePrintChequeSetupSC> lst, List<PrePrintChequeSetupSC> lstBank, List<PrePrintChequeSetupSC> lstBranch, bool isGlobalSetting)
        {
            return SaveLayouts("CHEQUE", isGlobalSetting, Fields("BankCode", lst, lstBank, lstBranch));
        }

        /// <summary>Each field of the kinds where the branch's layout puts it, else the code's, else the common one.</summary>
        internal DataTable Layout(string key, string code, string branch, params string[] kinds)
        {
            return GetDataTable("select distinct on (kind, fieldname) kind, code " + key + ", branchcode, fieldname, toppos, leftpos from printsetup where firmnumber = :firm " +
                "and kind = any(:kinds) and (code, branchcode) in (('', ''), (:code, ''), (:code, :br)) order by kind, fieldname, code desc, branchcode desc",
                Param(":firm", User?.FirmNumber), Param(":kinds", kinds), Param(":code", code ?? ""), Param(":br", branch ?? ""));
        }

        /// <summary>Field rows (key, BranchCode, FieldName, TopPos, LeftPos) as {code, branch, field, top, left}: the common layout's, then per code, then per code and branch.</summary>
        internal static IEnumerable<object[]> Fields(string key, params IEnumerable<object>[] levels)
        {
            return levels.SelectMany((items, level) => (items ?? new object[0]).Select(o => new[] {
                level > 0 ? Prop(o, key) ?? "" : "", level > 1 ? Prop(o, "BranchCode") ?? "" : "", Prop(o, "FieldName"), Prop(o, "TopPos"), Prop(o, "LeftPos") }));
        }

        internal static object Prop(object item, string name)
        {
            return item.GetType().GetProperty(name).GetValue(item);
        }

        /// <summary>Saves the fields, each layout replacing what its code and branch had; oneForAll keeps only the common layout.</summary>
        internal string SaveLayouts(string kind, bool oneForAll, IEnumerable<object[]> fields)
        {
            var rows = fields.Where(f => !oneForAll || (string)f[0] + f[1] == "").ToList();
            ExecuteNonQuery("delete from printsetup where firmnumber = :firm and kind = :kind and (:all = 1 or code || '/' || branchcode = any(:levels))", Param(":firm", User?.FirmNumber),
                Param(":kind", kind), Param(":all", oneForAll ? 1 : 0), Param(":levels", rows.Select(f => f[0] + "/" + f[1]).Distinct().ToArray()));
            foreach (object[] f in rows)
                ExecuteNonQuery("insert into printsetup values (:firm, :kind, :code, :br, :field, :top, :left)", Param(":firm", User?.FirmNumber), Param(":kind", kind),
                    Param(":code", f[0]), Param(":br", f[1]), Param(":field", f[2]), Param(":top", f[3]), Param(":left", f[4]));
            return kind + " setup saved: " + rows.Count + " field(s)";
        }
    }
}
