using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBillSummary : bllBase
    {
        public bllBillSummary(modUser user) : base(user)
        {
        }

        // TODO Billsummary (MasterService.BillSummary in QweryDataService.cs)
        public clsZipFile Billsummary(string tcBackend, int tnDatasessionid, string tcDbfalias, int tnIncludejv, int tnAngleselection, string tcBillsumfilter, string tcLedgersumfilter, DateTime tdLedgerdate, int tnClearbalance, DateTime tdTransactiondate, int tnIncludefinancialbalance, int tnIncludeMargin, out int nCclposting, int tnIncludefomarginaccount)
        {
            nCclposting = default(int);
            throw new NotImplementedException();
        }

        // TODO DosBillSum (MasterService.DosBillSumFileCreation in QweryDataService.cs)
        public clsZipFile DosBillSum(string cZipFileName, string calledFor, int tnCopies, string CompName, string TranDate, string LedgerDate)
        {
            throw new NotImplementedException();
        }

        // TODO SaveSebimtfSaudaothertransfer (MasterService.SaveSebimtfSaudaothertransfer in QweryDataService.cs)
        public clsZipFile SaveSebimtfSaudaothertransfer(int tnProductcode, string tcSebimtfxmlfile, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcSqExchangecode, string tcSqbooktypcode, int tnSqsettlement, DateTime tdTransactiondate, int tnIgnoremargincheck, string tcProducttype, string tcCashsettlementfilter, bool tnSaveNormalTrade, DateTime tdPreviousdate, DateTime tdBankpreviousdate, int tnClearBalance, DateTime tdFinancedate, int tnIncludefo, int tnApplyelmonNormalstk, DateTime tdVardate, int tnIncludenormalstk, int tnIncludemarginac, DateTime tdSqoffdate, DateTime tdGlobalstartdate, DateTime tdFundedstockdate, DateTime tdSpandate, int tnIncludemarginbenstocks, DateTime tdPoadate, string tcSebimtfMainxmlfile, int tnStopfurthertransfer, int tnIncludenoneligible, string tcVoucherseries, DateTime tdVoucherdate, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, string tcSeriestag, string tcOffsettaccount, int tnSqoffsebimtffirst, int tnFundedstockatcost, int tnSebimtfinbothexchng, int tnIgnoreIntradayTrades, int tnMarksebimtffirst, int tnIncluderepledge, int tnCtclDefaultSquareoff, string tcT1Booktypecode, int tnT1Settlement, string tcT1Sqbooktypcode, int tnT1Sqsettlement, int tnControlbuyingpower, int tnExcludedirectclients, int tnUsemarginaccount, int tnMovenormalsaletomtf, DateTime tdTminus1date, int tnTodeliverforsale, int tnIgnorefreestocks)
        {
            throw new NotImplementedException();
        }

        // TODO SebimtfSaudaOthtransfer (MasterService.SebimtfSaudaOthtransfer in QweryDataService.cs)
        public clsZipFile SebimtfSaudaOthtransfer(int tnProductcode, string tcProducttype, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcSqExchangecode, string tcSqbooktypcode, int tnSqsettlement, int tnIgnoremargincheck, int tnSebimtfinboth, string tcT1Booktypecode, int tnT1Settlement, string tcT1Sqbooktypcode, int tnT1Sqsettlement)
        {
            throw new NotImplementedException();
        }

        // TODO SebimtfSaudatransfer (MasterService.SebimtfSaudatransfer in QweryDataService.cs)
        public clsZipFile SebimtfSaudatransfer(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, DateTime tdPreviousdate, DateTime tdBankpreviousdate, int tnClearBalance, DateTime tdFinancedate, int tnIncludefo, int tnApplyelmonNormalstk, DateTime tdVardate, int tnIncludenormalstk, int tnIncludemarginac, DateTime tdSqoffdate, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcSqExchangecode, string tcSqbooktypcode, int tnSqsettlement, DateTime tdGlobalstartdate, DateTime tdFundedstockdate, DateTime tdSpandate, int tnIncludemarginbenstocks, DateTime tdPoadate, int tnIncludenoneligible, int tnFundedstockatcost, int tnMarksebimtffirst, int tnSebimtfinbothexchng, int tnIncluderepledge, int tnCtclDefaultSquareoff, string tcT1Booktypecode, int tnT1Settlement, string tcT1Sqbooktypcode, int tnT1Sqsettlement, int tnExcludedirectclients)
        {
            throw new NotImplementedException();
        }
    }
}
