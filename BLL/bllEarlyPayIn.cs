using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Model;

namespace BLL
{
    public class bllEarlyPayIn : bllBase
    {
        public bllEarlyPayIn(modUser user) : base(user)
        {
        }

        /// <summary>The early pay-in instructions of the exchange's sales on the transaction date (settlements listed in tcDematsettlementfilter as exchange|book type|number, blank: all)
        /// by clients whose default DP is at the depository: one file a settlement, named after tcXmlfile, its book type and number, each line the execution date, tcDpCode, the client's
        /// DP and beneficiary, ISIN, quantity and settlement.</summary>
        public List<clsZipFile> ExportEarlyPayin(string tcXmlfile, string tcDpCode, int tnSpeedeformat, int tnActualpayin, int tnDirectexport, DateTime tdExecutiondate, int tnNsdledpm, string tcDepository, int tnTransnet, DateTime tdPreviousexecutiondate, bool tlPrincipaltoearlypayin, string tcTransfercriteria, int tnPrefixformat, string tcTransferreasoncode, string tcTransferreason, int tnPhysicaltransfer, int tnEasiformat, int tnDailyscripmaster, DateTime tdTransactiondate, int tnSLBMrevpaying, string tcDematsettlementfilter, string tcExchange, string Operation)
        {
            DataTable rows = GetDataTable(@"select to_char(cast(:exd as date), 'DDMMYYYY') executiondate, :dp dpcode, a.dpid, a.beneficiaryid, s.isin, -sum(t.quantity) quantity, coalesce(t.settlementno, 0) settlementno, coalesce(t.booktypecode, '') booktypecode
 from trades t join clientdpaccount a on a.firmnumber = t.firmnumber and a.clientcode = t.clientcode and a.isdefault
 join dpmaster m on m.firmnumber = a.firmnumber and m.kind = 'D' and m.dpid = a.dpid left join scripmaster s on s.scripcode = t.scripcode
 where t.firmnumber = :firm and t.exchangecode = :ex and t.tradedate = :td and m.depository = :dep
 and (:sts = '' or t.exchangecode || '|' || t.booktypecode || '|' || t.settlementno = any(string_to_array(replace(:sts, ' ', ''), ',')))
 group by 3, 4, 5, 7, 8, t.clientcode, t.scripcode having sum(t.quantity) < 0 order by 7, 8, t.clientcode, t.scripcode",
                Param(":exd", tdExecutiondate.Date), Param(":dp", tcDpCode ?? ""), Param(":firm", User?.FirmNumber), Param(":ex", tcExchange ?? ""), Param(":td", tdTransactiondate.Date),
                Param(":dep", tcDepository ?? ""), Param(":sts", tcDematsettlementfilter ?? ""));
            var files = new List<clsZipFile>();
            string name = Path.GetFileNameWithoutExtension(SafeFileName(tcXmlfile, "EARLYPAYIN"));
            foreach (DataRow settlement in rows.DefaultView.ToTable(true, "booktypecode", "settlementno").Rows)
            {
                DataTable file = new DataView(rows, "booktypecode = '" + settlement[0] + "' and settlementno = " + settlement[1], "", DataViewRowState.CurrentRows).ToTable();
                file.Columns.Remove("booktypecode");
                files.Add(WriteExportFile(name + "_" + settlement[0] + "_" + settlement[1] + ".txt", file, ",", false));
            }
            return files;
        }

        /// <summary>The text of a file in the download folder.</summary>
        public string GetNotionalfile(string filename)
        {
            return File.ReadAllText(getDownloadPath(SafeFileName(filename, "")));
        }
    }
}
