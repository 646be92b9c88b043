using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllAutoBrTransTransfer : bllBase
    {
        public bllAutoBrTransTransfer(modUser user) : base(user)
        {
        }

        // TODO CheckActiveInactiveClients (MasterService.CheckActiveInactiveClients in DayToDayService.cs)
        public string CheckActiveInactiveClients(string Clientcode, string Calledfrom)
        {
            throw new NotImplementedException();
        }

        // TODO UpdateClDailytranedit (MasterService.UpdateClDailytranedit in DayToDayService.svc.cs)
        public string UpdateClDailytranedit(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcXmlfile, string tcTrantype, string tcClearexchcode, string tcClearbooktypecode, int tnClearsettlement)
        {
            throw new NotImplementedException();
        }

        // TODO UpdateOfsTrftran (MasterService.UpdateOfsTrftran in DayToDayService.svc.cs)
        public string UpdateOfsTrftran(List<getSettlementMaster> mList, string tcXmlfile, string tcClientcode, string tcScripcode, DateTime tdTrandate)
        {
            throw new NotImplementedException();
        }

        // TODO fngetclientnetrate (MasterService.getclientnetrate in DayToDayService.svc.cs)
        public clsZipFile fngetclientnetrate(string lcFileName, string ReplaceCode, int ReplaceProdcutCode, string OptionName)
        {
            throw new NotImplementedException();
        }

        // TODO getBrTrnClientlisttable (MasterService.getBrTrnClientlisttable in DayToDayService.cs)
        public clsZipFile getBrTrnClientlisttable(string tcCashstring, string tcFostring, string CalledFrom, string tcOption, DateTime tdTransactiondate, string lcFilter, int tnRecalculatebrokerage, ModAutoBrTransTransfer loRow)
        {
            throw new NotImplementedException();
        }

        // TODO getOFSTrntrfdet (MasterService.getOFSTrntrfdet in DayToDayService.svc.cs)
        public clsZipFile getOFSTrntrfdet(List<getSettlementMaster> mList, DateTime tdTransactiondate, string tcClientcode, string tcScripcode, string tcBuysell, string tcAllocationmethod)
        {
            throw new NotImplementedException();
        }

        // TODO getTransactionDataforBrTransfer (MasterService.GetBrTrans in DayToDayService.svc.cs)
        public clsZipFile getTransactionDataforBrTransfer(string tcCashsettlementfilter, string tcFosettlementfilter, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcScripfilter, string tcTerminalfilter, int tnInstitutionalmarker, string tcProductfilter, string tcTransactiontype, string tcTerminalcodefilter, string tchecklockstatus, string tcTradenumber, string tcTradesource, string tcCpCode, string tcTrfClientcode, DateTime tdTransactiondate, bool lbProductchange, int tnProductcode)
        {
            throw new NotImplementedException();
        }

        // TODO setClienttradesforbrtrf (MasterService.Clientradesforbrtrf in DayToDayService.svc.cs)
        public string setClienttradesforbrtrf(string lcFileName, int tnInstmarker)
        {
            throw new NotImplementedException();
        }
    }
}
