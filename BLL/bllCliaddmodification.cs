/*
 * Reads and writes a firm's client addresses, one row per client and address type. The shared
 * query text Addresses joins clientmaster to clientaddress and ends in "and ", so each reader
 * appends its own client condition. GetAddressDetails passes fixed insert, update and delete
 * statements, with the user's action, to SaveByAction.
 */
using Model;

namespace BLL
{
    /// <summary>A client's addresses by type (clientaddress).</summary>
    public class bllCliaddmodification : bllBase
    {
        /// <summary>
        /// The address type filter sits in the join condition, so with :type set, a client without
        /// that type still gets one row with null address columns instead of being dropped.
        /// </summary>
        const string Addresses = "select c.clientcode, c.clientname, a.addresstype, a.address1, a.address2, a.city, a.state, a.pincode, a.mobile from clientmaster c " +
            "left join clientaddress a on a.firmnumber = c.firmnumber and a.clientcode = c.clientcode and (:type = '' or a.addresstype = :type) where c.firmnumber = :firm and ";

        public bllCliaddmodification(modUser user) : base(user)
        {
        }

        public string GetAddressDetails(CliAddModificationParam vAddressParam, string UserAction)
        {
            // On action 'A', a message from MissingClient wins through ?? and nothing is saved;
            // the insert also checks clientmaster itself, and on conflict do nothing makes a
            // second address of the same type insert no row.
            return (UserActionOf(UserAction) == 'A' ? MissingClient(vAddressParam.ClientCode) : null) ?? SaveByAction("Address " + vAddressParam.AddressType + " of client " + vAddressParam.ClientCode, UserAction,
                "insert into clientaddress select :firm, :code, :type, :a1, :a2, :city, :state, :pin, :mobile where exists " +
                "(select 1 from clientmaster where firmnumber = :firm and clientcode = :code) on conflict do nothing",
                "update clientaddress set address1 = :a1, address2 = :a2, city = :city, state = :state, pincode = :pin, mobile = :mobile where firmnumber = :firm and clientcode = :code and addresstype = :type",
                "delete from clientaddress where firmnumber = :firm and clientcode = :code and addresstype = :type",
                Param(":firm", User?.FirmNumber), Param(":code", vAddressParam.ClientCode), Param(":type", vAddressParam.AddressType), Param(":a1", vAddressParam.Address1),
                Param(":a2", vAddressParam.Address2), Param(":city", vAddressParam.City), Param(":state", vAddressParam.State), Param(":pin", vAddressParam.PinCode), Param(":mobile", vAddressParam.Mobile));
        }

        /// <summary>The addresses of the client (all clients when none is given): one row a client and address type.</summary>
        public clsZipFile GetClientAddress(int? vRecordnumber, bool AllRecords, string cclientcode, out int vCount, out string[] RoleButton)
        {
            RoleButton = RoleButtons("Client Address Modification");
            // An empty or null client code lists every client, and "a.clientcode is not null"
            // drops clients with no address.
            return PagedLoad(GetDataTable(Addresses + "(:code = '' or c.clientcode = :code) and a.clientcode is not null order by 1, 3",
                Param(":firm", User?.FirmNumber), Param(":type", ""), Param(":code", cclientcode ?? "")), vRecordnumber, AllRecords, out vCount);
        }

        /// <summary>Clients whose name (tnAngleselection 1) or code (else) holds lcFilter, with their addresses of type tcSearchFor (all types when null);
        /// tnOptionNo 1 keeps only the clients that have such an address.</summary>
        public clsZipFile getSearchMaster(int tnAngleselection, string lcFilter, int tnOptionNo, string tcSearchFor)
        {
            // Only the two fixed column names are ever concatenated, while the filter text is
            // bound; ilike matches case-insensitively, so "ab" finds "XABY". With tnOptionNo other
            // than 1, clients with no matching address stay in, with null address columns.
            return ToZipFile(GetDataTable(Addresses + (tnAngleselection == 1 ? "c.clientname" : "c.clientcode") + " ilike '%' || :filter || '%' and (:option <> 1 or a.clientcode is not null) order by 1, 3",
                Param(":firm", User?.FirmNumber), Param(":type", tcSearchFor ?? ""), Param(":filter", lcFilter ?? ""), Param(":option", tnOptionNo)));
        }

        /// <summary>The states and their cities that the firm's client addresses hold.</summary>
        public clsZipFile getstatecitylookup()
        {
            // Null or empty states and cities are both left out, since neither passes "<> ''".
            return ToZipFile(GetDataTable("select distinct state, city from clientaddress where firmnumber = :firm and state <> '' and city <> '' order by 1, 2", Param(":firm", User?.FirmNumber)));
        }
    }
}
