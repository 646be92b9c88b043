using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllIntraDayPayout : bllBase
    {
        public bllIntraDayPayout(modUser user) : base(user)
        {
        }

        // TODO GetBankChqDetails (MasterService.GetCalloutDetails in DayToDayService.svc.cs)
        public clsZipFile GetBankChqDetails()
        {
            throw new NotImplementedException();
        }

        // TODO GetIntraDayPayRelease (MasterService.getIntraDayPayout in DayToDayService.svc.cs)
        public clsZipFile GetIntraDayPayRelease(string tcClientcode, string tcFormStatus)
        {
            throw new NotImplementedException();
        }

        // TODO GetIntraDayVerification (MasterService.getIntraDayVerification in DayToDayService.svc.cs)
        public clsZipFile GetIntraDayVerification()
        {
            throw new NotImplementedException();
        }

        // TODO IntraDaySave (MasterService.getIntraDaySave in DayToDayService.svc.cs)
        public string IntraDaySave(string _XmlDocument, out int tnBatchNo)
        {
            tnBatchNo = default(int);
            throw new NotImplementedException();
        }

        // TODO ProcessFilePayImport (MasterService.getIntraDayFilePayOut in DayToDayService.svc.cs)
        public clsZipFile ProcessFilePayImport(string FileName, DateTime tdVoucherDate, string tcExchangeCode, out string Directrypath)
        {
            Directrypath = default(string);
            throw new NotImplementedException();
        }
    }
}
