/*
 * Lists and saves the firm's zones, each a zone code with a name, using bllBase's PagedLoad and
 * SaveByAction; both queries are limited to the session user's firm.
 */
using Model;

namespace BLL
{
    public class bllZonalMaster : bllBase
    {
        public bllZonalMaster(modUser user) : base(user)
        {
        }

        public clsZipFile GetZonal(int? vRecordnumber, bool AllRecords, string tcOptionType, out int vCount)
        {
            return PagedLoad(GetDataTable("select zonecode, zonename from zonemaster where firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)),
                vRecordnumber, AllRecords, out vCount);
        }

        public string GetZoneDetails(ZonalParam vZonalParam, string UserAction)
        {
            // The insert leaves an existing zone code untouched, so renaming a zone needs the
            // update action.
            return SaveByAction("Zone " + vZonalParam.ZoneCode, UserAction,
                "insert into zonemaster values (:firm, :code, :name) on conflict do nothing",
                "update zonemaster set zonename = :name where firmnumber = :firm and zonecode = :code",
                "delete from zonemaster where firmnumber = :firm and zonecode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", vZonalParam.ZoneCode), Param(":name", vZonalParam.ZoneName));
        }
    }
}
