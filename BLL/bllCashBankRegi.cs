using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllCashBankRegi : bllBase
    {
        public bllCashBankRegi(modUser user) : base(user)
        {
        }

        // TODO getCBankSummary (MasterService.getCashBankRefresh in QweryDataService.cs)
        public clsZipFile getCBankSummary(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string PreFinancialYear)
        {
            throw new NotImplementedException();
        }

        // TODO getCBankSummaryDos (MasterService.getCBankSummaryDos in QweryDataService.cs)
        public clsZipFile getCBankSummaryDos(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, string tcBranchcode, int tnProductcode, string p_OutputType, string p_XmlFileName, string lcDosFileName, int tnCopies, string tcCashbankName, int tncopgReportoutput, int tnEntireexchange, int tnEntirebranch, string CompanyName, int tnEntFirm, string Firmname, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string tcproductDisp, string tcPrOption)
        {
            throw new NotImplementedException();
        }

        // TODO getCashBankSummary (MasterService.getCashBankSummarySC in QweryDataService.cs)
        public clsZipFile getCashBankSummary(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, string tcOption, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string PreFinancialYear, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }
    }
}
