using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class PoaToBenLogic : bllBase
    {
        public PoaToBenLogic(modUser user) : base(user)
        {
        }

        // TODO Poabenformula (MasterService.Poabenformula in DayToDayService.5.svc.cs)
        public clsZipFile Poabenformula(int tnDatasessionid, int tnAngleselection, DateTime tdTransactiondate, DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, string tcDematsettlementfilter, string tcBackend, short tnDisplayledgerbalances, short tnClearbalance, short tnIgnorefirmnumber, string tcFirmfilter, short tnIncludefobal, string tcBranchFilter, string tcDematdetails, int tnIncludemargin, string tcCashsettlementfilter, double tnHaircut, double tnIgnorevalfactor, string tcXmlFile, DateTime tdPoadate, int tnTransfermodeclearance, DateTime tdSpandate, int tnIgnoreSebimtf)
        {
            throw new NotImplementedException();
        }

        // TODO Poatobenexport (MasterService.Poatobenexport in DayToDayService.4.svc.cs)
        public clsZipFile Poatobenexport(string tcCertificateSubject, string tcDpid, string tcDepository, string tcPoadepository, string tcPoaXmlfile, DateTime tdExecutiondate, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement, string tcExchangeOperation, int tnSpicePoa, long tnChequeno, string tcPoadpid, int tnDirectexport, int tnNsdledpm, string tcDpcode, int tnSettlementPocket, string tcLastExportedFile, string tcReasoncode, string tcReasondesc, int tnPhysicaltransfer, int tnPrefixformat, string tcPrefix, string tcPoadpcode, out string WarningMsg)
        {
            WarningMsg = default(string);
            throw new NotImplementedException();
        }

        // TODO getDospoatobeninstruction (MasterService.getDospoatobeninstruction in DayToDayService.5.svc.cs)
        public clsZipFile getDospoatobeninstruction(string tcdwFilename, DateTime tdPoadate, string tcDpid, string tcDepository, DateTime tdExecutiondate, string tcBendpcode, int tnFileType, int tncopies, string tcfilename, int tnExtraLine, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }

        // TODO poatobenSms (MasterService.poatobenSms in DayToDayService.4.svc.cs)
        public clsZipFile poatobenSms(string tcPoabenXmlfile)
        {
            throw new NotImplementedException();
        }

        // TODO poatobendetails (MasterService.poatobendetails in DayToDayService.4.svc.cs)
        public clsZipFile poatobendetails(out string NextTrdDate)
        {
            NextTrdDate = default(string);
            throw new NotImplementedException();
        }

        // TODO poatobeninstruction (MasterService.poatobeninstruction in DayToDayService.4.svc.cs)
        public clsZipFile poatobeninstruction(int tnDatasessionid, DateTime tdPoadate, string tcDpid, int tnProductpickup, string tcDepository, string tcTransfercritieria, string tcBackend, DateTime tdExecutiondate, int tnBenapprovedscrips, int tnIlliquidscrips, string tcBendpid, string tcBendpcode, DateTime tdMarketdate, DateTime tdIlldate, string tcExchangecode, out string XmlFileName, string tcBooktypecode, int tnSebimtfapprovedscrips, int tnOnlySebimtfclients, int tnOnlyApprovedScrips, int tnAngleselection, string ImportfileName, string tcCashsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, int tnPeakshortage)
        {
            XmlFileName = default(string);
            throw new NotImplementedException();
        }

        // TODO poatobenmarginshortfall (MasterService.poatobenmarginshortfall in DayToDayService.4.svc.cs)
        public clsZipFile poatobenmarginshortfall(string tcPoaxmlfile, DateTime tdPoadate, int tnSpanshortfall, int tnpeakshortage)
        {
            throw new NotImplementedException();
        }

        // TODO setPoastkupdate (MasterService.PoatoBenSave in DayToDayService.5.svc.cs)
        public void setPoastkupdate(string tcPoaxmlfile, DateTime tdPoadate, string tcPledgeeDpcode, string tcPledgeeDpid, string tcMarginreqfile, string tcMachineIP, string tcEntryDoneAt, DateTime tdExecutiondate)
        {
            throw new NotImplementedException();
        }
    }
}
