using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBonusallocation : bllBase
    {
        public bllBonusallocation(modUser user) : base(user)
        {
        }

        // TODO GetMasterdetforBonus (MasterService.getMasterdetforBonusalloc in DayToDayService.4.svc.cs)
        public clsZipFile GetMasterdetforBonus()
        {
            throw new NotImplementedException();
        }

        // TODO checkisincode (MasterService.checkisin in DayToDayService.4.svc.cs)
        public string checkisincode(string tcisincode, string tcClientcode, string tcScripcode)
        {
            throw new NotImplementedException();
        }

        // TODO genBonusallocatesaved (MasterService.getExportBonusalloc in DayToDayService.4.svc.cs)
        public string genBonusallocatesaved(string tcXmlfile, string tcExchcode, string tcBooktypecode, int tnSettlement, DateTime tdUpdate, string tcScripcode, string tcTranBooktypecode, DateTime tdTransactiondate, DateTime tdDematdate, string tcNewScripcode, string tcNewScripname, string tcNewIsincode, string strOption, Double tnBonusRate, bool tblAllocatebyqty, bool tlPOAstock, bool tlOnlyPOA, string tcPOABooktypecode, DateTime tdEntrydate, int tnStartratio, int tnEndratio, int tnAvoidfraction, int tnOpenSettlement, DateTime tdPOADate, int tnFundedstock, string tcFundedstockExch, string tcFundedstockBooktype, int tnFundedstockVallan, out clsZipFile loListout)
        {
            loListout = default(clsZipFile);
            throw new NotImplementedException();
        }

        // TODO getBonusallcdet (MasterService.getdetforBonusalloc in DayToDayService.4.svc.cs)
        public clsZipFile getBonusallcdet(List<BonusallocationSC> mList, string tcExchange, string tcBooktypecode, int tnSettlement, string tcscripcode, int tnStartratio, int tnEndration, DateTime tdUptodt, int tnAvoidfraction, string strOption, bool tlAllocatebyqty, bool tlPoastock, int tnPoolaccount, DateTime tdStartdate, DateTime tdEnddate, List<ScripDataSC> mScriplist, bool tbOnlyPOA, int tnAngleselection, bool tlOnlyPool, bool tlRightsOption, string tcRightsFilename, int tnIncludeT1os)
        {
            throw new NotImplementedException();
        }

        // TODO getLiquidbees (MasterService.getLiquidbees in DayToDayService.4.svc.cs)
        public clsZipFile getLiquidbees(string tcXmlfilename, string tcExchange, string tcBooktypecode, int tnSettlement, string tcScripcode, DateTime tdUptodt)
        {
            throw new NotImplementedException();
        }

        // TODO getScripDemerger (MasterService.getScripDemerger in DayToDayService.5.svc.cs)
        public clsZipFile getScripDemerger(List<BonusallocationSC> mList, string tcScripcode, string tcExchange, string tcBooktypecode, int tnSettlement, DateTime tdUptodt, bool tlMaincompanyclosure, bool tlPoastock, bool tlOnlyPOA)
        {
            throw new NotImplementedException();
        }

        // TODO getScripDemergerSave (MasterService.getScripDemergerSave in DayToDayService.5.svc.cs)
        public string getScripDemergerSave(DateTime tdUpdate, string tcExchcode, string tcBooktypecode, string tcTranBooktypecode, int tnSettlement, string tcScripcode, string tcXmlfile, int tnMaincompanyclose, string tcPOABooktypecode, bool tlPoastock, DateTime tdEntrydate, bool tlOnlyPoastock, int tnOpensettlement, DateTime tdPOADate, int tnAvoidfraction)
        {
            throw new NotImplementedException();
        }

        // TODO saveLiquidbees (MasterService.saveliquidbeesalloc in DayToDayService.4.svc.cs)
        public string saveLiquidbees(string tcXmlfile, string tcExchcode, string tcBooktypecode, int tnSettlement, DateTime tdUpdate, string tcScripcode, string tcTranBooktypecode, string tcOption)
        {
            throw new NotImplementedException();
        }
    }
}
