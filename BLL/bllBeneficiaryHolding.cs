using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBeneficiaryHolding : bllBase
    {
        public bllBeneficiaryHolding(modUser user) : base(user)
        {
        }

        // TODO GetExchange (MasterService.getExch in QweryDataService.cs)
        public clsZipFile GetExchange()
        {
            throw new NotImplementedException();
        }

        // TODO GetMasterDetails (MasterService.getMasterDet in QweryDataService.cs)
        public clsZipFile GetMasterDetails(string tcSelection)
        {
            throw new NotImplementedException();
        }

        // TODO GetMasterDetails (MasterService.getCommonMasterDetails in QweryDataService.cs)
        public clsZipFile GetMasterDetails(string tcSelection, string vOptionName)
        {
            throw new NotImplementedException();
        }

        // TODO GetStockAgeingRangeUDS (MasterService.GetStockAgeingRangeUDS in QweryDataService.cs)
        public clsZipFile GetStockAgeingRangeUDS(int tnAngleselection, string tcMainstring, string tcSubstring, string tcOrdercriteria, bool IsClientOrCompany, string tcOptionName)
        {
            throw new NotImplementedException();
        }

        // TODO getBenHolding (MasterService.getBenholdingsum in QweryDataService.cs)
        public clsZipFile getBenHolding(int tnEntireexchange, string tcExchange, DateTime tdTransactiondate, string tcBeneficiaryfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, DateTime tdMarketdate, string tcopt)
        {
            throw new NotImplementedException();
        }

        // TODO getBenholdingDosfile (MasterService.getBenholdingdosfile in QweryDataService.cs)
        public clsZipFile getBenholdingDosfile(int tnEntireexchange, string tcExchange, DateTime tdTransactiondate, string tcBeneficiaryfilter, string tcFileName, int tnCopies, string p_OutputType, string tcBendpcode, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, DateTime tdMarketdate)
        {
            throw new NotImplementedException();
        }

        // TODO getBenid (MasterService.GetBenid in QweryDataService.cs)
        public clsZipFile getBenid(string tcOption)
        {
            throw new NotImplementedException();
        }

        // TODO getPOAtoNBFCExport (MasterService.getPOAtoNBFCExport in QweryDataService.cs)
        public clsZipFile getPOAtoNBFCExport(string tcCertificatesubject, string tcDpcode, int tnDirectexport, string tcFilepath, string tcBentopoolXmlfile, DateTime tdExecutiondate, int tnEdpmversion, int tnSpeedeexport, int tnPrefixformat, string tcTransferreasoncode, string tcTransferreason, int tnPhysicaltransfer, string tcDepository, string tcTransfercriteria, string tcInstructiontype, int tnFreezerecords)
        {
            throw new NotImplementedException();
        }

        // TODO getStockAgeing (MasterService.getStockAgeing in QweryDataService.cs)
        public clsZipFile getStockAgeing(int tnEntireexchange, string tcExchange, DateTime tdHoldingdate, string tcBeneficiaryfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, DateTime tdMarketdate)
        {
            throw new NotImplementedException();
        }

        // TODO getStockAgeingDosfile (MasterService.getStockAgeingDosfile in QweryDataService.cs)
        public clsZipFile getStockAgeingDosfile(int tnEntireexchange, string tcExchange, DateTime tdTransactiondate, string tcBeneficiaryfilter, string tcFileName, int tnCopies, string p_OutputType, string tcBendpcodefilter, bool RunDate, bool RunTime, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, DateTime tdMarketdate)
        {
            throw new NotImplementedException();
        }

        // TODO getbenaccount (MasterService.getbenaccount in QweryDataService.cs)
        public clsZipFile getbenaccount(DateTime tdStartdate, DateTime tdenddate, int tnPledgetminus1, string tcExchangeOperation, int tnIncludeOwnPoaccount, string lcFileName, int tnNewFormat, string tcExchangecode, DateTime tcEndDate, int tnIgnoreRemissier, int tnSingleproaccount, int tnIncludeCdsl, int tnIncludensdl)
        {
            throw new NotImplementedException();
        }

        // TODO getbenfilexport (MasterService.getbenfilexport in QweryDataService.cs)
        public clsZipFile getbenfilexport(string tcFilepath, string tcxmlfilename, DateTime dtstartdate, out string tcexporfile, string tcOperation, string tcExchangecode, int tnOldformat, string lcFileName)
        {
            tcexporfile = default(string);
            throw new NotImplementedException();
        }
    }
}
