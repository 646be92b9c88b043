using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class BllREkyc : bllBase
    {
        public BllREkyc(modUser user) : base(user)
        {
        }

        // TODO SaveREkycDetails (MasterService.SaveREkycDetails in MasterService.cs)
        public string SaveREkycDetails(string icapproverejectStatus, REkycSC _EkycSC, string icreqrejectionreason)
        {
            throw new NotImplementedException();
        }

        // TODO getEkycAddressDetails (MasterService.getEkycAddressDetails in MasterService.cs)
        public clsZipFile getEkycAddressDetails(REkycSC _EkycSC, string optiontype)
        {
            throw new NotImplementedException();
        }

        // TODO getEkycBankandDematDetails (MasterService.getEkycBankandDematDetails in MasterService.cs)
        public clsZipFile getEkycBankandDematDetails(REkycSC _EkycSC)
        {
            throw new NotImplementedException();
        }

        // TODO getEkycDocDetails (MasterService.getEkycDocDetails in MasterService.cs)
        public clsZipFile getEkycDocDetails(string Clientcode, int EkycDocNo, string DocType)
        {
            throw new NotImplementedException();
        }

        // TODO getEkycMainDetails (MasterService.getEkycMainDetails in MasterService.cs)
        public clsZipFile getEkycMainDetails(bool tcEntireDate, DateTime dtStart, DateTime dtEnd, string FirmNumber, string tcReqType, string tcClientCode, string crequeststatus, string cesignedstatus)
        {
            throw new NotImplementedException();
        }

        // TODO getEkycpdfDocDetails (MasterService.getEkycpdfDocDetails in MasterService.cs)
        public clsZipFile getEkycpdfDocDetails(string Clientcode, int EkycDocNo, string DocType)
        {
            throw new NotImplementedException();
        }

        // TODO getMobileEmailDetails (MasterService.getMobileEmailDetails in MasterService.cs)
        public clsZipFile getMobileEmailDetails(REkycSC _EkycSC)
        {
            throw new NotImplementedException();
        }
    }
}
