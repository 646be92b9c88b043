using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllAutoBeneficiary : bllBase
    {
        public bllAutoBeneficiary(modUser user) : base(user)
        {
        }

        // TODO Autobenformula (MasterService.Autobenformula in DayToDayService.cs)
        public clsZipFile Autobenformula(int tnDatasessionid, int tnAngleselection, DateTime tdTransactiondate, DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, string tcDematsettlementfilter, string tcBackend, Int16 tnDisplayledgerbalances, Int16 tnClearbalance, Int16 tnIgnorefirmnumber, string tcFirmfilter, Int16 tnIncludefobal, string tcBranchFilter, string tcDematdetails, int tnIncludemargin, string tcCashsettlementfilter, string ExcelFileName, string tcXmlFile, int tnIgnorePartialdelivery, int tnPoaEffectivedate, DateTime tdPoaEffectivedate, double tnHaircut, int tnIgnorevalfactor, int StockValue, DateTime tdPoadate, int tnAddPurchasehaircut, int tnIgnoreOspurchases, double tnOssalesper, double tnIgnorePoaamount, DateTime tdSpandate, int tnTransfermodeclearance, double tnAdditionalfinper, double tnAdditionalspanper, int tnIgnoreSebiMTF, int tnPoaaccounttransfer, int tnIncludecashmargin, int tnOnlycuspabenefit, int tnLowestvarfirst)
        {
            throw new NotImplementedException();
        }

        // TODO Autobentransfer (MasterService.Autobentransfer in DayToDayService.cs)
        public clsZipFile Autobentransfer(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnAngleselection, DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, string tcDematsettlementfilter, string tcBackend, Int16 tnDisplayledgerbalances, Int16 tnClearbalance, Int16 tnIgnorefirmnumber, string tcFirmfilter, Int16 tnIncludefobal, string tcBranchFilter, string tcDematdetails, int tnIncludemargin, string tcCashsettlementfilter, string ExcelFileName, int tnPoaAccounttransfer, out string vXmlFileName, int tnSipformula, string tcBranchxmlfile, int tnHoldLasclient, List<getSettlementMaster> _SelSettle, int tnTransfermodeclearance, int tnPledgetransfer, bool tlIgnoreOtpMtfstatus, int tnCuspaPledgetransfer, int tnSMSMAil, DateTime tdVardate)
        {
            vXmlFileName = default(string);
            throw new NotImplementedException();
        }

        // TODO SaveAutobentransfer (MasterService.SaveAutobentransfer in DayToDayService.cs)
        public string SaveAutobentransfer(string tcXmlFilename, DateTime tdTransactiondate, string ExchBooktypeFilter, int tnPledgetransfer, string tcPledgeedpcode, string tcPledgeedpid, string tcEntrydoneat, int tnPoaaccounttransfer, int tnCuspaPledgetransfer)
        {
            throw new NotImplementedException();
        }
    }
}
