using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Stock moved from one settlement to another as dematinout rows of kind 'T': an out row, and in rows that point at it (transferof).</summary>
    public class bllInsertStockTransfer : bllBase
    {
        public bllInsertStockTransfer(modUser user) : base(user)
        {
        }

        /// <summary>Each line moves its quantity from the client in param's settlement to ToClientCode (the client when empty) in the To settlement; the
        /// allocation rows whose TransId is the line's number (from 1) split its in side over their DP accounts.</summary>
        public string SaveInsertStockDetails(List<InsertStockDetails> lstInsertStockDetails, List<DematshareInOutEditDetZoom> listallocategrid, InsertStockTransferparam param)
        {
            const string insert = "insert into dematinout (firmnumber, kind, exchangecode, booktypecode, settlementno, transdate, clientcode, scripcode, trantype, quantity, dpid, beneficiaryid, transferof) " +
                "values (:firm, 'T', :ex, :bt, :st, :td, :cl, :sc, :tt, :q, :dp, :ben, :of) returning transid";
            var lines = lstInsertStockDetails ?? new List<InsertStockDetails>();
            for (int i = 0; i < lines.Count; i++)
            {
                InsertStockDetails line = lines[i];
                object outId = ExecuteScalar(insert, Param(":firm", User?.FirmNumber), Param(":ex", param.ExchangeCode), Param(":bt", param.BookTypeCode), Param(":st", param.SettlementNo), Param(":td", param.TransDate.Date),
                    Param(":cl", line.ClientCode), Param(":sc", line.ScripCode), Param(":tt", "O"), Param(":q", line.Quantity), Param(":dp", DBNull.Value), Param(":ben", DBNull.Value), Param(":of", DBNull.Value));
                var split = (listallocategrid ?? new List<DematshareInOutEditDetZoom>()).Where(a => a.TransId == i + 1).ToList();
                if (split.Count == 0)
                    split.Add(new DematshareInOutEditDetZoom { Quantity = line.Quantity });
                foreach (DematshareInOutEditDetZoom a in split)
                    ExecuteScalar(insert, Param(":firm", User?.FirmNumber), Param(":ex", param.ToExchangeCode ?? param.ExchangeCode), Param(":bt", param.ToBookTypeCode ?? param.BookTypeCode), Param(":st", param.ToSettlementNo),
                        Param(":td", param.TransDate.Date), Param(":cl", string.IsNullOrWhiteSpace(line.ToClientCode) ? line.ClientCode : line.ToClientCode), Param(":sc", line.ScripCode), Param(":tt", "I"),
                        Param(":q", a.Quantity), Param(":dp", (object)a.DpId ?? DBNull.Value), Param(":ben", (object)a.BeneficiaryId ?? DBNull.Value), Param(":of", outId));
            }
            return lines.Count + " stock transfer(s) saved";
        }

        /// <summary>The stock each client holds in param's settlement (demat ins less outs), by scrip.</summary>
        public clsZipFile getInsertStockDetails(InsertStockTransferparam param)
        {
            return ToZipFile(GetDataTable("select clientcode, scripcode, sum(case when trantype = 'I' then quantity else -quantity end) as quantity from dematinout " +
                "where firmnumber = :firm and exchangecode = :ex and booktypecode = :bt and settlementno = :st and (:cl = '' or clientcode = :cl) group by clientcode, scripcode " +
                "having sum(case when trantype = 'I' then quantity else -quantity end) > 0 order by 1, 2",
                Param(":firm", User?.FirmNumber), Param(":ex", param.ExchangeCode), Param(":bt", param.BookTypeCode), Param(":st", param.SettlementNo), Param(":cl", (param.ClientCode ?? "").Trim())));
        }
    }
}
