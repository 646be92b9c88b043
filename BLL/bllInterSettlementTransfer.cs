/*
 * Lists every exchange with its name and segment, ordered by code, with no firm filter.
 */
using Model;

namespace BLL
{
    public class bllInterSettlementTransfer : bllBase
    {
        public bllInterSettlementTransfer(modUser user) : base(user)
        {
        }

        public clsZipFile GetExchanges()
        {
            return ToZipFile(GetDataTable("select exchangecode, exchangename, segment from exchangemaster order by exchangecode"));
        }
    }
}
