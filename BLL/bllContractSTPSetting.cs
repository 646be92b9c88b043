/*
 * Reads and saves each client's straight-through contract setting (provider, custodian code,
 * active flag) for the session firm. The listing joins clientcontractstp to clientmaster and pages
 * the result. The save is a single upsert that writes only when the client exists in clientmaster.
 */
using Model;

namespace BLL
{
    /// <summary>Clients whose contract notes go straight through (STP) by a provider (clientcontractstp).</summary>
    public class bllContractSTPSetting : bllBase
    {
        public bllContractSTPSetting(modUser user) : base(user)
        {
        }

        public clsZipFile GetContractSTPDetails(int? vRecordnumber, bool AllRecords, string cclientcode, out int vCount, out string[] RoleButton)
        {
            RoleButton = RoleButtons("Contract STP Setting");
            // An empty or null cclientcode turns the :code test off, so all of the firm's settings
            // come back, ordered by client code. The join drops any setting whose client is not in
            // clientmaster.
            return PagedLoad(GetDataTable("select s.clientcode, c.clientname, s.stpprovider, s.custodiancode, s.active from clientcontractstp s join clientmaster c using (firmnumber, clientcode) " +
                "where s.firmnumber = :firm and (:code = '' or s.clientcode = :code) order by 1", Param(":firm", User?.FirmNumber), Param(":code", cclientcode ?? "")),
                vRecordnumber, AllRecords, out vCount);
        }

        /// <summary>Saves the client's setting, adding it or replacing the one it had.</summary>
        public string GetContractStpDetails(ClientContractSTPParam vAddressParam)
        {
            int rows = ExecuteNonQuery("insert into clientcontractstp select :firm, :code, :provider, :custodian, :active where exists (select 1 from clientmaster where firmnumber = :firm and clientcode = :code) " +
                "on conflict (firmnumber, clientcode) do update set stpprovider = :provider, custodiancode = :custodian, active = :active", Param(":firm", User?.FirmNumber),
                Param(":code", vAddressParam.ClientCode), Param(":provider", vAddressParam.StpProvider), Param(":custodian", vAddressParam.CustodianCode), Param(":active", vAddressParam.Active));
            // When the client is not in clientmaster the insert selects no row, nothing conflicts,
            // and zero rows come back; otherwise the insert or the update counts one. For a code X
            // missing from clientmaster this returns "Client X not found".
            return rows == 0 ? "Client " + vAddressParam.ClientCode + " not found" : "Contract STP setting of client " + vAddressParam.ClientCode + " saved";
        }
    }
}
