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
            return ToZipFile(GetList<ModFTPrefRiskTemplate>("select templatecode, templatename, concatestring from ftprefrisktemplate where firmnumber = :firm and concatestring = :s",
                Param(":firm", User?.FirmNumber), Param(":s", ConcateString)));
        }

        public clsZipFile GetFTPrefrenceRiskTempMaster(string tcOptionType, out string[] RoleButton)
        {
            RoleButton = RoleButtons(string.IsNullOrWhiteSpace(tcOptionType) ? "FTPrefrenceRiskTemplate" : tcOptionType);
            return ToZipFile(GetList<ModFTPrefRiskTemplate>("select templatecode, templatename, concatestring from ftprefrisktemplate where firmnumber = :firm order by templatecode",
                Param(":firm", User?.FirmNumber)));
        }

        public string SetFTPrefrenceRiskTempMaster(ModFTPrefRiskTemplate vFTParam, string UserAction)
        {
            char action = UserActionOf(UserAction);
            string sql = action == 'A' ? "insert into ftprefrisktemplate values (:firm, :code, :name, :s) on conflict do nothing"
                : action == 'E' ? "update ftprefrisktemplate set templatename = :name, concatestring = :s where firmnumber = :firm and templatecode = :code"
                : action == 'D' ? "delete from ftprefrisktemplate where firmnumber = :firm and templatecode = :code" : null;
            if (sql == null)
                return "Unknown action " + UserAction;
            int rows = ExecuteNonQuery(sql, Param(":firm", User?.FirmNumber), Param(":code", vFTParam.TemplateCode), Param(":name", vFTParam.TemplateName), Param(":s", vFTParam.ConcateString ?? ""));
            return Outcome("Template " + vFTParam.TemplateCode, action, rows);
        }
    }
}
