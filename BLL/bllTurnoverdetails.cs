using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllTurnoverdetails : bllBase
    {
        public bllTurnoverdetails(modUser user) : base(user)
        {
        }

        // TODO Sebimtfclientreport (MasterService.Sebimtfclientreport in QweryDataService.cs)
        public clsZipFile Sebimtfclientreport(ModTurnoverSC _Param)
        {
            throw new NotImplementedException();
        }

        // TODO getClientTurnplusbrok (MasterService.getClientTurnplusbrok in QweryDataService.cs)
        public clsZipFile getClientTurnplusbrok(ModTurnoverSC _Turnover)
        {
            throw new NotImplementedException();
        }

        // TODO getDosClientTurnplusbrok (MasterService.getDosClientTurnplusbrok in QweryDataService.cs)
        public List<clsZipFile> getDosClientTurnplusbrok(ModTurnoverSC _Turnover, string tcfilename, int tncopies, int tnFileType, string OptionTyp, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }

        // TODO getSEBIMTFClientlist (MasterService.getSEBIMTFClientlist in QweryDataService.cs)
        public clsZipFile getSEBIMTFClientlist(ModClientlist _Client)
        {
            throw new NotImplementedException();
        }

        // TODO getTurnovrClient (MasterService.getTurnovrClient in QweryDataService.cs)
        public clsZipFile getTurnovrClient(int tnAngleselection, string tcOrdercriteria, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter, string lcFilter)
        {
            throw new NotImplementedException();
        }
    }
}
