/*
 * Serves the firm's reference master and the client screen's lookup lists. The lookup getters all
 * go through Lookup, which matches list kinds with LIKE, so FATCA% returns several lists at once.
 * The reference getter joins each reference to its state name from the same STATE list, and the
 * setter hands SaveByAction the insert, update and delete statements.
 */
using Model;

namespace BLL
{
    public class bllReferenceMaster : bllBase
    {
        public bllReferenceMaster(modUser user) : base(user)
        {
        }

        /// <summary>A lookup list of the client screen: the referencelist rows whose kind matches the pattern, by name.</summary>
        clsZipFile Lookup(string kind)
        {
            // Not filtered by firm. Rows are sorted by kind and then by name, so each list in a
            // pattern stays grouped.
            return ToZipFile(GetDataTable("select listkind, code, name from referencelist where listkind like :kind order by 1, 3", Param(":kind", kind)));
        }

        public clsZipFile GenerateStateList()
        {
            return Lookup("STATE");
        }

        public clsZipFile GetAddProof()
        {
            return Lookup("ADDPROOF");
        }

        public clsZipFile GetDesignation()
        {
            return Lookup("DESIGNATION");
        }

        /// <summary>Every FATCA list (kinds starting FATCA), each row with its kind.</summary>
        public clsZipFile GetFatcaMasters()
        {
            return Lookup("FATCA%");
        }

        public clsZipFile GetOccupation()
        {
            return Lookup("OCCUPATION");
        }

        /// <summary>The references, each with its state's name (with vCourierCode, that one's row).</summary>
        public clsZipFile GetReferenceMaster(int? vRecordnumber, bool AllRecords, string vCourierCode, out int vCount, out string[] RoleButton)
        {
            RoleButton = RoleButtons("Reference Master");
            // The left join keeps references whose state code has no STATE entry, with a null
            // statename. A non-empty vCourierCode goes to ViewLoad with its flag set, and
            // ViewLoad's last out value is dropped.
            return ViewLoad(GetDataTable("select r.referencecode, r.referencename, r.city, r.statecode, s.name as statename, r.mobile from referencemaster r " +
                "left join referencelist s on s.listkind = 'STATE' and s.code = r.statecode where r.firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)),
                vRecordnumber, AllRecords, !string.IsNullOrEmpty(vCourierCode), vCourierCode, out vCount, out int _);
        }

        public string SetReferenceMaster(getReferenceMaster vReferenceMasterParam, string UserAction, out string gMessage)
        {
            getReferenceMaster r = vReferenceMasterParam;
            // Insert values follow the table order firm, code, name, city, state, mobile, and any
            // conflict makes the insert do nothing. The message is both returned and given back
            // through gMessage.
            return gMessage = SaveByAction("Reference " + r.ReferenceCode, UserAction,
                "insert into referencemaster values (:firm, :code, :name, :city, :state, :mobile) on conflict do nothing",
                "update referencemaster set referencename = :name, city = :city, statecode = :state, mobile = :mobile where firmnumber = :firm and referencecode = :code",
                "delete from referencemaster where firmnumber = :firm and referencecode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", r.ReferenceCode), Param(":name", r.ReferenceName), Param(":city", r.City),
                Param(":state", r.StateCode), Param(":mobile", r.Mobile));
        }
    }
}
