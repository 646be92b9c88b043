using System;
using System.Data;
using Model;

namespace BLL
{
    public class BLLIequateScheduler : bllBase
    {
        public BLLIequateScheduler(modUser user) : base(user)
        {
        }

        /// <summary>The holdings at the POA date with their value after haircut, in tcStockfile; those with a DP account in tcPoafile when asked.</summary>
        public clsZipFile getIequateScheduler(string tcDatacriteria, string tcFirmfilter, DateTime tdPoadate, string tcStockfile, string tcPoafile, string tcFilepath, string tcFirmnumber,
            string tcFinancialyear, string tcExportdatafor, int tnPoaSeperateFile, int tnTodelben, int tnPoaseperatefile, int tnIgnoresales, int tnVarmargin, double tnCreditforsalehaircut,
            string tcVersioncontrol, int tnBranchsort, int tnEntirestock, int tnExternalpoa, int tnDeducttodayqty, int tnStocklogic, int tnCfshaircut, int tnNriclearstocks, int tnZero,
            int tnIgnoreprovider, int tnPersonalhaircut, int tnIncludemarginstock, int tnIscollateral, int tnCostaverageprice, int tnIgnoreSebimtfmarginstock, int tnStockbifurcation,
            int tnGlobalaverageprice, int tnPortfolioprice, int tnPoabankseperatefile, double tnPoabankhaircut, int tnClearstocksfornonpoa, int tnAboveage, int tnVaratcfhaircut,
            int tnPledgeinvocation, string tcExchangeoperation, DateTime tdTransactiondate, int tnIgnoreofferforbuy, DateTime tdTranminusdate, int tnPledgenosell, int tnIncludenonpoa,
            int tnIgnorecusastocks, double tnSarsforsalehaircut, DateTime tdEndTransactiondate, int tnIncludenonpoafreestocks, int tnIgnoreSebimtf, int tnOnlybencusaccount, int tnFastmethod)
        {
            string firms = string.IsNullOrWhiteSpace(tcFirmfilter) ? (tcFirmnumber ?? User.FirmNumber) : tcFirmfilter;
            DataTable rows = GetDataTable(HoldingsSql + @"select p.firmnumber, c.branchcode, p.clientcode, c.clientname, p.scripcode, p.netqty quantity, coalesce(px.lastrate, 0) rate,
 round(p.netqty * coalesce(px.lastrate, 0), 2) stockvalue, round(p.netqty * coalesce(px.lastrate, 0) * case when :sep = 1 and d.dpid is not null
 then 1 - cast(:poahc as numeric) / 100 when :personal = 1 then coalesce(v.valuation, 100) / 100 else 1 end, 2) valueafterhaircut, d.dpid, d.beneficiaryid
 from pos p join clientmaster c using (firmnumber, clientcode) left join px using (scripcode) left join scripvaluation v using (firmnumber, clientcode, scripcode)
 left join clientdpaccount d on d.firmnumber = p.firmnumber and d.clientcode = p.clientcode and d.isdefault where :nosales = 0 or p.netqty > 0
 order by case when :brsort = 1 then c.branchcode end, 1, 3, 5", Param(":asof", tdPoadate.Date.AddDays(tnDeducttodayqty == 1 ? -1 : 0)), Param(":exchanges", ""), Param(":clients", ""),
                Param(":firms", BLLDuplicateEntryReports.List(string.IsNullOrWhiteSpace(tcFirmfilter) ? tcFirmnumber ?? User.FirmNumber : tcFirmfilter)), Param(":personal", tnPersonalhaircut),
                Param(":sep", tnPoaSeperateFile | tnPoaseperatefile), Param(":poahc", tnPoabankhaircut), Param(":nosales", tnIgnoresales), Param(":brsort", tnBranchsort));
            if ((tnPoaSeperateFile | tnPoaseperatefile) == 1)
            {
                DataTable poa = rows.Clone();
                foreach (DataRow row in rows.Select("dpid is not null"))
                {
                    poa.ImportRow(row);
                    rows.Rows.Remove(row);
                }
                WriteReportFile(poa, tcPoafile, "Poa.csv", "");
            }
            return WriteReportFile(rows, tcStockfile, "Stock.csv", "");
        }
    }
}
