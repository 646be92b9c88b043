using System.Data;
using Model;

namespace BLL
{
    /// <summary>Sub-groups of families (FullFamilyMaster's SubGroupCode, SubGroupName and FamilyCode).</summary>
    public class bllSubGroupMaster : bllBase
    {
        const string Columns = "select subgroupcode, subgroupname, familycode from subgroupmaster where firmnumber = :firm ";

        public bllSubGroupMaster(modUser user) : base(user)
        {
        }

        /// <summary>The sub-groups (with vSubGroupCode, that one's row); IsLoadCountry has no country list to load.</summary>
        public clsZipFile GetSubGroupMaster(int? vRecordnumber, bool AllRecords, string vSubGroupCode, bool IsLoadCountry, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType, "Sub Group Master");
            return ViewLoad(GetDataTable(Columns + "order by 1", Param(":firm", User?.FirmNumber)), vRecordnumber, AllRecords, !string.IsNullOrEmpty(vSubGroupCode), vSubGroupCode, out vCount, out int _);
        }

        /// <summary>The sub-groups whose code or name starts with tcMainString, by code (by name when tnAngleselection is 2);
        /// with cOutputFileName, their print file.</summary>
        public clsZipFile GetSubfamily(int tnAngleselection, string tcMainString, string cOutputFileName, int NoOfCopies, string tcCompnayName, string cAction)
        {
            DataTable rows = GetDataTable(Columns + "and (subgroupcode ilike :s || '%' or subgroupname ilike :s || '%') order by case when :sel = 2 then subgroupname else subgroupcode end",
                Param(":firm", User?.FirmNumber), Param(":s", tcMainString ?? ""), Param(":sel", tnAngleselection));
            return string.IsNullOrWhiteSpace(cOutputFileName) ? ToZipFile(rows) : PrintFile(rows, cOutputFileName, 1, "SubGroupMaster", "Code,Name,Family", out _, tcCompnayName, NoOfCopies);
        }

        /// <summary>Adds, changes or deletes the sub-group by UserAction; gMessage is the message returned.</summary>
        public string SetSubGroupMaster(FullFamilyMaster vSubGroupParam, string UserAction, out string gMessage)
        {
            FullFamilyMaster g = vSubGroupParam;
            return gMessage = SaveByAction("Sub-group " + g.SubGroupCode, UserAction,
                "insert into subgroupmaster values (:firm, :code, :name, :family) on conflict do nothing",
                "update subgroupmaster set subgroupname = :name, familycode = :family where firmnumber = :firm and subgroupcode = :code",
                "delete from subgroupmaster where firmnumber = :firm and subgroupcode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", g.SubGroupCode), Param(":name", g.SubGroupName), Param(":family", g.FamilyCode));
        }

        public clsZipFile getSubGroupMasterSearch(string tcMainstring)
        {
            return ToZipFile(GetDataTable(Columns + "and subgroupcode || ' ' || coalesce(subgroupname, '') ilike '%' || :s || '%' order by 1", Param(":firm", User?.FirmNumber), Param(":s", tcMainstring ?? "")));
        }
    }
}
