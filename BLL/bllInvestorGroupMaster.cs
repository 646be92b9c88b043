/*
 * Maintains the investor groups of the login's firm: a paged grid, add, edit and delete through
 * SaveByAction, and a printable file. The grid and the print read the same Select text, so both
 * always show the same twelve columns in the same order.
 */
using Model;

namespace BLL
{
    public class bllInvestorGroupMaster : bllBase
    {
        /// <summary>
        /// The printed header list in getInvestorDosFile names these twelve columns in this order.
        /// Adding or moving a column here means changing that header text as well.
        /// </summary>
        const string Select = "select groupid, groupname, address, city, pincode, state, country, telephone, fax, email, pan, mobile from investorgroup where firmnumber = :firm order by groupid";

        public bllInvestorGroupMaster(modUser user) : base(user)
        {
        }

        public clsZipFile GetInvestorGroup(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            // A blank option type falls back to the "InvestorGroupMaster" role set, so the screen
            // still receives its buttons.
            RoleButton = RoleButtons(string.IsNullOrWhiteSpace(tcOptionType) ? "InvestorGroupMaster" : tcOptionType);
            return PagedLoad(GetDataTable(Select, Param(":firm", User?.FirmNumber)), RecordNum, AllRecords, out count);
        }

        public string SetInvestorGroup(string InvestorGroupID, string InvestorGroupName, string Address, string City, int Pincode, string State, string Country, string Telephone, string Fax, string EmailID, string PanGir, string Mobile, string UserAction)
        {
            // The insert maps values by position, so the table's column order must follow this
            // list. A group ID that already exists is left untouched on add, because the conflict
            // is ignored rather than raised.
            return SaveByAction("Investor group " + InvestorGroupID, UserAction,
                "insert into investorgroup values (:firm, :id, :name, :address, :city, :pin, :state, :country, :tel, :fax, :email, :pan, :mobile) on conflict do nothing",
                "update investorgroup set groupname = :name, address = :address, city = :city, pincode = :pin, state = :state, country = :country, telephone = :tel, fax = :fax, email = :email, pan = :pan, mobile = :mobile where firmnumber = :firm and groupid = :id",
                "delete from investorgroup where firmnumber = :firm and groupid = :id",
                Param(":firm", User?.FirmNumber), Param(":id", InvestorGroupID), Param(":name", InvestorGroupName), Param(":address", Address), Param(":city", City),
                Param(":pin", Pincode), Param(":state", State), Param(":country", Country), Param(":tel", Telephone), Param(":fax", Fax), Param(":email", EmailID), Param(":pan", PanGir), Param(":mobile", Mobile));
        }

        public clsZipFile getInvestorDosFile(string tcOutputFileName, int tnNoOfCopies, string tcCompnayName, string tcAction)
        {
            return PrintFile(GetDataTable(Select, Param(":firm", User?.FirmNumber)), tcOutputFileName, 1, "InvestorGroupMaster",
                "Group ID,Group Name,Address,City,Pincode,State,Country,Telephone,Fax,Email,PAN,Mobile", out _, tcCompnayName, tnNoOfCopies);
        }
    }
}
