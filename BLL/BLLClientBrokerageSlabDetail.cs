/*
 * Lists each client's brokerage codes per exchange with the matching slab rows, optionally
 * narrowed by client, exchange and branch.
 */
using Model;

namespace BLL
{
    public class BLLClientBrokerageSlabDetail : bllBase
    {
        public BLLClientBrokerageSlabDetail(modUser user) : base(user)
        {
        }

        /// <summary>Clients' brokerage codes with their slabs (brokeragerate).</summary>
        public clsZipFile getclientbrokslabdtl(ClientBrokerageSlabDetailParamSC p)
        {
            // A null or empty filter value turns that filter off. The inner joins leave out
            // clients missing from the master and codes that have no rates for the exchange.
            return ToZipFile(GetDataTable("select cb.clientcode, c.clientname, c.branchcode, cb.exchangecode, cb.tablename, cb.brokcode, r.kind, r.slot, r.brokerage, r.minbrokerage " +
                "from clientbrokerage cb join clientmaster c using (firmnumber, clientcode) join brokeragerate r on r.firmnumber = cb.firmnumber and r.code = cb.brokcode and r.exchangecode = cb.exchangecode " +
                "where cb.firmnumber = :firm and (:cl = '' or cb.clientcode = :cl) and (:ex = '' or cb.exchangecode = :ex) and (:br = '' or c.branchcode = :br) order by 1, 4, 5, 7, 8",
                Param(":firm", User.FirmNumber), Param(":cl", p.ClientCode ?? ""), Param(":ex", p.ExchangeCode ?? ""), Param(":br", p.BranchCode ?? "")));
        }
    }
}
