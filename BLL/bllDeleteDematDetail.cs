using Model;

namespace BLL
{
    public class bllDeleteDematDetail : bllBase
    {
        public bllDeleteDematDetail(modUser user) : base(user)
        {
        }

        public string ExProcDeleteOpeningDet()
        {
            int rows = ExecuteNonQuery("delete from dematinout where firmnumber = :firm and source = 'OPENING'", Param(":firm", User.FirmNumber));
            return rows + " opening demat rows deleted";
        }
    }
}
