using System;
using System.Collections.Generic;
using Model;

namespace BLL.DayToDay.Demat_Stock_Transfer
{
    public class bllCustodialTradesPOARequest : bllBase
    {
        public bllCustodialTradesPOARequest(modUser user) : base(user)
        {
        }

        // TODO CheckLedgerBalance (MasterService.CheckLedgerBalance in DayToDayService.6.svc.cs)
        public clsZipFile CheckLedgerBalance(string cClientCode, bool IsCheckLedgerBalance, string cOptionType)
        {
            throw new NotImplementedException();
        }

        // TODO GetExchangeList (MasterService.GetExchangeList in DayToDayService.6.svc.cs)
        public clsZipFile GetExchangeList(string mFilterString, string vOptionType)
        {
            throw new NotImplementedException();
        }

        // TODO GetNonPOABlockFunds (MasterService.GetNonPOABlockFunds in DayToDayService.6.svc.cs)
        public clsZipFile GetNonPOABlockFunds()
        {
            throw new NotImplementedException();
        }

        // TODO OfferForSellExport (MasterService.OfferForSellExport in DayToDayService.6.svc.cs)
        public clsZipFile OfferForSellExport(DateTime dPOADate, string cScripfilter, string vExchangeCode, string vExchangeOperation, out clsZipFile ExportDataView)
        {
            ExportDataView = default(clsZipFile);
            throw new NotImplementedException();
        }

        // TODO getCompanyList (MasterService.getCompanyList in DayToDayService.6.svc.cs)
        public clsZipFile getCompanyList(int tnAngleselection, string tcMainstring, string tcSubstring, DateTime tdTransactiondate)
        {
            throw new NotImplementedException();
        }

        // TODO getCustodialTradesNonPOARequest (MasterService.getCustodialTradesNonPOARequest in DayToDayService.6.svc.cs)
        public clsZipFile getCustodialTradesNonPOARequest(DateTime dPOADate, string cClientFilter, string cScripFilter, DateTime tdFinanceDate, string OptionName, string vExchangeCode)
        {
            throw new NotImplementedException();
        }

        // TODO getCustodialTradesPOARequest (MasterService.getCustodialTradesPOARequest in DayToDayService.6.svc.cs)
        public clsZipFile getCustodialTradesPOARequest(DateTime dPOADate, string cScripfilter, DateTime tdFinancedate, string cCutOffTime, string OptionName, DateTime? dEndDate, string vExchangeCode, int tnIncludePledgestocks)
        {
            throw new NotImplementedException();
        }

        // TODO setCustodialTradesPOARequest (MasterService.setCustodialTradesPOARequest in DayToDayService.6.svc.cs)
        public string setCustodialTradesPOARequest(string tcPoaxmlfile, DateTime tdPoadate, DateTime? dEndDate, string cCutOffTime, bool IsNonPOA)
        {
            throw new NotImplementedException();
        }

        // TODO setOfferForSaleRequest (MasterService.setOfferForSaleRequest in DayToDayService.6.svc.cs)
        public clsZipFile setOfferForSaleRequest(string tcPoaxmlfile, DateTime tdPoadate, string vExchangeCode, string vOptionType)
        {
            throw new NotImplementedException();
        }
    }
}
