/*
 * Keeps the firm's list of debarred entities keyed by PAN. A single search query serves both the
 * criteria search and the paged grid. Saving passes insert, update and delete statements to
 * SaveByAction along with the user action.
 */
using System;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllDebarredEntity : bllBase
    {
        public bllDebarredEntity(modUser user) : base(user)
        {
        }

        DataTable Rows(string search)
        {
            // The search is trimmed and wrapped in %, so " abc " becomes %abc%. It is then matched
            // case-insensitively against PAN, name and order number, and a blank search lists
            // every row.
            return GetDataTable("select pan, entityname, orderno, orderdate, debarreduntil from debarredentity where firmnumber = :firm and (pan ilike :s or entityname ilike :s or orderno ilike :s) order by pan",
                Param(":firm", User?.FirmNumber), Param(":s", "%" + (search ?? "").Trim() + "%"));
        }

        public clsZipFile GetDebarredAccCriteria(string searchCriteria)
        {
            return ToZipFile(Rows(searchCriteria));
        }

        public clsZipFile GetDebarredDetails(int? vRecordnumber, bool AllRecords, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            // Role buttons depend on the option type as well as the screen name.
            RoleButton = RoleButtons(tcOptionType, "Debarred Entity");
            return PagedLoad(Rows(""), vRecordnumber, AllRecords, out vCount);
        }

        public string UpdateDebarredEntity(DebarredEntityParam vDebarredEntity, string useraction)
        {
            // Naming the columns in the insert keeps it independent of the table's column order.
            // PAN is the key for the update and the delete.
            return SaveByAction("Debarred entity " + vDebarredEntity.Pan, useraction,
                "insert into debarredentity (firmnumber, pan, entityname, orderno, orderdate, debarreduntil) values (:firm, :pan, :name, :ord, :odate, :until) on conflict do nothing",
                "update debarredentity set entityname = :name, orderno = :ord, orderdate = :odate, debarreduntil = :until where firmnumber = :firm and pan = :pan",
                "delete from debarredentity where firmnumber = :firm and pan = :pan",
                Param(":firm", User?.FirmNumber), Param(":pan", vDebarredEntity.Pan), Param(":name", vDebarredEntity.EntityName),
                Param(":ord", vDebarredEntity.OrderNo), Param(":odate", vDebarredEntity.OrderDate), Param(":until", vDebarredEntity.DebarredUntil));
        }
    }
}
