/*
 * Lists and edits per-client option values in clientglobaloption, limited to the user's firm. An
 * add first runs the client check. SaveByAction then gets insert, update and delete statements
 * keyed by firm, client and option name. The insert succeeds only for a client present in the
 * firm's client master.
 */
using Model;

namespace BLL
{
    /// <summary>Options set client by client (clientglobaloption).</summary>
    public class bllClientGlobalOption : bllBase
    {
        public bllClientGlobalOption(modUser user) : base(user)
        {
        }

        /// <summary>Each client's value of the option (all options when none is named).</summary>
        public clsZipFile getClientGlobalDetails(string OptionName, out string[] RoleButton)
        {
            RoleButton = RoleButtons("Client Global Option");
            // A null option name lists every option, and rows are ordered by option name, then
            // client.
            return ToZipFile(GetDataTable("select o.clientcode, c.clientname, o.optionname, o.optionvalue from clientglobaloption o join clientmaster c using (firmnumber, clientcode) " +
                "where o.firmnumber = :firm and (:name = '' or o.optionname = :name) order by 3, 1", Param(":firm", User?.FirmNumber), Param(":name", OptionName ?? "")));
        }

        public string getclientglobalupdate(CliGlobalOptionParam vGlobalParam, string UserAction)
        {
            // An update changes only optionvalue, because the option name is part of the key.
            return (UserActionOf(UserAction) == 'A' ? MissingClient(vGlobalParam.ClientCode) : null) ?? SaveByAction("Option " + vGlobalParam.OptionName + " of client " + vGlobalParam.ClientCode, UserAction,
                "insert into clientglobaloption select :firm, :code, :name, :value where exists (select 1 from clientmaster where firmnumber = :firm and clientcode = :code) on conflict do nothing",
                "update clientglobaloption set optionvalue = :value where firmnumber = :firm and clientcode = :code and optionname = :name",
                "delete from clientglobaloption where firmnumber = :firm and clientcode = :code and optionname = :name",
                Param(":firm", User?.FirmNumber), Param(":code", vGlobalParam.ClientCode), Param(":name", vGlobalParam.OptionName), Param(":value", vGlobalParam.OptionValue));
        }
    }
}
