using System;
using System.Data;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllNotionalProfitLossDer : bllBase
    {
        public bllNotionalProfitLossDer(modUser user) : base(user)
        {
        }

        // TODO getClientList (MasterService.getClientList in QweryDataService.cs)
        public clsZipFile getClientList(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter, int tnPrintbouncedContract, int tnOnlyFailure, int tnMergedContract, DateTime tdTransDate, out string tcFileName)
        {
            tcFileName = default(string);
            throw new NotImplementedException();
        }

        // TODO getCollateralStatement (MasterService.getCollateralStatement in QweryDataService.cs)
        public clsZipFile getCollateralStatement(int tnAngleselection, string tcClientfilter, string tcStartclientname, string tcEndclientname, DateTime tdStartTransactiondate, DateTime tdEndTransactiondate, string tcStatus, string tcExchangecode, string tcStartclientcode, string tcEndclientcode, string tcFileName, int tnNoOfCopies, int tnPageSkip, string tcReportselect)
        {
            throw new NotImplementedException();
        }

        // TODO getCompanyList (MasterService.getCompanyList in QweryDataService.cs)
        public clsZipFile getCompanyList(int _Angleselection, string _Substring)
        {
            throw new NotImplementedException();
        }

        // TODO getContConfPDFClientList (MasterService.getContConfPDFClientList in QweryDataService.cs)
        public clsZipFile getContConfPDFClientList(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter, int tnPrintbouncedContract, int tnOnlyFailure, int tnMergedContract, DateTime tdTransDate)
        {
            throw new NotImplementedException();
        }

        // TODO getDematClientList (MasterService.getDematClientLst in QweryDataService.cs)
        public clsZipFile getDematClientList(int _Angleselection, string _Ordercriteria, string _Mainstring, string _Substring)
        {
            throw new NotImplementedException();
        }

        // TODO getDematpluspledgeholding (MasterService.getDematpluspledgeholding in QweryDataService.cs)
        public clsZipFile getDematpluspledgeholding(int tnAngleselection, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcStartclientnamefilter, string tcEndclientnamefilter, string tcStartclientcode, string tcEndclientcode, int tnPickupLtp, DateTime tdMarketdate, int tnProductbreakup, DateTime tdVardate)
        {
            throw new NotImplementedException();
        }

        // TODO getNotionalProfitLoss (MasterService.getNotionalProfitLoss in QweryDataService.cs)
        public clsZipFile getNotionalProfitLoss(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter, bool tlIncludebf, bool tlOptionsatprevclose, bool IsSMS)
        {
            throw new NotImplementedException();
        }

        // TODO getNotionalProfitLossDosFile (MasterService.getNotionalProfitLossDosFile in QweryDataService.cs)
        public clsZipFile getNotionalProfitLossDosFile(string Clientcodes, NotionalPrfLossFilterCriteria objNotionalPrfLossFilterCriteria)
        {
            throw new NotImplementedException();
        }

        // TODO getScripMaster (MasterService.getScripMaster in QweryDataService.cs)
        public clsZipFile getScripMaster(string tcMainString, string tcClientorScrip)
        {
            throw new NotImplementedException();
        }

        // TODO getShareIODematDosFile (MasterService.getShareIODematDosFile in QweryDataService.cs)
        public clsZipFile getShareIODematDosFile(string Clientcodes, NotionalPrfLossFilterCriteria objNotionalPrfLossFilterCriteria)
        {
            throw new NotImplementedException();
        }

        // TODO getNotionalProfitLoss (QweryDataService.GetNotionalReportName: its rows as a table)
        public DataTable getNotionalProfitLoss(int tnParameter, string tcOwncode, string tcOwncodeTo, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashString, string tcFoString, int tnEntireAccounts, bool tlIncludebf, bool tlOptionsatprevclose)
        {
            throw new NotImplementedException();
        }
    }
}
