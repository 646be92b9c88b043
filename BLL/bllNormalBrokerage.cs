using System;
using Model;

namespace BLL
{
    public class bllNormalBrokerage : bllBase
    {
        public bllNormalBrokerage(modUser user) : base(user)
        {
        }

        /// <summary>Adds, changes or deletes the firm's client-specific brokerage template by UserAction; any other action prints the templates to lcFile and names it.</summary>
        public string GetClientSpecTempMast(ClientSpecificTemplateMasterSC lstClientSpecTempMastFinal, string UserAction, string tcOptionType, string lcFile)
        {
            var t = lstClientSpecTempMastFinal ?? new ClientSpecificTemplateMasterSC();
            var binds = new[] { Param(":firm", User?.FirmNumber), Param(":code", t.TemplateCode), Param(":name", t.TemplateName), Param(":exch", t.ExchangeCode),
                Param(":perc", t.BrokeragePerc), Param(":min", t.MinBrokerage) };
            char action = UserActionOf(UserAction);
            if (action == ' ')
                return WriteReportFile(GetDataTable("select * from clientspectemplate where firmnumber = :firm order by templatecode", binds[0]), lcFile, "ClientSpecTemplate.csv", null)?.ZipName ?? "";
            string sql = action == 'A' ? "insert into clientspectemplate values (:firm, :code, :name, :exch, :perc, :min)"
                : action == 'E' ? "update clientspectemplate set templatename = :name, exchangecode = :exch, brokerageperc = :perc, minbrokerage = :min where firmnumber = :firm and templatecode = :code"
                : "delete from clientspectemplate where firmnumber = :firm and templatecode = :code";
            int rows = ExecuteNonQuery(sql, action == 'D' ? new[] { binds[0], binds[1] } : binds);
            return rows == 0 ? "No template " + t.TemplateCode : "Template " + t.TemplateCode + (action == 'A' ? " added" : action == 'E' ? " changed" : " deleted");
        }
    }
}
