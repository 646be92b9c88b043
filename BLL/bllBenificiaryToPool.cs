using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBenificiaryToPool : bllBase
    {
        public bllBenificiaryToPool(modUser user) : base(user)
        {
        }

        // TODO ExportDeliveryPosition (MasterService.ExportDeliveryPosition in QweryDataService.cs)
        public List<clsZipFile> ExportDeliveryPosition(string tcXmlfile, string tcDpCode, int tnSpeedeformat, int tnDirectexport, DateTime tdExecutiondate, int tnNsdledpm, string tcDepository, int tnTransnet, DateTime tdTransDate)
        {
            throw new NotImplementedException();
        }

        // TODO GetBenToPoolExport (MasterService.GetBenToPoolExport in QweryDataService.cs)
        public clsZipFile GetBenToPoolExport(string ListFileName, string BentopoolFile, string serial, string tcCertificatesubject, string tcDpcode, int tnDirectexport, int tndatasessionid, DateTime tdExecutiondate, string tcOperation, string tcTransfercriteria, int tnEdpmversion, int tnSpeedeexport, int tnPrefixformat, string tcTransferreasoncode, string tctransfer, int tnPhysicaltransfer, int tnOfferforbuy, int tnCusaaccount, out string WarningMsg, string tcNseXmlfile, int tnEasiformat, int tnUccFormat, int tnBlockwithearlypayin)
        {
            WarningMsg = default(string);
            throw new NotImplementedException();
        }

        // TODO GetNormalClients (MasterService.GetNormalClients in QweryDataService.cs)
        public clsZipFile GetNormalClients(string ClientCategory)
        {
            throw new NotImplementedException();
        }

        // TODO UpdateSlipBookNumberUsed (MasterService.UpdateSlipBookNumberUsed in QweryDataService.cs)
        public string UpdateSlipBookNumberUsed(int Used, string CBooktypeCode, int BookNumber, string slipBook, string ExchCode)
        {
            throw new NotImplementedException();
        }

        // TODO getDepositorName (MasterService.getDepositoryList in QweryDataService.cs)
        public clsZipFile getDepositorName()
        {
            throw new NotImplementedException();
        }

        // TODO getDepositoryForDelPos (MasterService.GetDpName in QweryDataService.cs)
        public clsZipFile getDepositoryForDelPos()
        {
            throw new NotImplementedException();
        }
    }
}
