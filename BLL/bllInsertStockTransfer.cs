/*
 * Saves stock transfers and lists the open positions of a settlement. Each transfer line becomes
 * one outgoing dematinout row of kind T plus one or more incoming rows that point back to it
 * through transferof, all written by a single statement per line. The incoming quantities and
 * depository details come from the allocation grid.
 */
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Stock transfers: dematinout kind 'T', an out row and in rows (transferof).</summary>
    public class bllInsertStockTransfer : bllBase
    {
        public bllInsertStockTransfer(modUser user) : base(user)
        {
        }

        /// <summary>Allocation rows split the line numbered (from 1) by their TransId.</summary>
        public string SaveInsertStockDetails(List<InsertStockDetails> lstInsertStockDetails, List<DematshareInOutEditDetZoom> listallocategrid, InsertStockTransferparam param)
        {
            for (int i = 0; i < lstInsertStockDetails.Count; i++)
            {
                InsertStockDetails l = lstInsertStockDetails[i];
                // Allocation rows are matched to a line by its 1-based position, so the third line
                // takes the rows with TransId 3. When there are none, one default allocation
                // carrying the whole line quantity, with no DP or beneficiary, is used. As a
                // result every out row gets at least one in row.
                var split = listallocategrid.Where(a => a.TransId == i + 1).DefaultIfEmpty(new DematshareInOutEditDetZoom { Quantity = l.Quantity }).ToList();
                // The CTE inserts the out row and returns it. unnest pairs the three arrays
                // position by position, giving one in row per allocation. In rows take the target
                // settlement and the target client, falling back to the source client when
                // ToClientCode is empty. Exchange, book type, date and scrip are copied from the
                // out row.
                ExecuteNonQuery(@"with o as (insert into dematinout (firmnumber, kind, exchangecode, booktypecode, settlementno, transdate, clientcode, scripcode, trantype, quantity)
 values (:firm, 'T', :ex, :bt, :st, :td, :cl, :sc, 'O', :q) returning *)
insert into dematinout (firmnumber, kind, exchangecode, booktypecode, settlementno, transdate, clientcode, scripcode, trantype, quantity, dpid, beneficiaryid, transferof)
select firmnumber, kind, exchangecode, booktypecode, :tst, transdate, coalesce(nullif(:tcl, ''), clientcode), scripcode, 'I', a.q, a.dp, a.ben, transid
  from o, unnest(:qs, :dps, :bens) as a(q, dp, ben)", Param(":firm", User?.FirmNumber), Param(":ex", param.ExchangeCode), Param(":bt", param.BookTypeCode), Param(":st", param.SettlementNo),
                    Param(":td", param.TransDate.Date), Param(":cl", l.ClientCode), Param(":sc", l.ScripCode), Param(":q", l.Quantity), Param(":tst", param.ToSettlementNo), Param(":tcl", l.ToClientCode ?? ""),
                    Param(":qs", split.Select(a => a.Quantity).ToArray()), Param(":dps", split.Select(a => a.DpId).ToArray()), Param(":bens", split.Select(a => a.BeneficiaryId).ToArray()));
            }
            // Counts the lines saved, not the rows inserted.
            return lstInsertStockDetails.Count + " stock transfer(s) saved";
        }

        public clsZipFile getInsertStockDetails(InsertStockTransferparam param)
        {
            return ToZipFile(GetDataTable("select * from (select clientcode, scripcode, sum(case trantype when 'I' then quantity else -quantity end) as quantity from dematinout where firmnumber = :firm " +
                "and exchangecode = :ex and booktypecode = :bt and settlementno = :st group by 1, 2) x where quantity > 0 order by 1, 2",
                Param(":firm", User?.FirmNumber), Param(":ex", param.ExchangeCode), Param(":bt", param.BookTypeCode), Param(":st", param.SettlementNo)));
        }
    }
}
