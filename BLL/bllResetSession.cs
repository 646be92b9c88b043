/*
 * Lists and clears the login sessions of the user's firm: GetDetail returns each session's user,
 * computer and login time, and saveResetSession deletes every session row of one user name.
 */
using Model;

namespace BLL
{
    public class bllResetSession : bllBase
    {
        public bllResetSession(modUser user) : base(user)
        {
        }

        public clsZipFile GetDetail()
        {
            return ToZipFile(GetDataTable("select username, computername, logintime from loginsession where firmnumber = :firm order by 1, 3", Param(":firm", User.FirmNumber)));
        }

        public string saveResetSession(string tcOperator)
        {
            // The reply is the number ExecuteNonQuery returns, followed by the user name.
            return ExecuteNonQuery("delete from loginsession where firmnumber = :firm and username = :op", Param(":firm", User.FirmNumber), Param(":op", tcOperator))
                + " session(s) of " + tcOperator + " reset";
        }
    }
}
