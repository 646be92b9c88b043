/*
 * Records a physical share movement as one dematinout header of kind P plus one physicalrange row
 * per certificate range, and lists those back per scrip. The header must be inserted first because
 * its returned transid is the key that every range row carries.
 */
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

        public string SaveInsertPhysical(List<DistinctiveNumbrs> listDistinctiveDet, modInsertShareIOdetailsparam param)
        {
            // Ranges are inclusive at both ends, so FromNo 101 and ToNo 200 count 100 shares. The
            // sum over all ranges becomes the header quantity, and an empty list gives 0.
            long quantity = listDistinctiveDet.Sum(r => r.ToNo - r.FromNo + 1);
            object id = ExecuteScalar(@"insert into dematinout (firmnumber, kind, exchangecode, settlementno, transdate, clientcode, scripcode, trantype, quantity)
 values (:firm, 'P', :ex, :st, :d, :cl, :sc, :tt, :qty) returning transid", Param(":firm", User?.FirmNumber), Param(":ex", param.ExchangeCode),
                Param(":st", param.SettlementNo), Param(":d", param.TransDate.Date), Param(":cl", param.ClientCode), Param(":sc", param.ScripCode), Param(":tt", param.TranType), Param(":qty", quantity));
            // physicalrange is filled by column position: transid, certificate, lower number,
            // upper number.
            foreach (DistinctiveNumbrs range in listDistinctiveDet)
                ExecuteNonQuery("insert into physicalrange values (:id, :cert, :lo, :hi)", Param(":id", id), Param(":cert", range.CertificateNo), Param(":lo", range.FromNo), Param(":hi", range.ToNo));
            return "Physical entry " + id + ": " + quantity + " share(s), " + listDistinctiveDet.Count + " range(s)";
        }

        public clsZipFile getScripwisedetails(string ScripCode)
        {
            // Rows are ordered by transaction and then by column 7, the start of the range.
            return ToZipFile(GetDataTable(@"select transid, transdate, clientcode, trantype, quantity, certificateno, distfrom, distto
  from dematinout join physicalrange using (transid) where firmnumber = :firm and kind = 'P' and scripcode = :sc order by 1, 7",
                Param(":firm", User?.FirmNumber), Param(":sc", ScripCode)));
        }
    }
}
