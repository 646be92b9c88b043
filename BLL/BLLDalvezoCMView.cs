/*
 * Reads client rows with their branch name for the user's firm: one client by code, or all clients
 * ordered by code.
 */
using Model;

namespace BLL
{
    public class BLLDalvezoCMView : bllBase
    {
        /// <summary>
        /// The left join keeps clients whose branch has no branchmaster row, with branchname null.
        /// </summary>
        const string View = "select c.clientcode, c.clientname, c.branchcode, b.branchname, c.familycode, c.email, c.pan, c.active " +
            "from clientmaster c left join branchmaster b using (firmnumber, branchcode) where c.firmnumber = :firm";

        public BLLDalvezoCMView(modUser user) : base(user)
        {
        }

        public clsZipFile getClientDetailView(ModClient client)
        {
            return ToZipFile(GetDataTable(View + " and c.clientcode = :code", Param(":firm", User?.FirmNumber), Param(":code", client?.ClientCode)));
        }

        public clsZipFile getClientView()
        {
            return ToZipFile(GetDataTable(View + " order by 1", Param(":firm", User?.FirmNumber)));
        }
    }
}
