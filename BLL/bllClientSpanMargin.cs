using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllClientSpanMargin : bllBase
    {
        public bllClientSpanMargin(modUser user) : base(user)
        {
        }

        // TODO getClientSpanClientList (MasterService.getClientSpanClientList in QweryDataService.cs)
        public clsZipFile getClientSpanClientList(int _Angleselection, string _MainString, string _ClientCode, string _ScripCode, string tcExchange, bool _CheckLedgerBalance)
        {
            throw new NotImplementedException();
        }

        // TODO getClientSpanMargin (MasterService.getClientSpanMargin in QweryDataService.cs)
        public clsZipFile getClientSpanMargin(DateTime Transactiondate, int Angleselection, string Clientfilter, string Scripfilter, string Mainstring, DateTime Previousdate, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, bool tlBrowseData)
        {
            throw new NotImplementedException();
        }

        // TODO getSettleDtls (MasterService.getSettleDtls in QweryDataService.cs)
        public clsZipFile getSettleDtls(string tcExchange, DateTime tdTransactiondate)
        {
            throw new NotImplementedException();
        }

        // TODO getSpanMarginDosFile (MasterService.getSpanMarginDosFile in QweryDataService.cs)
        public clsZipFile getSpanMarginDosFile(string ClientCode, ClientSpanMarginCriteria objClientSpanMarginCriteria, bool tlBrowseData)
        {
            throw new NotImplementedException();
        }
    }
}
