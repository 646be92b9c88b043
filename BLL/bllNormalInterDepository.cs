using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllNormalInterDepository : bllBase
    {
        public bllNormalInterDepository(modUser user) : base(user)
        {
        }

        // TODO ExportNotionalTransfer (MasterService.ExportNotionalTransfer in QweryDataService.cs)
        public string ExportNotionalTransfer(string tcXmlfile, DateTime tdExecutiondate, int tnDirectexport, int tnTransnet, int tnSettlementPocket, string tcDepository, string tcOperation, string tcExchangecode, int tnSettlement, string tcGroupCode, string tcDpCode, string tcFiletoimport, out clsZipFile vFileDetail, int tnCommonFileformat)
        {
            vFileDetail = default(clsZipFile);
            throw new NotImplementedException();
        }

        // TODO getNotionalTransfer (MasterService.getNotionalTransfer in QweryDataService.cs)
        public clsZipFile getNotionalTransfer(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcRcbdlfile, DateTime tdTransactiondate, string tcBooktype, string tcDepository, string tcExchangeOperation, out string tcFiletoimport, int tnDirectpayoutallocation, string tcNsdlbooktype, string tcCdslbooktype, DateTime tdExecutiondate, string tcFiletype, int tnCommonFileformat)
        {
            tcFiletoimport = default(string);
            throw new NotImplementedException();
        }

        // TODO getNotionalTransferDosFile (MasterService.getNotionalTransferDosFile in QweryDataService.cs)
        public clsZipFile getNotionalTransferDosFile(string tcDepository, string tcAddress, string tcDpId, string tcFileName, string tcExchange, string tcBookType, int tnSettlement, string tcCMBPID, DateTime tdExecutionDate, string tcOutputFileName, int tnNoOfCopies, int tnExtraBlankLine, string tcAction)
        {
            throw new NotImplementedException();
        }
    }
}
