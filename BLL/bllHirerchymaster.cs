/*
 * Lists, searches and saves the firm's state GST accounts and its hierarchy levels. The full lists
 * are paged through PagedLoad, and every save goes through SaveByAction with insert, update and
 * delete SQL. A level's number is worked out in SQL from its parent's level each time the level is
 * saved.
 */
using System;
using Model;

namespace BLL
{
    public class bllHirerchymaster : bllBase
    {
        public bllHirerchymaster(modUser user) : base(user)
        {
        }

        /// <summary>
        /// The trailing space lets "and ..." or "order by" be appended; every query built on it
        /// keeps the firm filter.
        /// </summary>
        const string StateAccounts = "select statecode, gstin, accountcode from stategstaccount where firmnumber = :firm ";

        public clsZipFile GetStateAccDetails(int? RecordNum, bool AllRecords, string tcOptionType, string tcOptionName, out int count, out string[] RoleButton)
        {
            // tcOptionName is used unless it is null, in which case tcOptionType is used.
            RoleButton = RoleButtons(tcOptionName ?? tcOptionType, "State GST Account");
            // With no user, the firm binds as null. The whole result, ordered by state code, is
            // then handed to PagedLoad.
            return PagedLoad(GetDataTable(StateAccounts + "order by 1", Param(":firm", User?.FirmNumber)), RecordNum, AllRecords, out count);
        }

        /// <summary>The state accounts whose state, GSTIN or account code holds tcMainstring.</summary>
        public clsZipFile GetStateGstAccDet(string tcMainstring)
        {
            // ilike is case-insensitive, and a null or blank search gives "%%", which matches
            // every row with any of the three fields set.
            return ToZipFile(GetDataTable(StateAccounts + "and (statecode ilike :s or gstin ilike :s or accountcode ilike :s) order by 1",
                Param(":firm", User?.FirmNumber), Param(":s", "%" + tcMainstring + "%")));
        }

        public string SaveStateGstAcc(modStateGstAcc param)
        {
            // The insert lists no columns, so its values follow the table's column order: firm,
            // state, GSTIN, account. A state that is already present is not added again.
            return SaveByAction("State account " + param.StateCode, param.UserAction,
                "insert into stategstaccount values (:firm, :state, :gstin, :acc) on conflict do nothing",
                "update stategstaccount set gstin = :gstin, accountcode = :acc where firmnumber = :firm and statecode = :state",
                "delete from stategstaccount where firmnumber = :firm and statecode = :state",
                Param(":firm", User?.FirmNumber), Param(":state", param.StateCode), Param(":gstin", param.Gstin), Param(":acc", param.AccountCode));
        }

        const string Levels = "select hierarchycode, hierarchyname, parentcode, levelno from hierarchymaster where firmnumber = :firm ";

        public clsZipFile GetHirerchyDetails()
        {
            // Ordered by level, then code, so parents come before their children.
            return ToZipFile(GetDataTable(Levels + "order by levelno, 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Adds, changes or deletes a level as UserAction says; one under a parent is a level below it.</summary>
        public string AddHirerchyMaster(ModHirerchyMaster param)
        {
            // The level is the parent's levelno plus one, or 1 when no parent row matches, an
            // empty parent included. A parent at level 2 gives 3. Only the saved row is
            // renumbered; the levels of its children are not updated.
            const string level = "coalesce((select levelno + 1 from hierarchymaster where firmnumber = :firm and hierarchycode = :parent), 1)";
            // A null parent is bound as "", so the level starts at 1.
            return SaveByAction("Hierarchy " + param.HierarchyCode, param.UserAction, "insert into hierarchymaster values (:firm, :code, :name, :parent, " + level + ") on conflict do nothing",
                "update hierarchymaster set hierarchyname = :name, parentcode = :parent, levelno = " + level + " where firmnumber = :firm and hierarchycode = :code",
                "delete from hierarchymaster where firmnumber = :firm and hierarchycode = :code",
                Param(":firm", User.FirmNumber), Param(":code", param.HierarchyCode), Param(":name", param.HierarchyName), Param(":parent", param.ParentCode ?? ""));
        }

        public clsZipFile GetHierarchyDetails(int? vRecordnumber, bool AllRecords, string OptionType, out int vCount, out string[] RoleButton)
        {
            RoleButton = RoleButtons(OptionType, "Hierarchy Master");
            return PagedLoad(GetDataTable(Levels + "order by 1", Param(":firm", User.FirmNumber)), vRecordnumber, AllRecords, out vCount);
        }

        /// <summary>The levels whose code starts with tcSearchKey and whose name holds tcsubstring.</summary>
        public clsZipFile HierarchyExcelDet(string tcSearchKey, string tcsubstring)
        {
            // Blank key and substring match every level.
            return ToZipFile(GetDataTable(Levels + "and hierarchycode ilike :key || '%' and hierarchyname ilike '%' || :sub || '%' order by 1",
                Param(":firm", User.FirmNumber), Param(":key", tcSearchKey ?? ""), Param(":sub", tcsubstring ?? "")));
        }
}
}
