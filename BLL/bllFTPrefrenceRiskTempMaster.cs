/*
 * Reads and maintains the firm's preference risk templates. CheckConcateString finds templates
 * with an identical preference string, and GetFTPrefrenceRiskTempMaster lists them all along with
 * the role buttons. SetFTPrefrenceRiskTempMaster adds, changes or deletes one template through
 * SaveByAction.
 */
using Model;

namespace BLL
{
    public class bllFTPrefrenceRiskTempMaster : bllBase
    {
        public bllFTPrefrenceRiskTempMaster(modUser user) : base(user)
        {
        }

        /// <summary>The saved templates whose preference string is the one given.</summary>
        public clsZipFile CheckConcateString(string ConcateString)
        {
            // An exact string comparison; a null ConcateString matches nothing in SQL.
            return ToZipFile(GetList<ModFTPrefRiskTemplate>("select templatecode, templatename, concatestring from ftprefrisktemplate where firmnumber = :firm and concatestring = :s",
                Param(":firm", User?.FirmNumber), Param(":s", ConcateString)));
        }

        public clsZipFile GetFTPrefrenceRiskTempMaster(string tcOptionType, out string[] RoleButton)
        {
            // A blank option falls back to FTPrefrenceRiskTemplate when looking up role buttons.
            RoleButton = RoleButtons(string.IsNullOrWhiteSpace(tcOptionType) ? "FTPrefrenceRiskTemplate" : tcOptionType);
            return ToZipFile(GetList<ModFTPrefRiskTemplate>("select templatecode, templatename, concatestring from ftprefrisktemplate where firmnumber = :firm order by templatecode",
                Param(":firm", User?.FirmNumber)));
        }

        public string SetFTPrefrenceRiskTempMaster(ModFTPrefRiskTemplate vFTParam, string UserAction)
        {
            // SaveByAction picks one of the three statements by UserAction. The insert ignores
            // conflicts, so an existing code is left unchanged. A null preference string is saved
            // as "".
            return SaveByAction("Template " + vFTParam.TemplateCode, UserAction, "insert into ftprefrisktemplate values (:firm, :code, :name, :s) on conflict do nothing",
                "update ftprefrisktemplate set templatename = :name, concatestring = :s where firmnumber = :firm and templatecode = :code",
                "delete from ftprefrisktemplate where firmnumber = :firm and templatecode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", vFTParam.TemplateCode), Param(":name", vFTParam.TemplateName), Param(":s", vFTParam.ConcateString ?? ""));
        }
    }
}
