using System;
using System.Data;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllTransactions : bllBase
    {
        public bllTransactions(modUser user) : base(user)
        {
        }

        // TODO getTransactionDosFile (MasterService.getTransactionDosFile in QweryDataService.cs)
        public clsZipFile getTransactionDosFile(string ClientCode, NotionalPrfLossFilterCriteria objNotionalPrfLossFilterCriteria)
        {
            throw new NotImplementedException();
        }

        // TODO getTransactions (MasterService.getTransactions in QweryDataService.cs)
        public clsZipFile getTransactions(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter, int tnStockExchangeCode, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname)
        {
            throw new NotImplementedException();
        }

        // TODO getTransactions (MasterService.GetTxnReportName in QweryDataService.cs)
        public DataTable getTransactions(int tnParameter, string tcOwncode, string tcOwncodeTo, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashString, string tcFoString, int tnEntireAccounts, int tnStockExchangeCode, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname)
        {
            throw new NotImplementedException();
        }
    }
}
