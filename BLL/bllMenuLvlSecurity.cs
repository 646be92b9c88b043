/*
 * Manages logins, roles and menu rights. It adds, changes or removes a database login together
 * with its usermaster and userrole rows, and rewrites an operator's firm rights from an upload. It
 * also stores and reads per-user theme items and lists and saves the menu tree. Flag, RightsSql
 * and Rights are shared internal helpers that turn text flags and upload lines into SQL and
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllMenuLvlSecurity : bllBase
    {
        public bllMenuLvlSecurity(modUser user) : base(user)
        {
        }

        /// <summary>A flag sent as text: on when it starts with 1, Y or T.</summary>
        internal static bool Flag(string value) => "1YT".IndexOf(char.ToUpperInvariant((value ?? "").Trim().FirstOrDefault())) >= 0;

        /// <summary>Inserts into firmrights or rolemenu the rights of a file's "menu|view|add|edit|delete" line (1 allows), after the owner's columns.</summary>
        internal static string RightsSql(string table, string who) =>
            "insert into " + table + " select " + who + ", :menu, :v = '1', :a = '1', :e = '1', :d = '1' on conflict do nothing";

        /// <summary>
        /// Pairs the first five fields of an upload line with :menu, :v, :a, :e and :d in order.
        /// Missing fields become "0", so "Sales|1" grants view only. RightsSql compares each flag
        /// with '1', so only exactly "1" allows.
        /// </summary>
        internal static OracleParameter[] Rights(string[] f) =>
            new[] { ":menu", ":v", ":a", ":e", ":d" }.Select((name, i) => Param(name, f.ElementAtOrDefault(i) ?? "0")).ToArray();

        public clsZipFile getUserDetails(string lcRole)
        {
            // The join means only users holding the role appear, limited to the current firm.
            return ToZipFile(GetDataTable("select username, profilename, mobile, emailid, locked, isadmin from usermaster join userrole using (username) " +
                "where rolename = :role and firmnumber = :firm order by 1", Param(":role", lcRole ?? ""), Param(":firm", User.FirmNumber)));
        }

        /// <summary>The menus of software type OpType (blank: all) with the role's rights on them.</summary>
        public clsZipFile getRoleGridDetails(string lcRole, string OpType)
        {
            // The left join keeps every menu, and "is true" turns a missing rolemenu row (null)
            // into false. A blank type matches every software type.
            return ToZipFile(GetDataTable("select m.menuname, m.parentmenu, r.allowview is true allowview, r.allowadd is true allowadd, r.allowedit is true allowedit, " +
                "r.allowdelete is true allowdelete from menumaster m left join rolemenu r on r.menuname = m.menuname and r.rolename = :role where :type in ('', m.softwaretype) " +
                "order by m.sortorder, m.menuname", Param(":role", lcRole ?? ""), Param(":type", OpType ?? "")));
        }

        /// <summary>Adds, changes or deletes a database login with its usermaster row and roles (RoleList: the comma-separated roles, serialized and compressed).
        /// A change sets the password only when lcResetPass is on.</summary>
        public string ExProcMenuLvlSec(byte[] RoleList, string UserAction, string lcUsername, string lcPassword, string lcConfPassword, string lcProfile, string icpasswordexpire, string iclocked, string icadmin, string lcResetPass, string lcMobile, string lcEmailId)
        {
            // UserActionOf yields the action letter, and ' ' marks text it did not recognise; this
            // is rejected before any write.
            char action = UserActionOf(UserAction);
            string name = lcUsername ?? "";
            if (action == ' ')
                return "User: unknown action " + UserAction;
            // The confirmation is ignored for a delete. Null is treated as empty, so two nulls
            // pass.
            if (action != 'D' && (lcPassword ?? "") != (lcConfPassword ?? ""))
                return "Password and confirmation differ";
            // Builds a fresh parameter array on each call. The password is sent only on add or
            // when a reset is flagged, otherwise as empty text. An expiry flag sets the date to
            // yesterday, so the login starts out expired; otherwise the date is null.
            OracleParameter[] login() => new[] { Param(":usr", name), Param(":pwd", action == 'A' || Flag(lcResetPass) ? lcPassword ?? "" : ""),
                Param(":lock", Flag(iclocked) ? "Y" : "N"), Param(":until", Flag(icpasswordexpire) ? (object)DateTime.Today.AddDays(-1) : DBNull.Value), Param(":act", action.ToString()) };
            const string setLogin = "select setuserlogin(:usr, :pwd, :lock, cast(:until as date), :act)";
            if (action == 'D')
                ExecuteScalar(setLogin, login());
            // Because of on conflict do nothing, adding an existing user returns 0 rows. An empty
            // mobile is stored as null numeric.
            int rows = ExecuteNonQuery(action == 'A' ? "insert into usermaster (username, firmnumber, profilename, mobile, emailid, locked, isadmin) values (:usr, :firm, :prof, cast(nullif(:mob, '') as numeric), :mail, :lock, :adm) on conflict do nothing"
                : action == 'E' ? "update usermaster set profilename = :prof, mobile = cast(nullif(:mob, '') as numeric), emailid = :mail, locked = :lock, isadmin = :adm where username = :usr and firmnumber = :firm"
                : "delete from usermaster where username = :usr and firmnumber = :firm", Param(":usr", name), Param(":firm", User.FirmNumber), Param(":prof", lcProfile),
                Param(":mob", lcMobile ?? ""), Param(":mail", lcEmailId), Param(":lock", Flag(iclocked) ? "Y" : "N"), Param(":adm", Flag(icadmin)));
            // Zero rows means an add of an existing user, or an edit or delete of a user not in
            // this firm. The method then stops before touching the login or roles.
            if (rows == 0)
                return Outcome("User " + lcUsername, action, rows);
            if (action != 'D')
                ExecuteScalar(setLogin, login());
            // Roles are replaced wholesale. All of the user's rows are deleted first, and none are
            // re-added on a delete.
            ExecuteNonQuery("delete from userrole where username = :usr", Param(":usr", name));
            // RoleList is decompressed to comma-separated text. A null or empty list gives no
            // roles, and each name is trimmed.
            foreach (string role in action == 'D' || RoleList == null || RoleList.Length == 0 ? new string[0] : Compressor.DecompExecute<string>(RoleList, "").Split(','))
                ExecuteNonQuery("insert into userrole values (:usr, :role) on conflict do nothing", Param(":usr", name), Param(":role", role.Trim()));
            return Outcome("User " + lcUsername, action, rows);
        }

        /// <summary>Sets lcoperatorName's rights in lcFirm from the file UserMenu ("menu|view|add|edit|delete") and saves its log-in settings of option tcoptionname.</summary>
        public string UpdateInsertMenus(string UserMenu, string lcoperatorName, string lcFirm, string OptionType, string tcoptionname, int allowclient, int allowusr2save, int regloginno, string regedno, string deviceinfo)
        {
            // Returns new parameters on each call so every statement gets its own array.
            OracleParameter[] who() => new[] { Param(":firm", lcFirm ?? ""), Param(":usr", lcoperatorName ?? "") };
            // Existing rights are cleared first, so a menu missing from the file loses all rights.
            ExecuteNonQuery("delete from firmrights where firmnumber = :firm and username = :usr", who());
            // The sum counts rows actually inserted. A line the table rejects as a conflict adds
            // 0.
            int menus = ReadUpload(UserMenu).Sum(f => ExecuteNonQuery(RightsSql("firmrights", ":firm, :usr"), who().Concat(Rights(f)).ToArray()));
            // Upserts the operator's option row, and allowed is always set true.
            ExecuteNonQuery("insert into operatoroption values (:firm, :usr, :type, :opt, true, :cli, :save, :regno, :reged, :dev) on conflict (firmnumber, username, optiontype, optionname) " +
                "do update set (allowed, allowclient, allowusr2save, regloginno, regedno, deviceinfo) = (true, :cli, :save, :regno, :reged, :dev)", who().Concat(new[] { Param(":type", OptionType ?? ""),
                Param(":opt", tcoptionname ?? ""), Param(":cli", allowclient), Param(":save", allowusr2save), Param(":regno", regloginno), Param(":reged", regedno), Param(":dev", deviceinfo) }).ToArray());
            return menus + " menu right(s) saved for " + lcoperatorName;
        }

        public string UpdateTilesThm(Dictionary<string, byte[]> _Param)
        {
            // A null dictionary is treated as empty. Each item is upserted by user and item name.
            foreach (KeyValuePair<string, byte[]> item in _Param ?? new Dictionary<string, byte[]>())
                ExecuteNonQuery("insert into usertheme values (:usr, :item, :val) on conflict (username, itemname) do update set itemvalue = :val",
                    Param(":usr", User.UserName), Param(":item", item.Key), Param(":val", item.Value));
            // The count is the number of items passed in, whatever each statement affected.
            return (_Param?.Count ?? 0) + " theme item(s) saved";
        }

        /// <summary>The login's theme: colours as text, wallpaper and logo as bytes; returns the names of the items saved.</summary>
        public string getBackImgColr(out string mBackground, out string mForeground, out byte[] vWallpaper, out byte[] MyLogo)
        {
            // `as byte[]` turns a null itemvalue into null.
            Dictionary<string, byte[]> theme = GetDataTable("select itemname, itemvalue from usertheme where username = :usr order by 1", Param(":usr", User.UserName))
                .Rows.Cast<DataRow>().ToDictionary(r => r[0].ToString(), r => r[1] as byte[]);
            byte[] item(string name) => theme.ContainsKey(name) ? theme[name] : null;
            // Colours are stored as UTF-8 bytes. A missing item gives an empty string.
            mBackground = Encoding.UTF8.GetString(item("Background") ?? new byte[0]);
            mForeground = Encoding.UTF8.GetString(item("Foreground") ?? new byte[0]);
            vWallpaper = item("Wallpaper");
            MyLogo = item("Logo");
            return string.Join(",", theme.Keys);
        }

        /// <summary>The menu hierarchy; only the tiles for the tile master form.</summary>
        public clsZipFile getMenuDetaila(bool tilemasterForm)
        {
            // When :tiles is false the condition is true for every row, so all menus are returned.
            return ToZipFile(GetDataTable("select menuname, softwaretype, parentmenu, istile, sortorder from menumaster where not :tiles or istile order by softwaretype, sortorder, menuname",
                Param(":tiles", tilemasterForm)));
        }

        /// <summary>Saves the menus of the XML file: one element a menu, its attributes type (software type), menu, parent, tile (1 for a tile) and sort.</summary>
        public string UpdateMenusTiles(string tcXmlfile)
        {
            // Each direct child of the root is one menu. A missing type becomes "", a missing sort
            // becomes 0, and tile goes through Flag, so "1", "Y" or "T" marks a tile. The result
            // sums the upserted rows.
            return XDocument.Load(getDownloadPath(SafeFileName(tcXmlfile, ""), false)).Root.Elements().Sum(e => ExecuteNonQuery("insert into menumaster values (:type, :menu, :parent, :tile, :sort) " +
                "on conflict (softwaretype, menuname) do update set parentmenu = :parent, istile = :tile, sortorder = :sort", Param(":type", (string)e.Attribute("type") ?? ""),
                Param(":menu", (string)e.Attribute("menu")), Param(":parent", (string)e.Attribute("parent")), Param(":tile", Flag((string)e.Attribute("tile"))),
                Param(":sort", (int?)e.Attribute("sort") ?? 0))) + " menu(s) saved";
        }
    }
}
