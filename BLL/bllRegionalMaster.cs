/*
 * Keeps the firm's regions and their zones. The getters read the regions joined to their zone
 * names and the zone list, both with the Regional Master role buttons; the setter hands
 * SaveByAction the insert, update and delete statements.
 */
using Model;

namespace BLL
{
    public class bllRegionalMaster : bllBase
    {
        const string Screen = "Regional Master";

        public bllRegionalMaster(modUser user) : base(user)
        {
        }

        public string ExProcRegionalMast(RegionalMasterParam vGetProcRegionalParam, string UserAction)
        {
            RegionalMasterParam r = vGetProcRegionalParam;
            // Insert values follow the table order firm, code, name, zone; any conflict makes the
            // insert do nothing.
            return SaveByAction("Region " + r.RegionCode, UserAction,
                "insert into regionmaster values (:firm, :code, :name, :zone) on conflict do nothing",
                "update regionmaster set regionname = :name, zonecode = :zone where firmnumber = :firm and regioncode = :code",
                "delete from regionmaster where firmnumber = :firm and regioncode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", r.RegionCode), Param(":name", r.RegionName), Param(":zone", r.ZoneCode));
        }

        /// <summary>The regions, each with its zone's code and name.</summary>
        public clsZipFile getRegionalDetails(out string[] RoleButton)
        {
            RoleButton = RoleButtons(Screen);
            // Joined on firm and zone code; the left join keeps regions with no matching zone,
            // with a null zonename.
            return ToZipFile(GetDataTable("select r.regioncode, r.regionname, r.zonecode, z.zonename from regionmaster r left join zonemaster z " +
                "on z.firmnumber = r.firmnumber and z.zonecode = r.zonecode where r.firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)));
        }

        public clsZipFile getZonalCode(out string[] RoleButton)
        {
            RoleButton = RoleButtons(Screen);
            return ToZipFile(GetDataTable("select zonecode, zonename from zonemaster where firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)));
        }
    }
}
