/*
 * Maintains the firm's custodians (name, SEBI registration and client code) and offers client
 * search through bllNBFCPoaClientSlipBMast.
 */
using Model;

namespace BLL
{
    public class bllCustodian : bllBase
    {
        public bllCustodian(modUser user) : base(user)
        {
        }

        public string ExProcCustdionMast(CustodianParam vGetProcCustodianParam, string UserAction)
        {
            var o = vGetProcCustodianParam;
            // The result message names the custodian code. The insert fills columns by position
            // and adds nothing for an existing key.
            return SaveByAction("Custodian " + o.CustodianCode, UserAction,
                "insert into custodianmaster values (:firm, :code, :name, :sebi, :client) on conflict do nothing",
                "update custodianmaster set custodianname = :name, sebiregno = :sebi, clientcode = :client where firmnumber = :firm and custodiancode = :code",
                "delete from custodianmaster where firmnumber = :firm and custodiancode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", o.CustodianCode), Param(":name", o.CustodianName), Param(":sebi", o.SebiRegNo), Param(":client", o.ClientCode));
        }

        /// <summary>The clients whose code or name holds tcMainstring, for a custodian's client.</summary>
        public clsZipFile getClientList(string tcMainstring)
        {
            // The search runs with the same session user.
            return new bllNBFCPoaClientSlipBMast(User).getClientMaster(tcMainstring);
        }

        public clsZipFile getCustodian(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Custodian Master");
            // Role buttons come from Custodian Master, and the list is ordered by custodian code.
            return ToZipFile(GetDataTable("select custodiancode, custodianname, sebiregno, clientcode from custodianmaster where firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)));
        }
    }
}
