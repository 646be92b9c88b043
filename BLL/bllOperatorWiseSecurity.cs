/*
 * Reads and writes per-operator option rights in operatoroption, scoped to the user's firm and an
 * option type. Rows is the select that both readers share, and each reader appends its own filter
 * and ordering to it. Saving reads an uploaded file and upserts one right per line.
 */
using Model;

namespace BLL
{
    public class bllOperatorWiseSecurity : bllBase
    {
        public bllOperatorWiseSecurity(modUser user) : base(user)
        {
        }

        /// <summary>
        /// The trailing space lets callers append "and ..." or "order by ..." directly.
        /// </summary>
        const string Rows = "select username, optionname, allowed from operatoroption where firmnumber = :firm and optiontype = :type ";

        public clsZipFile getOperatorWiseSecurity(string Coperator, string OptionType)
        {
            // These are one operator's rights, ordered by option name. A null operator binds '',
            // so only rows with an empty username match.
            return ToZipFile(GetDataTable(Rows + "and username = :usr order by 2", Param(":firm", User.FirmNumber), Param(":type", OptionType ?? ""), Param(":usr", Coperator ?? "")));
        }

        public clsZipFile getOperatorWiseDetail(string OptionType)
        {
            // Every operator's rights for the type come back, ordered by username and then option.
            return ToZipFile(GetDataTable(Rows + "order by 1, 2", Param(":firm", User.FirmNumber), Param(":type", OptionType ?? "")));
        }

        /// <summary>Saves the file's "operator|option|allowed (1/0)" rights of the option type.</summary>
        public string SaveOperatorWiseSecurity(string tcFilename, string OptionType)
        {
            // This sums the affected-row counts of the upserts, one per uploaded line. Each line
            // needs at least three fields.
            int rows = 0;
            // An existing (firm, user, type, option) row only has its allowed flag replaced. A new
            // key inserts a row.
            foreach (string[] f in ReadUpload(tcFilename))
                rows += ExecuteNonQuery("insert into operatoroption (firmnumber, username, optiontype, optionname, allowed) values (:firm, :usr, :type, :opt, :ok) " +
                    "on conflict (firmnumber, username, optiontype, optionname) do update set allowed = :ok", Param(":firm", User.FirmNumber), Param(":usr", f[0]),
                    Param(":type", OptionType ?? ""), Param(":opt", f[1]), Param(":ok", bllMenuLvlSecurity.Flag(f[2])));
            // The count is rows affected, not lines read.
            return rows + " operator right(s) saved";
        }
    }
}
