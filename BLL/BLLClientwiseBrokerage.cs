using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class BLLClientwiseBrokerage : bllBase
    {
        public BLLClientwiseBrokerage(modUser user) : base(user)
        {
        }

        // TODO getBrokerage (MasterService.getBrokerage in QweryDataService.cs)
        public clsZipFile getBrokerage(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcTransactiontype, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string lcFirmFilter, int tnEntireproduct, string tcProductfilter, string lcReportOutput, string OptionType, string tcFilter1, string tcFilter2)
        {
            throw new NotImplementedException();
        }

        // TODO getBrokerageDetails (MasterService.getBrokergeDetails in QweryDataService.cs)
        public clsZipFile getBrokerageDetails()
        {
            throw new NotImplementedException();
        }

        // TODO getClientlisttable (MasterService.getClientlisttable in QweryDataService.cs)
        public clsZipFile getClientlisttable(int tnAngleselection, string lcFilter)
        {
            throw new NotImplementedException();
        }

        // TODO getDosFile (MasterService.getDosFile in QweryDataService.cs)
        public clsZipFile getDosFile(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcTransactiontype, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string lcFirmFilter, string lcProductFilter, string ctxtFileName, int tnCopies, string gcCompanyName, string lcReportOutput, bool gcSetupDate, bool gcSetupTime, string lcReportNo, string lcReportSelect, int tnEntireproduct, string tcProductfilter, string OptionType, string tcStartclientname, string tcEndclientname)
        {
            throw new NotImplementedException();
        }

        // TODO getcompanylisttable (MasterService.getCompanylisttable in QweryDataService.cs)
        public clsZipFile getcompanylisttable(int tnAngleselection, string lcFilter)
        {
            throw new NotImplementedException();
        }
    }
}
