using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllDerivativesMarket : bllBase
    {
        public bllDerivativesMarket(modUser user) : base(user)
        {
        }

        // TODO FillBrowseDetailsExchanges (MasterService.GetBrowseExchangeDetails in MasterService.2.svc.cs)
        public clsZipFile FillBrowseDetailsExchanges(string code)
        {
            throw new NotImplementedException();
        }

        // TODO GetbllInstrumentName (MasterService.getInstrument in MasterService.2.svc.cs)
        public clsZipFile GetbllInstrumentName()
        {
            throw new NotImplementedException();
        }

        // TODO SearchDerivativeMarket (MasterService.SearchDerivativeMarket in MasterService.2.svc.cs)
        public clsZipFile SearchDerivativeMarket(string lcSearchstring, string lcSubString)
        {
            throw new NotImplementedException();
        }

        // TODO SetbllDerivativeMarketOpr (MasterService.SetDerivativeMarketOpr in MasterService.2.svc.cs)
        public string SetbllDerivativeMarketOpr(string icinternalcode, string icscripname, string icscripcode, string icdemat, string icinstrutype, int inmultiplier, DateTime idexpirydate, int infoperiod, string iccashsearchcode, int inbaseunit, string icunitofmeasurement, string icunitoftrading, long intradeablelot, double inpricenumerator, double inpricedenominator, double inGeneralnumerator, double inGeneraldenominator, string icBloombergcode, string icCusipcode, string icSeedolcode, string icReuterscode, int inCommodityT2T, string icExcludeSTT, string icExchstockdetail, int inRssFee, int inagricommodity, string icnowcommoditygroup, int inphysical, string icshortscripname, string icexchangetoken, string icclearingcode, string icbseftradingcode, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getExchangeSecurityCode (MasterService.getExchangeSecurityCode in MasterService.2.svc.cs)
        public clsZipFile getExchangeSecurityCode()
        {
            throw new NotImplementedException();
        }

        // TODO getbllDerivativeDosFile (MasterService.getDerivativeDosFile in MasterService.2.svc.cs)
        public clsZipFile getbllDerivativeDosFile(string ctxtFilename, string p_OutputType, int tnCopies, string companyName, string lcMainString, int tnFileType)
        {
            throw new NotImplementedException();
        }

        // TODO getbllDerivativeSearch (MasterService.getDerivativeSearch in MasterService.2.svc.cs)
        public clsZipFile getbllDerivativeSearch(string lcFilter)
        {
            throw new NotImplementedException();
        }
    }
}
