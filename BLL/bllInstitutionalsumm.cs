using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllInstitutionalsumm : bllBase
    {
        public bllInstitutionalsumm(modUser user) : base(user)
        {
        }

        // TODO Checkinstclient (MasterService.getcheckedclient in DayToDayService.svc.cs)
        public clsZipFile Checkinstclient(string tcclientcode, string tcExch, string tcFamilyfilter, int lninstshortcodefield)
        {
            throw new NotImplementedException();
        }

        // TODO ExContractPrint (MasterService.GetExContractprint in DayToDayService.2.svc.cs)
        public clsZipFile ExContractPrint(List<Institutionalsumm> _ListContract, DateTime tdTrandate, int tnInstrateupdate, string tcOutput, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcScripfilter, int tnPrintbouncedcontract, string tcClientfilter, int tnOnlyfailures, int tnSortorder, int tnNewFormat, int tnUseStrikeprice, string tcOptionname, out string lcXmlFile, bool tblasttradedt, int tnNoofCopies, int tnGSTContract, string tcBuysellindicator, int tnEnableclearcorp, int tnentireproduct, int tnproductcode, bool tlTerminal, bool tlCtclTerminal, string tcStarttime, string tcEndtime, int tnClearingmethod, int tnPrintAnnx, int tnPrintsummary)
        {
            lcXmlFile = default(string);
            throw new NotImplementedException();
        }

        // TODO ExProcCashRestoremarket (MasterService.ExecuteProcCashRestoremarket in DayToDayService.svc.cs)
        public string ExProcCashRestoremarket(string tcExchcode, string tcBooktype, string tcBooktypecode, int tnVallan, string tcClientcode, string tcScripcode, string tcBuySell, int tninstitutionlot, int tninstitutionmarker, int tnBlockdeal, string tcOptionType, int tnSourceFlag, string tcSourceTable, int tnTargetFlag, string tcTargetTable, int tnClearingmethod)
        {
            throw new NotImplementedException();
        }

        // TODO ExProcCashTurnbrok (MasterService.ExecuteProcCashTurnbrok in DayToDayService.svc.cs)
        public string ExProcCashTurnbrok(string tcExchcode, string tcBooktype, string tcBooktypecode, int tnVallan, DateTime tdTrandate, int tnOptionpremiumcheck, int tnIgnorecustodiantrad, int tnManualoverride, int tnOnlyInst, int tnOnlyFamily, string tcStartfamily, int tnOnlyClient, string tcStartClient, int tnOnlyScrip, string tcStartscrip, int tnInstitutionalmarket, string tcOptionType, int tnSourceFlag, string tcSourceTable, int tnTargetFlag, string tcTargetTable, string tcStartCode, string tcEndCode, int tnClearingmethod)
        {
            throw new NotImplementedException();
        }

        // TODO ExProcDataUpdation (MasterService.ExecuteInstupdate in DayToDayService.svc.cs)
        public string ExProcDataUpdation(string tcfilename, string tcExchcode, string tcgroupcode, int tnvallan, DateTime tdSaudadate, string tcScripcode, string tcScripname, string tcBuysell, string tcSaudatype, string tcOperation, int tnProduct, int tnSubProduct, string tcOldClientid, int tnBlockdeal, int tnAllturnbrokY, List<OrderTradeDet> mCashrestlist, bool tbCashsegment, int tnOldinstmrk, bool tbRunTurnoverBrokerage, bool tbTurnAutoreinitialize, string tcClearexchcode, string tcClearbooktypecode, string tcClearbooktype, int tnClearvallan, int tnClearingmethod)
        {
            throw new NotImplementedException();
        }

        // TODO ExProcTurnbrokrestoremktproc (MasterService.ExProcTurnbrokrestoremktproc in DayToDayService.2.svc.cs)
        public string ExProcTurnbrokrestoremktproc(string tcOption, string tcxmlfile, DateTime tdTrandate, int tnOptionpremiumcheck, int tnIgnorecustodiantrad, int tnManualoverride, int tnOnlyInst, string tcOptionType, int lnTerminalfilter, int lnCtclTerminalfilter, string tcStartTime, string tcEndTime, int tnClearingmethod)
        {
            throw new NotImplementedException();
        }

        // TODO ExProcinstunmark (MasterService.ExecuteProcinstunmark in DayToDayService.svc.cs)
        public string ExProcinstunmark(List<Institutionalsumm> mTradeList)
        {
            throw new NotImplementedException();
        }

        // TODO ExecuteProcFoRestoremarket (MasterService.ExecuteProcFoRestoremarket in DayToDayService.svc.cs)
        public string ExecuteProcFoRestoremarket(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcClientcode, string tcScripcode, string tcBuySell, int tninstitutionmarker, Double tnStrikePrice, string tcOptiontype, int tnSourceFlag, string tcSourceTable, int tnTargetFlag, string tcTargetTable, int tnFlag)
        {
            throw new NotImplementedException();
        }

        // TODO GetBatch (MasterService.GetBatchno in DayToDayService.svc.cs)
        public clsZipFile GetBatch()
        {
            throw new NotImplementedException();
        }

        // TODO GetContractCancel (MasterService.GetContractCancelled in DayToDayService.svc.cs)
        public int GetContractCancel(List<Institutionalsumm> mcontractCancelled, int tnZoomMenuUniqueID, int tnClearingmethod)
        {
            throw new NotImplementedException();
        }

        // TODO GetFilepath (MasterService.Getfilepathname in DayToDayService.svc.cs)
        public clsZipFile GetFilepath(string tcfinancialyear)
        {
            throw new NotImplementedException();
        }

        // TODO GetFirmbehaviour (MasterService.GetfirmBehaviour in DayToDayService.svc.cs)
        public clsZipFile GetFirmbehaviour()
        {
            throw new NotImplementedException();
        }

        // TODO GetInstnetrate (MasterService.GetnetRate in DayToDayService.svc.cs)
        public clsZipFile GetInstnetrate(string tcExchangecode, string tcBooktypecode, string tcNewClientCode, string tcScripCode, string tcBuySell, Double tnMarket, int tnQuantity, DateTime tdtrandate, int tnProduct)
        {
            throw new NotImplementedException();
        }

        // TODO GetOmgeoBreak (MasterService.GetOmgeoBreakup in DayToDayService.2.svc.cs)
        public clsZipFile GetOmgeoBreak(string tcExchangecode, string tcBookType, string tcBooktypecode, int tnSettlement, DateTime TdTrandate, string tcFilename, int tnClearingExchange)
        {
            throw new NotImplementedException();
        }

        // TODO GetOmgeolevelrecdetails (MasterService.GetOmgeoLevelrecdet in DayToDayService.2.svc.cs)
        public clsZipFile GetOmgeolevelrecdetails(string tcMainstring)
        {
            throw new NotImplementedException();
        }

        // TODO GetSTClient (MasterService.GetSTPClientDet in DayToDayService.2.svc.cs)
        public clsZipFile GetSTClient(string tcCashsettlementfilter, string tcExCashsettlementfilter, string tcClientfilter, DateTime tdTransactiondate, string tcFileformat, int tnBatchno, string tcExportforprovider, string tcfilepathforFT, string tcfilepathforNSDL, string tcfilepathforNSEIT, bool tbCashsegment, List<Institutionalsumm> mlist, out int tnFTcount, out int tnNSDLcount, out int tnNSEITcount, out clsZipFile tcFTfilename, out clsZipFile tcNSDLfilename, out clsZipFile tcNSEITfilename, int tnSinglestp, int tnNewformat, int tnIgnoretradebrkup, int tnClearingmethod)
        {
            tnFTcount = default(int);
            tnNSDLcount = default(int);
            tnNSEITcount = default(int);
            tcFTfilename = default(clsZipFile);
            tcNSDLfilename = default(clsZipFile);
            tcNSEITfilename = default(clsZipFile);
            throw new NotImplementedException();
        }

        // TODO Getcustmrkup (MasterService.GetCustmrkupsum in DayToDayService.svc.cs)
        public clsZipFile Getcustmrkup(string tcClientfilter, DateTime tdTransactiondate, string tcCashclientfilter, string tcTrantype)
        {
            throw new NotImplementedException();
        }

        // TODO Getdefaultdownload (MasterService.getdefaultdownload in DayToDayService.2.svc.cs)
        public clsZipFile Getdefaultdownload()
        {
            throw new NotImplementedException();
        }

        // TODO UpdtCustMrksum (MasterService.UpdateCustmrkup in DayToDayService.svc.cs)
        public string UpdtCustMrksum(string tcFilename, string tcSaudaType, DateTime TdTrandate, int tnClearingexchange)
        {
            throw new NotImplementedException();
        }

        // TODO getBlockOmgeoCl (MasterService.GetBlockOmgeo in DayToDayService.2.svc.cs)
        public clsZipFile getBlockOmgeoCl(string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdtrandate, string tcExchangeOperation, out string tcBlockOmgeo, out clsZipFile vFileDetail, int tnBlockfile, int tnMenuUniqueID, string tcCashsettlementfilter, bool tlLastTradetime, int tnClearingexchange)
        {
            tcBlockOmgeo = default(string);
            vFileDetail = default(clsZipFile);
            throw new NotImplementedException();
        }

        // TODO getBse6a7afile (MasterService.GetBSE6a7afile in DayToDayService.svc.cs)
        public clsZipFile getBse6a7afile(string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdtrandate, string tcExchangeOperation, string tcOddlotbooktypecode, int tnOddlotsettlement, string tcResponsefile, out string tcBSE6a7afile, out clsZipFile vFileDetail, bool IsZoomCall, string[] tcZoomMenuDetails, string tcT1booktypecode, int tnT1Settlement, string tcOddlotT1booktypecode, int tnT1OddlotSettlement, int tnClearingmethod)
        {
            tcBSE6a7afile = default(string);
            vFileDetail = default(clsZipFile);
            throw new NotImplementedException();
        }

        // TODO getCheckrole (MasterService.RoleCheck in DayToDayService.2.svc.cs)
        public string[] getCheckrole(string tcInstrole, string tcContractrole)
        {
            throw new NotImplementedException();
        }

        // TODO getClientlist (MasterService.getClientlist in DayToDayService.svc.cs)
        public clsZipFile getClientlist()
        {
            throw new NotImplementedException();
        }

        // TODO getCumuClienttraddet (MasterService.GetClientCumulativeorddet in DayToDayService.2.svc.cs)
        public clsZipFile getCumuClienttraddet(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcClientCode, string tcScripCode, int tnBlockdeal, int tnInstmark, string tcBuySell, double tnStrikeprice, string tcOptiontype, bool tbCashSegment, string tcMenuOptiontype, int tnProductcode, string tcTerminal, string tcCtclTerminalid, string tcStarttime, string tcEndtime, int tnClearingmethod)
        {
            throw new NotImplementedException();
        }

        // TODO getGstvalues (MasterService.getGstvalues in DayToDayService.2.svc.cs)
        public clsZipFile getGstvalues(string tcClientcode)
        {
            throw new NotImplementedException();
        }

        // TODO getInstitutionalsumm (MasterService.GetInstitutionalsummary in DayToDayService.svc.cs)
        public clsZipFile getInstitutionalsumm(string tcExchangecode, string tcBooktype, int tnSettlement, string tcClientfilter, DateTime tdTransactiondate, int tnPrintbouncecontract, int tnOnlyfailures, bool tlContbillcombile, string tcExchoperation, string tcScripfilter, int tnSortorder, int tnEntirecontract, int tnstartcontractno, int tnendcontractno, int tnIgnoresubbrok, int tnIgnoreeconfirmation, int tnIgnorefamily, string tcSaudatype, string tcOptionname, int tnTurnoverautorein, int tnRunTurnbrokonrefresh, string tcBooktypecode, int tnManualoverride, int tnTerminalbrkup, int tnCtclTerminalbreakup, string tcStarttime, string tcEndtime, int tnOrignalMktaverage, string tcSettlementfilter, int tnClearingmethod, List<getSettlementMaster> lo)
        {
            throw new NotImplementedException();
        }

        // TODO getLotbrok (MasterService.getLotbrok in DayToDayService.2.svc.cs)
        public clsZipFile getLotbrok(string tcXmlfile, double tnBrokerageamount)
        {
            throw new NotImplementedException();
        }

        // TODO getSystemSendEmaiID (MasterService.getSystemSendEmaiID in DayToDayService.2.svc.cs)
        public string getSystemSendEmaiID(out string tcDefSendEmailId)
        {
            tcDefSendEmailId = default(string);
            throw new NotImplementedException();
        }

        // TODO getinstfamily (MasterService.getfamily in DayToDayService.svc.cs)
        public clsZipFile getinstfamily(string tcExchgroupvallan, DateTime tdTransactiondate, string tcFamily, string lcOption, int tnClearingmethod, string lcClientlistoption)
        {
            throw new NotImplementedException();
        }

        // TODO getorderandtrade (MasterService.GetOrddetwithTrade in DayToDayService.svc.cs)
        public clsZipFile getorderandtrade(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcClientCode, string tcScripCode, int tnBlockdeal, int tnInstMark, string tcBuySell, Double tnStrikeprice, string tcOptiontype, bool tbCashSegment, string tcMenuOptiontype, int tnProductcode, string tcTerminal, string tcCtclTerminalid, string tcStarttime, string tcEndtime, int tnClearingmethod)
        {
            throw new NotImplementedException();
        }

        // TODO getorderwisedet (MasterService.GetOrderwisedetails in DayToDayService.svc.cs)
        public clsZipFile getorderwisedet(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcClientCode, string tcScripCode, int tnBlockdeal, int tnInstitutionallot, string tcBuySell, Double tnStrikeprice, string tcOptiontype, bool tbCashSegment, string tcMenuOptiontype, out string tcXMLFileName, int tnProductcode, string tcTerminal, string tcCtclTerminalid, string tcStarttime, string tcEndtime, int tnClearingmethod)
        {
            tcXMLFileName = default(string);
            throw new NotImplementedException();
        }

        // TODO setLotbrok (MasterService.setLotbrok in DayToDayService.2.svc.cs)
        public string setLotbrok(string tcXmlfile, bool tlTerminal, int tnClearingmethod)
        {
            throw new NotImplementedException();
        }
    }
}
