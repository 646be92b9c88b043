/*
 * Lists firms and deletes client master rows: every inactive client of a given firm, or listed
 * codes of the user's firm.
 */
using Model;

namespace BLL
{
    public class BLLDelInactiveClient : bllBase
    {
        public BLLDelInactiveClient(modUser user) : base(user) { }

        public clsZipFile getFirmNum()
        {
            return ToZipFile(GetDataTable("select firmnumber, firmname from multicompany order by 1"));
        }

        public int delInactiveClient(string FirmNum)
        {
            return ExecuteNonQuery("delete from clientmaster where firmnumber = :firm and not active", Param(":firm", FirmNum));
        }

        public string delClientList(string cClientCode)
        {
            // Spaces are stripped before splitting, so "A1, B2" deletes both A1 and B2.
            return ExecuteNonQuery("delete from clientmaster where firmnumber = :firm and clientcode = any(string_to_array(replace(:c, ' ', ''), ','))",
                Param(":firm", User.FirmNumber), Param(":c", cClientCode)) + " clients deleted";
        }
    }
}
