/*
 * Lists the exchanges of one segment, or every exchange when the trimmed option is blank or null,
 * ordered by exchange code.
 */
using Model;

namespace BLL
{
    public class BLLExciseTaxPayable : bllBase
    {
        public BLLExciseTaxPayable(modUser user) : base(user)
        {
        }

        /// <summary>The exchanges of the segment lcOption (all when blank).</summary>
        public clsZipFile getDetailsForExcise(string lcOption)
        {
            return ToZipFile(GetDataTable("select exchangecode, exchangename, segment from exchangemaster where :seg = '' or segment = :seg order by 1", Param(":seg", (lcOption ?? "").Trim())));
        }
    }
}
