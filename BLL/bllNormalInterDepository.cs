using System;
using System.Data;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Notional inter-depository transfers: a settlement's pay-out to clients whose default DP account is at the other depository.</summary>
    public class bllNormalInterDepository : bllBase
    {
        public bllNormalInterDepository(modUser user) : base(user)
        {
        }

        /// <summary>Per client and scrip the settlement's net bought quantity, for clients whose DP is not at the pool's depository.</summary>
        DataTable Transfers(string exchange, string bookType, int settlement, string depository)
        {
            return GetDataTable(@"select t.clientcode, t.scripcode, s.isin, sum(t.quantity) quantity, a.dpid, a.beneficiaryid, m.depository
 from trades t join clientdpaccount a on a.firmnumber = t.firmnumber and a.clientcode = t.clientcode and a.isdefault
 join dpmaster m on m.firmnumber = a.firmnumber and m.kind = 'D' and m.dpid = a.dpid left join scripmaster s on s.scripcode = t.scripcode
 where t.firmnumber = :firm and t.exchangecode = :ex and t.booktypecode = :bt and t.settlementno = :st and m.depository <> :dep
 group by 1, 2, 3, 5, 6, 7 having sum(t.quantity) > 0 order by 1, 2",
                Param(":firm", User?.FirmNumber), Param(":ex", exchange ?? ""), Param(":bt", bookType ?? ""), Param(":st", settlement), Param(":dep", depository ?? ""));
        }

        /// <summary>The transfers, also written '|'-separated to the file to import (tcFiletoimport) that ExportNotionalTransfer reads.</summary>
        public clsZipFile getNotionalTransfer(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcRcbdlfile, DateTime tdTransactiondate, string tcBooktype, string tcDepository, string tcExchangeOperation, out string tcFiletoimport, int tnDirectpayoutallocation, string tcNsdlbooktype, string tcCdslbooktype, DateTime tdExecutiondate, string tcFiletype, int tnCommonFileformat)
        {
            DataTable rows = Transfers(tcExchangecode, tcBooktypecode, tnSettlement, tcDepository);
            tcFiletoimport = rows.Rows.Count == 0 ? "" : WriteExportFile(SafeFileName("NOTIONAL_" + tcExchangecode + "_" + tnSettlement + ".txt", "NOTIONAL.txt"), rows, "|", false).ZipName;
            return ToZipFile(rows);
        }

        public clsZipFile getNotionalTransferDosFile(string tcDepository, string tcAddress, string tcDpId, string tcFileName, string tcExchange, string tcBookType, int tnSettlement, string tcCMBPID, DateTime tdExecutionDate, string tcOutputFileName, int tnNoOfCopies, int tnExtraBlankLine, string tcAction)
        {
            string outputType;
            return PrintFile(Transfers(tcExchange, tcBookType, tnSettlement, tcDepository), tcOutputFileName, 1, "NotionalTransfer", "Client,Scrip,ISIN,Quantity,DP ID,Beneficiary,Depository",
                out outputType, null, tnNoOfCopies);
        }

        /// <summary>Writes the instructions of the file to import, one a line: execution date, the pool's DP, the client's DP and beneficiary, ISIN,
        /// quantity, exchange and settlement; vFileDetail the file (tcXmlfile's name).</summary>
        public string ExportNotionalTransfer(string tcXmlfile, DateTime tdExecutiondate, int tnDirectexport, int tnTransnet, int tnSettlementPocket, string tcDepository, string tcOperation, string tcExchangecode, int tnSettlement, string tcGroupCode, string tcDpCode, string tcFiletoimport, out clsZipFile vFileDetail, int tnCommonFileformat)
        {
            vFileDetail = null;
            if (string.IsNullOrWhiteSpace(tcFiletoimport))
                return "No transfers to export";
            string[] lines = ReadUpload(tcFiletoimport).Select(l => string.Join(",", tdExecutiondate.ToString("ddMMyyyy"), tcDpCode, l[4], l[5], l[2], l[3], tcExchangecode, tnSettlement)).ToArray();
            string name = SafeFileName(tcXmlfile, "NOTIONALEXPORT.txt");
            File.WriteAllLines(getDownloadPath(name), lines);
            vFileDetail = new clsZipFile { ZipName = name };
            return lines.Length + " transfers exported to " + name;
        }
    }
}
