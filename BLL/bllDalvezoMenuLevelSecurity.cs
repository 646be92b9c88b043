/*
 * Manages role rights on menus whose software type is DALVEZO. One method lists those menus. The
 * other wipes a role's rights on them and refills them, either by copying a named user's firm
 * rights or from an uploaded file, and returns a count message.
 */
using System.Linq;
using Model;

namespace BLL
{
    public class bllDalvezoMenuLevelSecurity : bllBase
    {
        const string Dalvezo = "DALVEZO";

        public bllDalvezoMenuLevelSecurity(modUser user) : base(user)
        {
        }

        public clsZipFile getDalvezoMenu()
        {
            return ToZipFile(GetDataTable("select menuname, parentmenu, istile, sortorder from menumaster where softwaretype = :type order by sortorder, menuname", Param(":type", Dalvezo)));
        }

        /// <summary>Replaces the role's rights on the Dalvezo menus: the same as cSameAsUserName's firm rights when one is named, else from the file's "menu|view|add|edit|delete".</summary>
        public string UpdateDalvezoMenuSecurity(string CfileName, string CroleID, string cSameAsUserName)
        {
            const string menus = "menuname in (select menuname from menumaster where softwaretype = :type)";
            // The delete runs first and covers only DALVEZO menus, so the role's rights on other
            // software's menus stay as they are.
            ExecuteNonQuery("delete from rolemenu where rolename = :role and " + menus, Param(":role", CroleID ?? ""), Param(":type", Dalvezo));
            int rows = !string.IsNullOrWhiteSpace(cSameAsUserName)
                ? ExecuteNonQuery("insert into rolemenu select :role, menuname, allowview, allowadd, allowedit, allowdelete from firmrights where firmnumber = :firm and username = :same and " + menus,
                    Param(":role", CroleID ?? ""), Param(":firm", User.FirmNumber), Param(":same", cSameAsUserName), Param(":type", Dalvezo))
                : ReadUpload(CfileName).Sum(f => ExecuteNonQuery(bllMenuLvlSecurity.RightsSql("rolemenu", ":role"), bllMenuLvlSecurity.Rights(f).Concat(new[] { Param(":role", CroleID ?? "") }).ToArray()));
            return rows + " Dalvezo menu right(s) set for role " + CroleID;
        }
    }
}
