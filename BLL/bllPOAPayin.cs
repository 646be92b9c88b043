using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllPOAPayin : bllBase
    {
        public bllPOAPayin(modUser user) : base(user)
        {
        }

        // TODO POAPayinDetails (MasterService.POAPayinDetails in DayToDayService.3.svc.cs)
        public clsZipFile POAPayinDetails(DateTime TranDate, string tcOption)
        {
            throw new NotImplementedException();
        }

        // TODO getDospoatomarketinstruction (MasterService.getDospoatomarketinstruction in DayToDayService.5.svc.cs)
        public clsZipFile getDospoatomarketinstruction(string tcFilename, DateTime tdPoadate, string tcDpid, string tcTransfercritieria, DateTime tdExecutiondate, string CheqSeries, int tnFileType, int tncopies, string tcfilename, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }

        // TODO getcompaylist (MasterService.getcompaylist in DayToDayService.3.svc.cs)
        public clsZipFile getcompaylist(int tnAngleselection, DateTime tdTransaction, string tcMainstring, string tcSubstring)
        {
            throw new NotImplementedException();
        }

        // TODO poaExport (MasterService.poaExport in DayToDayService.3.svc.cs)
        public clsZipFile poaExport(int tnDatasessionid, string tcCertificateSubject, string tcDpid, long tnChequeno, int tnLasclients, string tcBackend, int tnHoldingbalance, string tcPoaFile, DateTime tdExecutiondate, int tnSpicePoa, string tcFilepath, int tnMultidp, int tnDirectexport, int tnNsdledpm, int tnSettlementPocket, string tcTransferto, string tcDepository, int tnPrefixformat, int tnReasoncode, string tcReasondesc, int tnPhysicaltransfer, string tcPoadpid, string tcPoadpcode, string tcPrefix, int tnBatchnumber, int tnOfferforbuy, int tnDireExpLDDp, DateTime tdPoadate, string tcOption, out string WarningMsg, int tnEasiformat, int tnNonpoastocks, int tnTransnetformat, int tnEdisnsdlearlypayin, int tnDirectAPI, int tnMarketHoursPayin, out clsZipFile loGrid, string tcExchangeOperation, string tcDdpiPoaid, string tcDdpiPoacode, int tnUccCompulsory, int tnCommonformat, string tcBooktype)
        {
            WarningMsg = default(string);
            loGrid = default(clsZipFile);
            throw new NotImplementedException();
        }

        // TODO poatomarketinstruction (MasterService.poatomarketinstruction in DayToDayService.3.svc.cs)
        public clsZipFile poatomarketinstruction(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, DateTime tdPoadate, string tcDpid, int tnProductpickup, string tcDepository, string tcTransfercritieria, string tcBackend, DateTime tdExecutiondate, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorenbfcfirm, string tcNbfcFirmnumber, int tnOnlylasclient, int tnSpicepoa, int tnCheckholding, int multiDP, string tcResponseFile, int tnPoainNbfc, string tcSecuritiesFirmnumber, string OptionName, int tnOfferforbuy, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement, string tcOperation, int tnIgnoreSpanclient, DateTime tdTransactiondate, string tcScripfilter, string tcPoadpid, string tcPoadpcode, int tnOnlyFinance, DateTime tdFinancedate, int tnUseallPoaid, string tcEarlyPayinsettlement, int tnNonpoastocks, int tnUsedeemedpayin, int tnUseonlyunpledge, int tnChecksegment, int tnMarketHoursPayin, int tnOtprejectedrecords, DateTime tdOtpdate, int tnIncludepledgestocks, int tnNoTradeupload, string tcFilename, int tnOnlydefaultproduct)
        {
            throw new NotImplementedException();
        }

        // TODO setPoastkupdate (MasterService.setPoastkupdate in DayToDayService.3.svc.cs)
        public string setPoastkupdate(string tcPoaxmlfile, DateTime tdPoadate)
        {
            throw new NotImplementedException();
        }
    }
}
