/*
 * Summarises a firm's trades per exchange for the period after tdLessdate up to tdFromdate. It
 * hands the table to BLLOutSourceStatic.StaticFile to write in the requested format.
 */
using System;
using Model;

namespace BLL
{
    public class BllOutSourceStaticSummary : bllBase
    {
        public BllOutSourceStaticSummary(modUser user) : base(user)
        {
        }

        /// <summary>Per exchange: clients who traded after tdLessdate up to tdFromdate, the new ones, trades and turnover.</summary>
        public clsZipFile getOutSourceStaticSummary(string tcfirmnumber, DateTime tdFromdate, DateTime tdLessdate, string tcFileformat, int tnCommodity)
        {
            // When tnCommodity is 1, only exchanges with segment COM are kept; otherwise only the
            // rest are. New clients are those created after tdLessdate, and turnover sums
            // |quantity| × rate. A null or empty firm argument falls back to the user's firm.
            return BLLOutSourceStatic.StaticFile(GetDataTable(@"select t.exchangecode, count(distinct t.clientcode) clients,
       count(distinct t.clientcode) filter (where c.createddate > :ld) newclients, count(*) trades, round(sum(abs(t.quantity) * t.rate), 2) turnover
  from trades t join exchangemaster e on e.exchangecode = t.exchangecode join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode
 where t.firmnumber = :firm and t.tradedate > :ld and t.tradedate <= :fd and (e.segment = 'COM') = (:com = 1) group by 1 order by 1",
                Param(":firm", string.IsNullOrEmpty(tcfirmnumber) ? User.FirmNumber : tcfirmnumber), Param(":ld", tdLessdate.Date), Param(":fd", tdFromdate.Date), Param(":com", tnCommodity)),
                "OutSourceSummary", tcFileformat, tdFromdate);
        }
    }
}
