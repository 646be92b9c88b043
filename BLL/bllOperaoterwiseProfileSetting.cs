/*
 * Reads and saves the firm's operator-to-profile mapping in operatorprofile, and lists the firm's
 * pro accounts so one can be picked as an operator's pro client. Every query is bound to the
 * logged-in user's firm number, and reads are returned through ToZipFile.
 */
using Model;

namespace BLL
{
    public class bllOperaoterwiseProfileSetting : bllBase
    {
        public bllOperaoterwiseProfileSetting(modUser user) : base(user)
        {
        }

        public clsZipFile getOperatorWiseProfileSetting()
        {
            // Rows come back sorted by username, the first selected column.
            return ToZipFile(GetDataTable("select username, profilecode, proclientcode from operatorprofile where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Adds, changes or deletes (param.UserAction) the operator's row.</summary>
        public string SaveOperatorWiseProfileSetting(ModOperatorWiseProfileSetting param)
        {
            // Adding an operator who already has a row changes nothing, because of "on conflict do
            // nothing". A null username is bound as an empty string.
            return SaveByAction("Profile setting of " + param.UserName, param.UserAction,
                "insert into operatorprofile values (:firm, :usr, :prof, :pro) on conflict do nothing",
                "update operatorprofile set profilecode = :prof, proclientcode = :pro where firmnumber = :firm and username = :usr",
                "delete from operatorprofile where firmnumber = :firm and username = :usr",
                Param(":firm", User.FirmNumber), Param(":usr", param.UserName ?? ""), Param(":prof", param.ProfileCode), Param(":pro", param.ProClientCode));
        }

        /// <summary>The firm's pro (own) accounts whose code or name starts with tcMainstring.</summary>
        public clsZipFile getProCliDtls(string tcMainstring)
        {
            // The match is a case-insensitive prefix on code or name. A null tcMainstring becomes
            // '', so the pattern is just '%' and every pro account of the firm matches.
            return ToZipFile(GetDataTable("select clientcode, clientname, branchcode from clientmaster where firmnumber = :firm and proaccount and (clientcode ilike :main || '%' or clientname ilike :main || '%') order by 1",
                Param(":firm", User.FirmNumber), Param(":main", tcMainstring ?? "")));
        }
    }
}
