using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllNBFCValuation : bllBase
    {
        public bllNBFCValuation(modUser user) : base(user)
        {
        }

        // TODO NBFCFile (MasterService.NBFCDataSave in DayToDayService.5.svc.cs)
        public string NBFCFile(string XmlFileName)
        {
            throw new NotImplementedException();
        }

        // TODO NonEligibleScrips (MasterService.NonEligibleScrips in DayToDayService.6.svc.cs)
        public clsZipFile NonEligibleScrips(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement, string tcExchangeOperation, out string tcOutputfile, int tnOdinfile, out clsZipFile vFileDetail)
        {
            tcOutputfile = default(string);
            vFileDetail = default(clsZipFile);
            throw new NotImplementedException();
        }

        // TODO RefreshNBFCVal (MasterService.RefreshNBFCValSc in DayToDayService.5.svc.cs)
        public clsZipFile RefreshNBFCVal(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO RefreshStrikePrice (MasterService.RefreshStrikePrice in DayToDayService.5.svc.cs)
        public clsZipFile RefreshStrikePrice(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter, string tcNotionalfilter, bool tlIncludebf, out string[] RoleButton, bool tlOptionsatprevclose)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SaveStrikePrice (MasterService.SaveStrikePrice in DayToDayService.5.svc.cs)
        public string SaveStrikePrice(DateTime tdTransactiondate, string tXmlFilename, double tnBonusmultiplier, double tnReductionvalue, string tcExchangeOperation, double tnHavalarate)
        {
            throw new NotImplementedException();
        }

        // TODO getSEBQtrlySummary (MasterService.getSEBQtrlySummary in DayToDayService.5.svc.cs)
        public clsZipFile getSEBQtrlySummary(int tnConsiderassettle, int tnIgnoreinstitution, int tnIgnoreSubbroker, int tnIgnoreclientwithzero)
        {
            throw new NotImplementedException();
        }

        // TODO getSebiMtfSqrOff (MasterService.getSebiMtfSqrOff in DayToDayService.6.svc.cs)
        public clsZipFile getSebiMtfSqrOff(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, DateTime tdLedgerdate, int tnOnlyproductcr, string OptionName, int tnMtfvalfactor, double tnManualvalfactor, DateTime tdPreviousDt, int tnFullsquareoff, int tnOnlinesquareoff, string tcSebimtfsqoff, string tcExchangecode, string tcBooktypecode, string tcExchangeOperation, string tcBooktype, int tnSettlement, int tnAboveaamount, out string tcResult)
        {
            tcResult = default(string);
            throw new NotImplementedException();
        }

        // TODO getStrikePriceDtls (MasterService.getStrikePriceDtls in DayToDayService.5.svc.cs)
        public clsZipFile getStrikePriceDtls(string tcExchangeCode, string tcBookType, int tnSettlement, string tcCompCode)
        {
            throw new NotImplementedException();
        }

        // TODO mtfstockmovement (MasterService.mtfstockmovement in DayToDayService.6.svc.cs)
        public clsZipFile mtfstockmovement(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, string tcClientfilter, string tcCalledFor)
        {
            throw new NotImplementedException();
        }

        // TODO setSebiMtfSqrOff (MasterService.setSebiMtfSqrOff in DayToDayService.6.svc.cs)
        public clsZipFile setSebiMtfSqrOff(string tcFileName, string tcExchangecode, string tcBooktypecode, string tcExchangeOperation, string tcBooktype, string tcProducttype, DateTime tdTransactiondate, int tnSettlement, int tnProductcode, string tcSqExchangecode, string tcSqExchangeOperation)
        {
            throw new NotImplementedException();
        }
    }
}
