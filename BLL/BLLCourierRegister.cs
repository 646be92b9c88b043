/*
 * Looks up couriers for a search by matching filter text against courier code and name.
 */
using Model;

namespace BLL
{
    public class BLLCourierRegister : bllBase
    {
        public BLLCourierRegister(modUser user) : base(user)
        {
        }

        /// <summary>The couriers whose code or name holds the filter.</summary>
        public clsZipFile getCourierMasterSearch(string tcFilterString, string tcOptionType)
        {
            // ilike makes the match case-insensitive; a null filter becomes empty, giving '%%',
            // which lists every courier.
            return ToZipFile(GetDataTable("select couriercode, couriername from couriermaster where couriercode ilike '%' || :filter || '%' or couriername ilike '%' || :filter || '%' order by 1",
                Param(":filter", tcFilterString ?? "")));
        }
    }
}
