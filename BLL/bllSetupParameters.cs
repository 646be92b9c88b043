using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllSetupParameters : bllBase
    {
        public bllSetupParameters(modUser user) : base(user)
        {
        }

        // TODO GetSetupParameters (MasterService.GetSetupParameters in MasterService.3.svc.cs)
        public clsZipFile GetSetupParameters(int? RecordNum, bool AllRecords, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SetSetupParameters (MasterService.SetSetupParameters in MasterService.3.svc.cs)
        public string SetSetupParameters(string CBackupDrive, string CRunDate, string CRunTime, string CHelpOn, string CCity, string CJurisdiction, string CContractBillHeader, string CTradeTimePrint, DateTime DFinancialStartDate, DateTime DFinancialEndDate, string CPrt80132, DateTime DLDStartDate, DateTime DLDEndDate, string CDosPrintout, string CFaYear, string CPangir, string CLastPage, string CFinStatement1, string CFinStatement2, string CFinStatement3, string CFinStatement4, string CFinStatement5, string CSpecial, string CASPEmail, string CNewVersion, string CFinStatement6, string CFinStatement7, string CFinStatement8, string CDMarkSame, string CRoundOffNetAmount, string CTurnOverBrokJV, string CExcludeAuction, string CContractGenerationAttend, string CHDFCepay, string CIgnoreProDR, string CMarginAcrossCompanies, string CHyperThreadedMode, string CWebsite, string CAllowSpecialJV, string CPoaStockAcrossCompanies, string CPartnerShipFirm, string CLDCdslBackOffice, string CLDNsdlBackOffice, string CBillAbove10000, string CDemStatement1, string CDemStatement2, string CDemStatement3, string CDemStatement4, string CProductSeperateBrokerage, double NNbfcNetWorth, int NNbfcClientLimit, long NNbfcMinimumBalance, long NNbfcBreakupValue, string CNFDStartTime, string CNFDEndTime, DateTime DGlobalStartDate, DateTime DGlobalEndDate, string CAsianSegmentAccount, string CChangeMasterAcctPosting, string CMaintainScripwiseCharges, string CEmailId, string CInstitutionBrokerCode, string CSTPPathForFT, string CSTPPathForNsdl, string CStpPathForNseIT, string CCountryNname, int NAllowMultiLogin, int NAllowSingleSession, int NAllowSingleSignOn, int NSMSProvider, string CAsianFOSegmentAccount, string CAsianCurSegmentAccount, string CKraCompanyCode, string CMarStatement1, string CMarStatement2, string CMarStatement3, string CMarStatement4, string CMarStatement5, string COmgeoBrokerAcronym, string CSTPPathForDerFT, string CSTPPathForDerNsdl, string CSTPPathForDerNseIT, string CSTPPathForOmgeoCash, string CSTPPathForOmgeoDer, string COmgeoMachineID, string CNsdlKRACompanyCode, string CDotExKRACompanyCode, string CPathForCams, string Description, string Ccinnumber, string CDelRequestEndTime, string CChequePath, string CNeftPath, string CTransferPath, string cFicode, string cRegioncode, string cBranchcode, string cIpvorgcode, string cEmpCode, double NSEBIMTFNETWORTH, int naspuniqueid, string CIGNOREPANVERIFICATION, string strPledgeRequestTime, string strPledgeReqendTime, int NALTERNETSMSPROVIDER, DateTime DITRSTARTCASHDATE, DateTime DITRENDCASHDATE, DateTime DITRSTARTFODATE, DateTime DITRENDFODATE, DateTime DITRCASHMARKETDATE, DateTime DITRFOMARKETDATE, string strUccregdcutoffTime, string CLDCCMBACKOFFICE, string CNACHNPCINO, string CCONTRACTSTATEMENT1, string CCONTRACTSTATEMENT2, string CCONTRACTSTATEMENT3, string CCONTRACTSTATEMENT4, string CCONTRACTSTATEMENT5)
        {
            throw new NotImplementedException();
        }
    }
}
