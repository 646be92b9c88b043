/*
 * Maintains a firm's account groups, rows of code, name and optional parent code in accountgroup,
 * and every statement is filtered by the current user's firm number. Reads come back through
 * ToZipFile or PagedLoad. The paged listing also returns the role buttons and the parent-less
 * groups offered as parents. Both write methods go through Save, which binds the group's fields
 * once and hands SaveByAction the shared insert and delete statements together with a
 * method-specific change statement.
 */
using System.Data;
using Model;

namespace BLL
{
    public class bllAccountGroup : bllBase
    {
        /// <summary>
        /// Add fills the columns by position: firm, code, name, parent. Adding a key that already
        /// exists leaves the stored row as it was. Delete removes only that group's row; rows that
        /// name it as their parent are left unchanged.
        /// </summary>
        const string Add = "insert into accountgroup values (:firm, :code, :name, :parent) on conflict do nothing",
            Delete = "delete from accountgroup where firmnumber = :firm and groupcode = :code";

        public bllAccountGroup(modUser user) : base(user)
        {
        }

        /// <summary>The groups that already hold the code (ignoring case).</summary>
        public clsZipFile CheckGroupCodeDetails(string ActGroupCode)
        {
            return ToZipFile(GetDataTable("select groupcode, groupname, parentgroup from accountgroup where firmnumber = :firm and upper(groupcode) = upper(:code)",
                Param(":firm", User?.FirmNumber), Param(":code", ActGroupCode)));
        }

        /// <summary>The groups with their parent's name; AccountGroup holds the primary groups to choose a parent from.</summary>
        public clsZipFile GetAccountGroupDetail(int? RecordNum, bool AllRecords, string OptionType, out int count, out string[] RoleButton, out clsZipFile AccountGroup)
        {
            RoleButton = RoleButtons(OptionType, "Account Group Master");
            AccountGroup = GetGroupComboDetails();
            return PagedLoad(GetDataTable("select g.groupcode, g.groupname, g.parentgroup, p.groupname parentname from accountgroup g " +
                "left join accountgroup p on p.firmnumber = g.firmnumber and p.groupcode = g.parentgroup where g.firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)),
                RecordNum, AllRecords, out count);
        }

        public string GetAccountGroupMaster(getAccountGroup vExchParam, string UserAction)
        {
            return Save(vExchParam, UserAction, "update accountgroup set groupname = :name, parentgroup = :parent where firmnumber = :firm and groupcode = :code");
        }

        /// <summary>As GetAccountGroupMaster, but a change moves the group, and the groups under it, to NewGroupCode.</summary>
        public string GetActGroupUpdate(getAccountGroup vActGrpParam, string UserAction)
        {
            // Example: renaming A to X, where B sits under A, turns row A's code into X and row
            // B's parent into X; no group name is changed.
            return Save(vActGrpParam, UserAction, "update accountgroup set groupcode = case groupcode when :code then :newcode else groupcode end, " +
                "parentgroup = case parentgroup when :code then :newcode else parentgroup end where firmnumber = :firm and :code in (groupcode, parentgroup)");
        }

        /// <summary>The primary groups (those under no other), the defaults a group is put under.</summary>
        public clsZipFile GetGroupComboDetails()
        {
            return ToZipFile(GetDataTable("select groupcode, groupname from accountgroup where firmnumber = :firm and parentgroup is null order by 1", Param(":firm", User?.FirmNumber)));
        }

        string Save(getAccountGroup g, string userAction, string change)
        {
            // With no NewGroupCode the new code equals the old one, so the move statement rewrites
            // codes to themselves.
            return SaveByAction("Account group " + g.GroupCode, userAction, Add, change, Delete, Param(":firm", User?.FirmNumber), Param(":code", g.GroupCode),
                Param(":name", g.GroupName), Param(":parent", g.ParentGroup), Param(":newcode", g.NewGroupCode ?? g.GroupCode));
        }
    }
}
