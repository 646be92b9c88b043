/*
 * Reports pool account stock at a date, per DP account and scrip, valued at the last rate. One
 * query serves both the grid and the CSV file.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllPoolDetails : bllBase
    {
        public bllPoolDetails(modUser user) : base(user)
        {
        }

        /// <summary>Per pool account and scrip the demat stock in less out and transfers to clients up to the date, at the last rate.</summary>
        DataTable Pool(PoolDetailsparam p)
        {
            // The px rate source joined here comes from the HoldingsSql prefix. Transfers to
            // clients count as outflows of the pool account mapped by exchange and client branch.
            // For example, 100 in, 30 out and 20 transferred leave 50. Pairs that net to zero are
            // dropped. A scrip with no rate is valued at 0. :exchanges and :clients are bound
            // empty.
            return GetDataTable(HoldingsSql + @"SELECT d.dpid, d.beneficiaryid, d.scripcode, s.scripname, SUM(CASE trantype WHEN 'I' THEN quantity ELSE -quantity END) AS quantity, COALESCE(lastrate, 0) AS rate,
 ROUND(SUM(CASE trantype WHEN 'I' THEN quantity ELSE -quantity END) * COALESCE(lastrate, 0), 2) AS value FROM (SELECT firmnumber, transdate, scripcode, trantype, quantity, dpid, beneficiaryid FROM dematinout UNION ALL SELECT x.firmnumber, x.transferdate, x.scripcode, 'O', x.quantity, m.dpid, m.dpcode
 FROM bentransfer x JOIN clientmaster c USING (firmnumber, clientcode) JOIN beneficiaryidmap m ON m.firmnumber = x.firmnumber AND m.exchangecode = x.exchangecode AND m.branchcode = c.branchcode) d LEFT JOIN px USING (scripcode) LEFT JOIN scripmaster s USING (scripcode)
 WHERE d.firmnumber = :firms AND d.transdate <= :asof AND (:dp = '' OR d.dpid = :dp) AND (:scrip = '' OR d.scripcode = :scrip)
 GROUP BY 1, 2, 3, 4, 6 HAVING SUM(CASE trantype WHEN 'I' THEN quantity ELSE -quantity END) <> 0 ORDER BY 1, 2, 3",
                Param(":asof", p.AsOnDate.Date), Param(":firms", User.FirmNumber), Param(":exchanges", ""), Param(":clients", ""), Param(":dp", p.DpId ?? ""), Param(":scrip", p.ScripCode ?? ""));
        }

        public clsZipFile getPoolDetails(PoolDetailsparam param)
        {
            return ToZipFile(Pool(param));
        }

        public clsZipFile getPoolDetailsDosfile(PoolDetailsparam param)
        {
            return WriteReportFile(Pool(param), param.FileName, "PoolDetails.csv", null);
        }
    }
}
