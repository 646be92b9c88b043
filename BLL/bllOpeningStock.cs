/*
 * Maintains a client's opening stock in openingstock, with two kinds sharing the table: 'X' for
 * extra holdings and 'P' for portfolio. Both save methods go through Save, which deletes the
 * removed scrips first and then upserts the listed ones. The class also checks the user's rights,
 * searches cash companies by a substring, and reads a client's rows.
 */
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    public class bllOpeningStock : bllBase
    {
        public bllOpeningStock(modUser user) : base(user)
        {
        }

        public string CheckRoleOpeningBooks(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Opening Stock");
            // An empty string means the user has buttons on this screen; otherwise the message
            // names the user.
            return RoleButton.Length == 0 ? "No rights on Opening Stock for " + User?.UserName : "";
        }

        public clsZipFile SearchCashCompanyMaster(string lcSubString)
        {
            return ToZipFile(GetDataTable("select companycode, companyname from cashcompanymaster where firmnumber = :firm and concat(companycode, ' ', companyname) ilike '%' || :s || '%'",
                Param(":firm", User?.FirmNumber), Param(":s", lcSubString ?? "")));
        }

        public clsZipFile getOpeningStockdetails(modOpeningStockparam param)
        {
            return ToZipFile(GetDataTable("select kind, clientcode, scripcode, quantity, rate from openingstock where firmnumber = :firm and clientcode = :cl order by kind, scripcode",
                Param(":firm", User?.FirmNumber), Param(":cl", param.ClientCode)));
        }

        public string saveClextraholding(List<modClextraholdings> listdeleteditems, List<modClextraholdings> listclextraholding, modOpeningStockparam param)
        {
            // The extra-holdings list is passed where modOpeningStock rows are expected, so its
            // items must convert to modOpeningStock.
            return Save("X", listdeleteditems, listclextraholding, param);
        }

        public string savePortfolio(List<modOpeningStock> listdeleteditems, List<modOpeningStock> listscrip, modOpeningStockparam param)
        {
            return Save("P", listdeleteditems, listscrip, param);
        }

        string Save(string kind, IEnumerable<modOpeningStock> deleted, IEnumerable<modOpeningStock> saved, modOpeningStockparam param)
        {
            // A null list counts as empty. Each delete runs as its own statement, and the
            // affected-row counts are summed. Because deletes run before the upserts, a scrip that
            // appears in both lists ends up saved.
            int gone = (deleted ?? new modOpeningStock[0]).Sum(row => ExecuteNonQuery("delete from openingstock where firmnumber = :firm and kind = :k and clientcode = :cl and scripcode = :sc",
                Param(":firm", User?.FirmNumber), Param(":k", kind), Param(":cl", param.ClientCode), Param(":sc", row.ScripCode)));
            // An existing client and scrip row of the same kind gets its quantity and rate
            // updated, so each listed row adds one to kept whether it was inserted or updated.
            int kept = (saved ?? new modOpeningStock[0]).Sum(row => ExecuteNonQuery(@"insert into openingstock values (:firm, :k, :cl, :sc, :qty, :rate)
 on conflict (firmnumber, kind, clientcode, scripcode) do update set quantity = excluded.quantity, rate = excluded.rate",
                Param(":firm", User?.FirmNumber), Param(":k", kind), Param(":cl", param.ClientCode), Param(":sc", row.ScripCode), Param(":qty", row.Quantity), Param(":rate", row.Rate)));
            return kept + " row(s) saved, " + gone + " deleted";
        }
    }
}
