using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    public class bllInsertShareIOdetails : bllBase
    {
        public bllInsertShareIOdetails(modUser user) : base(user)
        {
        }

        /// <summary>Saves a physical entry of as many shares as its ranges' distinctive numbers, and the ranges.</summary>
        public string SaveInsertPhysical(List<DistinctiveNumbrs> listDistinctiveDet, modInsertShareIOdetailsparam param)
        {
            long quantity = listDistinctiveDet.Sum(r => r.ToNo - r.FromNo + 1);
            object id = ExecuteScalar(@"insert into dematinout (firmnumber, kind, exchangecode, settlementno, transdate, clientcode, scripcode, trantype, quantity)
 values (:firm, 'P', :ex, :st, :d, :cl, :sc, :tt, :qty) returning transid", Param(":firm", User?.FirmNumber), Param(":ex", param.ExchangeCode),
                Param(":st", param.SettlementNo), Param(":d", param.TransDate.Date), Param(":cl", param.ClientCode), Param(":sc", param.ScripCode), Param(":tt", param.TranType), Param(":qty", quantity));
            foreach (DistinctiveNumbrs range in listDistinctiveDet)
                ExecuteNonQuery("insert into physicalrange values (:id, :cert, :lo, :hi)", Param(":id", id), Param(":cert", range.CertificateNo), Param(":lo", range.FromNo), Param(":hi", range.ToNo));
            return "Physical entry " + id + ": " + quantity + " share(s), " + listDistinctiveDet.Count + " range(s)";
        }

        public clsZipFile getScripwisedetails(string ScripCode)
        {
            return ToZipFile(GetDataTable(@"select d.transid, d.transdate, d.clientcode, d.trantype, d.quantity, r.certificateno, r.distfrom, r.distto
  from dematinout d join physicalrange r on r.transid = d.transid where d.firmnumber = :firm and d.kind = 'P' and d.scripcode = :sc order by d.transid, r.distfrom",
                Param(":firm", User?.FirmNumber), Param(":sc", ScripCode)));
        }
    }
}
