/*
 * Lists, searches and saves clients' DP accounts for the user's firm. Accounts joins
 * clientdpaccount to clientmaster and to the firm's kind 'D' entries in dpmaster, while Dps serves
 * the dpmaster lookups. GetdpidDetails passes SaveByAction one insert, one update and one delete
 * statement with their shared parameters. For an add, it first asks MissingClient about the client
 * code. Reads go out through PagedLoad or ToZipFile.
 */
using System.Data;
using Model;

namespace BLL
{
    /// <summary>A client's DP IDs (clientdpaccount), with the DP's name from dpmaster.</summary>
    public class bllClientdpidmaster : bllBase
    {
        /// <summary>
        /// An empty :code lists every client's accounts; the left join keeps an account whose DP id
        /// has no dpmaster row, with a null dpname; rows sort by client code, DP id, beneficiary
        /// id.
        /// </summary>
        const string Accounts = "select a.clientcode, c.clientname, a.dpid, d.dpname, a.beneficiaryid, a.isdefault from clientdpaccount a join clientmaster c using (firmnumber, clientcode) " +
            "left join dpmaster d on d.firmnumber = a.firmnumber and d.kind = 'D' and d.dpid = a.dpid where a.firmnumber = :firm and (:code = '' or a.clientcode = :code) order by 1, 3, 5";

        public bllClientdpidmaster(modUser user) : base(user)
        {
        }

        /// <summary>
        /// filter is pasted into the SQL text and may refer to :v, which is bound to value or to ""
        /// when it is null.
        /// </summary>
        DataTable Dps(string filter, string value)
        {
            return GetDataTable("select dpid, dpname, depository, dpcode from dpmaster where firmnumber = :firm and kind = 'D' and " + filter + " order by dpid",
                Param(":firm", User?.FirmNumber), Param(":v", value ?? ""));
        }

        public clsZipFile GetClientDMaster(string dpid)
        {
            return ToZipFile(Dps("dpid = :v", dpid));
        }

        public clsZipFile GetClientDPDetails(int? vRecordnumber, bool AllRecords, string cclientcode, out int vCount, out string[] RoleButton)
        {
            RoleButton = RoleButtons("Client DP ID Master");
            // A null client code becomes "", which lists the accounts of all the firm's clients.
            return PagedLoad(GetDataTable(Accounts, Param(":firm", User?.FirmNumber), Param(":code", cclientcode ?? "")), vRecordnumber, AllRecords, out vCount);
        }

        public string GetdpidDetails(ClientmasterSplitdpid vAddressParam, string UserAction)
        {
            // For an add ('A'), a non-null answer from MissingClient is returned and nothing is
            // saved; other actions go straight to SaveByAction. The insert checks clientmaster
            // itself and does nothing on a conflicting row; an edit changes only isdefault,
            // matched on client, DP id and beneficiary id.
            return (UserActionOf(UserAction) == 'A' ? MissingClient(vAddressParam.ClientCode) : null) ?? SaveByAction("DP ID " + vAddressParam.DpId + " " + vAddressParam.BeneficiaryId + " of client " + vAddressParam.ClientCode, UserAction,
                "insert into clientdpaccount (firmnumber, clientcode, dpid, beneficiaryid, isdefault) select :firm, :code, :dpid, :ben, :def where exists " +
                "(select 1 from clientmaster where firmnumber = :firm and clientcode = :code) on conflict do nothing",
                "update clientdpaccount set isdefault = :def where firmnumber = :firm and clientcode = :code and dpid = :dpid and beneficiaryid = :ben",
                "delete from clientdpaccount where firmnumber = :firm and clientcode = :code and dpid = :dpid and beneficiaryid = :ben",
                Param(":firm", User?.FirmNumber), Param(":code", vAddressParam.ClientCode), Param(":dpid", vAddressParam.DpId),
                Param(":ben", vAddressParam.BeneficiaryId), Param(":def", vAddressParam.IsDefault));
        }

        /// <summary>The client's demat accounts with its name and PAN.</summary>
        public clsZipFile getDematDetails(string lcClientcode)
        {
            // Sorting isdefault descending puts the highest flag value first, then orders by DP id
            // and beneficiary id.
            return ToZipFile(GetDataTable("select a.clientcode, c.clientname, c.pan, a.dpid, a.beneficiaryid, a.isdefault from clientdpaccount a join clientmaster c using (firmnumber, clientcode) " +
                "where a.firmnumber = :firm and a.clientcode = :code order by a.isdefault desc, 4, 5", Param(":firm", User?.FirmNumber), Param(":code", lcClientcode ?? "")));
        }

        /// <summary>DPs whose name (tnAngleselection 1) or DP id (else) holds lcFilter.</summary>
        public clsZipFile getdpSearchMaster(int tnAngleselection, string lcFilter)
        {
            // The searched column is chosen in code and lcFilter only fills :v, so an empty or
            // null filter lists every kind 'D' DP of the firm.
            return ToZipFile(Dps((tnAngleselection == 1 ? "dpname" : "dpid") + " ilike '%' || :v || '%'", lcFilter));
        }
    }
}
