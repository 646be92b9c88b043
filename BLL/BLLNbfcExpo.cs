using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class BLLNbfcExpo : bllBase
    {
        public BLLNbfcExpo(modUser user) : base(user)
        {
        }

        // TODO getDosFile (MasterService.getDosNbfcFile in QweryDataService.cs)
        public clsZipFile getDosFile(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcMainstring, string tcSubstring, string p_XmlFileName, string ctxtFileName, int tnCopies, string gcCompanyName, bool gcSetupDate, bool gcSetupTime)
        {
            throw new NotImplementedException();
        }

        // TODO getNbfcDetails (MasterService.getNbfcDetails in QweryDataService.cs)
        public clsZipFile getNbfcDetails()
        {
            throw new NotImplementedException();
        }

        // TODO getNbfcscripDetails (MasterService.getNbfcExpo in QweryDataService.cs)
        public clsZipFile getNbfcscripDetails(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcMainstring, string tcSubstring)
        {
            throw new NotImplementedException();
        }
    }
}
