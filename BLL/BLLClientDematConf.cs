using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class BLLClientDematConf : bllBase
    {
        public BLLClientDematConf(modUser user) : base(user)
        {
        }

        // TODO demattransaction (MasterService.demattransaction in QweryDataService.cs)
        public clsZipFile demattransaction(string tcDatacriteria, DateTime tdStartdate, DateTime tdEnddate, int tnIncludebeneficiary, string tcClientfilter, int tnEntireexchange, string tcExchangecode, string tcStartclientnamefilter, string tcEndclientnamefilter)
        {
            throw new NotImplementedException();
        }

        // TODO getDematClient (MasterService.getDematClient in QweryDataService.cs)
        public clsZipFile getDematClient()
        {
            throw new NotImplementedException();
        }

        // TODO getDematClientList (MasterService.getDematClientList in QweryDataService.cs)
        public clsZipFile getDematClientList(string tcMainstring, string tcSubstring)
        {
            throw new NotImplementedException();
        }

        // TODO getDematHldgsDatfiles (MasterService.getDematHldgsDatfiles in QweryDataService.cs)
        public clsZipFile getDematHldgsDatfiles(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend, string ReportLocation, string tcDigitalprovider, DateTime tdStartdate, DateTime tdEnddate, string tcFilter)
        {
            throw new NotImplementedException();
        }

        // TODO getDosdemattransaction (MasterService.getDosdemattransaction in QweryDataService.cs)
        public clsZipFile getDosdemattransaction(string tcDatacriteria, DateTime tdStartdate, DateTime tdEnddate, int tnIncludebeneficiary, int tnEntireexchange, string tcExchangecode, int tnConfirmationStment, int tnFileType, int tncopies, string tcfilename, string ctxtAlphaSelFrom, string ctxtAlphaSelTo, string ctxtCompNamFrom, string ctxtCompNamTo, string UDSstr, int redAlpha, int redRange, int redUds, int chkEntAcc, int chkAlphaSel, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }
    }
}
