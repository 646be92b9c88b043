using Model;

namespace BLL
{
    public class bllHirerchymaster : bllBase
    {
        public bllHirerchymaster(modUser user) : base(user)
        {
        }

        const string StateAccounts = "select statecode, gstin, accountcode from stategstaccount where firmnumber = :firm ";

        public clsZipFile GetStateAccDetails(int? RecordNum, bool AllRecords, string tcOptionType, string tcOptionName, out int count, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionName ?? tcOptionType ?? "State GST Account");
            return PagedLoad(GetDataTable(StateAccounts + "order by 1", Param(":firm", User?.FirmNumber)), RecordNum, AllRecords, out count);
        }

        /// <summary>The state accounts whose state, GSTIN or account code holds tcMainstring.</summary>
        public clsZipFile GetStateGstAccDet(string tcMainstring)
        {
            return ToZipFile(GetDataTable(StateAccounts + "and (statecode ilike :s or gstin ilike :s or accountcode ilike :s) order by 1",
                Param(":firm", User?.FirmNumber), Param(":s", "%" + tcMainstring + "%")));
        }

        public string SaveStateGstAcc(modStateGstAcc param)
        {
            return SaveByAction("State account " + param.StateCode, param.UserAction,
                "insert into stategstaccount values (:firm, :state, :gstin, :acc) on conflict do nothing",
                "update stategstaccount set gstin = :gstin, accountcode = :acc where firmnumber = :firm and statecode = :state",
                "delete from stategstaccount where firmnumber = :firm and statecode = :state",
                Param(":firm", User?.FirmNumber), Param(":state", param.StateCode), Param(":gstin", param.Gstin), Param(":acc", param.AccountCode));
        }
    }
}
