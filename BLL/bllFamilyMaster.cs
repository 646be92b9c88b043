using System.Data;
using Model;

namespace BLL
{
    public class bllFamilyMaster : bllBase
    {
        const string Columns = "select familycode, familyname, branchcode, segments from familymaster where firmnumber = :firm ";

        public bllFamilyMaster(modUser user) : base(user)
        {
        }

        /// <summary>Every exchange segment, none active: the grid of a new family.</summary>
        public clsZipFile GetBlankFamilySegmentActivation(string tcOptionName)
        {
            return ToZipFile(GetDataTable("select exchangecode, segment, 0 as active from exchangemaster order by 1"));
        }

        /// <summary>The families (with vFamilyCode, that family's row); IsLoadCountry has no country list to load.</summary>
        public clsZipFile GetFamilyDetails(int? vRecordnumber, bool AllRecords, string vFamilyCode, bool IsLoadCountry, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType, "Family Master");
            return ViewLoad(GetDataTable(Columns + "order by 1", Param(":firm", User?.FirmNumber)), vRecordnumber, AllRecords, !string.IsNullOrEmpty(vFamilyCode), vFamilyCode, out vCount, out int _);
        }

        /// <summary>The branches a family can belong to.</summary>
        public clsZipFile GetFamilyOtherDetails()
        {
            return ToZipFile(GetDataTable("select branchcode, branchname from branchmaster where firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)));
        }

        /// <summary>The exchange segments that are active (tnActive 1) or not (0) for the family.</summary>
        public clsZipFile GetFamilySegmentActivation(string vFamilyCode, int tnActive)
        {
            return ToZipFile(GetDataTable("select exchangecode, segment, :act as active from exchangemaster where coalesce(exchangecode = any(string_to_array((" +
                "select segments from familymaster where firmnumber = :firm and familycode = :code), ',')), false) = (:act = 1) order by 1",
                Param(":act", tnActive), Param(":firm", User?.FirmNumber), Param(":code", vFamilyCode ?? "")));
        }

        /// <summary>Adds, changes or deletes the family by UserAction; gMessage is the message returned.</summary>
        public string SetFamilyDetails(FullFamilyMaster vFamilyParam, string UserAction, out string gMessage)
        {
            FullFamilyMaster f = vFamilyParam;
            return gMessage = SaveByAction("Family " + f.FamilyCode, UserAction,
                "insert into familymaster (firmnumber, familycode, familyname, branchcode, segments) values (:firm, :code, :name, :branch, :seg) on conflict do nothing",
                "update familymaster set familyname = :name, branchcode = :branch, segments = :seg where firmnumber = :firm and familycode = :code",
                "delete from familymaster where firmnumber = :firm and familycode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", f.FamilyCode), Param(":name", f.FamilyName), Param(":branch", f.BranchCode), Param(":seg", f.Segments));
        }

        /// <summary>The families whose code or name starts with tcMainString, by code (by name when tnAngleSelection is 2);
        /// with tcOutputFileName, their print file.</summary>
        public clsZipFile getfamily(string tcMainString, int tnAngleSelection, string tcOutputFileName, int tnNoOfCopies, string tcCompnayName, string tcAction)
        {
            DataTable rows = GetDataTable(Columns + "and (familycode ilike :s || '%' or familyname ilike :s || '%') order by case when :sel = 2 then familyname else familycode end",
                Param(":firm", User?.FirmNumber), Param(":s", tcMainString ?? ""), Param(":sel", tnAngleSelection));
            return string.IsNullOrWhiteSpace(tcOutputFileName) ? ToZipFile(rows) : PrintFile(rows, tcOutputFileName, 1, "FamilyMaster", "Code,Name,Branch,Segments", out _, tcCompnayName, tnNoOfCopies);
        }

        public clsZipFile getfamilyMasterSearch(string tcMainstring)
        {
            return ToZipFile(GetDataTable(Columns + "and familycode || ' ' || coalesce(familyname, '') ilike '%' || :s || '%' order by 1", Param(":firm", User?.FirmNumber), Param(":s", tcMainstring ?? "")));
        }
    }
}
