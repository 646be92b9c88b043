using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllInstutionalXLSConfirmation : bllBase
    {
        public bllInstutionalXLSConfirmation(modUser user) : base(user)
        {
        }

        // TODO InstXLSGetClient (MasterService.InstXLSGetClient in DayToDayService.4.svc.cs)
        public clsZipFile InstXLSGetClient(string tcClientFilter, DateTime tdTransactiondate, int tnAnglselection, string tcContractselfilter, string tcCashclientfilter, string tcfoclientfilter, int tnClearingmethod)
        {
            throw new NotImplementedException();
        }

        // TODO Instexcelreport (MasterService.Instexcelreport in DayToDayService.4.svc.cs)
        public List<clsZipFile> Instexcelreport(List<getFIIXLSClientDetail> vFIISelected, DateTime tdTransactiondate, int tnAnglselection, string tcContractselfilter, string tcFamilyfilter, string tcCashclientfilter, string tcfoclientfilter, string tcFromEmailId, string tcSubject, string tcEmailBody, bool tlSendMail, bool ClubExcel, string tcToEmailId, int tnClearingmethod)
        {
            throw new NotImplementedException();
        }

        // TODO getFIIXLSFamilyMaster (MasterService.getFIIXLSFamilyMaster in DayToDayService.4.svc.cs)
        public clsZipFile getFIIXLSFamilyMaster(string lcSearchstring, string lcSubString)
        {
            throw new NotImplementedException();
        }
    }
}
