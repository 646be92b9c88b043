using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllYesBankReceipt : bllBase
    {
        public bllYesBankReceipt(modUser user) : base(user)
        {
        }

        // TODO AtomBankAdd (MasterService.AtomBankAdd in DayToDayService.3.svc.cs)
        public clsZipFile AtomBankAdd(string tcAtombankXmlfile, string BranchCode, int tnThirdpartycollection, string tcThirdPartyaccount)
        {
            throw new NotImplementedException();
        }

        // TODO AtomYesBankAdd (MasterService.AtomYesBankAdd in DayToDayService.3.svc.cs)
        public clsZipFile AtomYesBankAdd(string fileName, string tcYesbankXmlfile, string tdVoucherdate, string tcSeriescode, string tcSeriestag, string Narration1, string Narration2, string Narration3, string Narration4, string tcCashbankcode, string tcExchangecode, string tcFilepath, string tcYesbankcode, DateTime tdShortDate, string OptionName, out string tcVoucherfile, out clsZipFile vFileDetail, int tnPurpose)
        {
            tcVoucherfile = default(string);
            vFileDetail = default(clsZipFile);
            throw new NotImplementedException();
        }

        // TODO GetAccountNumber (MasterService.getAccountNumber in DayToDayService.3.svc.cs)
        public clsZipFile GetAccountNumber(string ClientCode, string AccountNumber, string tcOptionType, out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetClientCode (MasterService.GetClientCode in DayToDayService.3.svc.cs)
        public clsZipFile GetClientCode()
        {
            throw new NotImplementedException();
        }

        // TODO GetNarrationCode (MasterService.GetNarrationCode in DayToDayService.3.svc.cs)
        public clsZipFile GetNarrationCode()
        {
            throw new NotImplementedException();
        }

        // TODO GetYesBankImage (MasterService.GetYesBankImage in DayToDayService.3.svc.cs)
        public clsZipFile GetYesBankImage(string ImageName)
        {
            throw new NotImplementedException();
        }

        // TODO PaymentImportData (MasterService.PaymentImportData in DayToDayService.3.svc.cs)
        public clsZipFile PaymentImportData(string tcAtombankXmlfile)
        {
            throw new NotImplementedException();
        }

        // TODO YesBank (MasterService.YesBank in DayToDayService.3.svc.cs)
        public clsZipFile YesBank(string FileName)
        {
            throw new NotImplementedException();
        }

        // TODO YesBankAdd (MasterService.YesBankAdd in DayToDayService.3.svc.cs)
        public clsZipFile YesBankAdd(string fileName, string tcYesbankXmlfile, DateTime tdVoucherdate, string tcSeriescode, string tcSeriestag, string Narration1, string Narration2, string Narration3, string Narration4, string tcCashbankcode, string tcExchangecode, string tcFilepath, string tcYesbankcode, DateTime tdShortDate, string OptionName, int tnPurpose, out string tcVoucherfile, out clsZipFile vFileDetail)
        {
            tcVoucherfile = default(string);
            vFileDetail = default(clsZipFile);
            throw new NotImplementedException();
        }
    }
}
