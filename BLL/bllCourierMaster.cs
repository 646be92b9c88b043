/*
 * Maintains the courier master: GetCourierMaster loads the couriers (one code or all) through
 * PagedLoad along with the user's role buttons, and SetCourierMaster sends an add, edit or delete
 * through SaveByAction. The courier rows carry no firm number, so every firm reads and changes the
 * same list.
 */
using Model;

namespace BLL
{
    public class bllCourierMaster : bllBase
    {
        public bllCourierMaster(modUser user) : base(user)
        {
        }

        /// <summary>The couriers (only vCourierCode's when given), paged; RoleButton from the option type's rights.</summary>
        public clsZipFile GetCourierMaster(int? vRecordnumber, bool AllRecords, string vCourierCode, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType, "Courier Master");
            // A null or blank code makes the test true for every row; a given code, such as "BD",
            // keeps only that courier's row.
            return PagedLoad(GetDataTable("select couriercode, couriername from couriermaster where coalesce(:code, '') in ('', couriercode) order by couriercode",
                Param(":code", vCourierCode)), vRecordnumber, AllRecords, out vCount);
        }

        /// <summary>Saves a courier by UserAction; gMessage and the result both say what was done.</summary>
        public string SetCourierMaster(getCourierMaster vCourierParam, string UserAction, out string gMessage)
        {
            // On an add, "on conflict do nothing" leaves an existing code's row as it is.
            gMessage = SaveByAction("Courier " + vCourierParam.CourierCode, UserAction,
                "insert into couriermaster values (:code, :name) on conflict do nothing",
                "update couriermaster set couriername = :name where couriercode = :code",
                "delete from couriermaster where couriercode = :code",
                Param(":code", vCourierParam.CourierCode), Param(":name", vCourierParam.CourierName));
            return gMessage;
        }
    }
}
