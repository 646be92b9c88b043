/*
 * Reads and writes the firm's setup parameters for the user's financial year as rows of name and
 * text value. SetSetupParameters takes every setting as its own argument, pairs each argument with
 * its parameter name found by reflection, turns each value into invariant text and upserts all of
 * them in one statement. GetSetupParameters returns those rows through PagedLoad, together with
 * the screen's role buttons. The stored names are the C# parameter names themselves, so renaming
 * an argument writes a new row under the new name and leaves the old row in place.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Model;

namespace BLL
{
    public class bllSetupParameters : bllBase
    {
        public bllSetupParameters(modUser user) : base(user)
        {
        }

        /// <summary>The firm's parameters of the year, a row each (name and value).</summary>
        public clsZipFile GetSetupParameters(int? RecordNum, bool AllRecords, out int count, out string[] RoleButton)
        {
            // Role buttons are assigned before the query, so they are set even when the query
            // returns nothing.
            RoleButton = RoleButtons("Setup Parameters");
            // With a null User both keys bind as null, which no row matches, so the page is empty.
            // Rows come back sorted by name, not in the order SetSetupParameters declares them.
            return PagedLoad(GetDataTable("select parametername, parametervalue from setupparameters where firmnumber = :firm and financialyear = :year order by parametername",
                Param(":firm", User?.FirmNumber), Param(":year", User?.FinancialYear)), RecordNum, AllRecords, out count);
        }

        /// <summary>Saves each value as the firm's setupparameters row of the year named as its parameter; dates as yyyy-MM-dd.</summary>
        public string SetSetupParameters(string CBackupDrive, string CRunDate, string CRunTime, string CHelpOn, string CCity, string CJurisdiction, string CContractBillHeader, string CTradeTimePrint, DateTime DFinancialStartDate, DateTime DFinancialEndDate, string CPrt80132, DateTime DLDStartDate, DateTime DLDEndDate, string CDosPrintout, string CFaYear, string CPangir, string CLastPage, string CFinStatement1, string CFinStatement2, string CFinStatement3, string CFinStatement4, string CFinStatement5, string CSpecial, string CASPEmail, string CNewVersion, string CFinStatement6, string CFinStatement7, string CFinStatement8, string CDMarkSame, string CRoundOffNetAmount, string CTurnOverBrokJV, string CExcludeAuction, string CContractGenerationAttend, string CHDFCepay, string CIgnoreProDR, string CMarginAcrossCompanies, string CHyperThreadedMode, string CWebsite, string CAllowSpecialJV, string CPoaStockAcrossCompanies, string CPartnerShipFirm, string CLDCdslBackOffice, string CLDNsdlBackOffice, string CBillAbove10000, string CDemStatement1, string CDemStatement2, string CDemStatement3, string CDemStatement4, string CProductSeperateBrokerage, double NNbfcNetWorth, int NNbfcClientLimit, long NNbfcMinimumBalance, long NNbfcBreakupValue, string CNFDStartTime, string CNFDEndTime, DateTime DGlobalStartDate, DateTime DGlobalEndDate, string CAsianSegmentAccount, string CChangeMasterAcctPosting, string CMaintainScripwiseCharges, string CEmailId, string CInstitutionBrokerCode, string CSTPPathForFT, string CSTPPathForNsdl, string CStpPathForNseIT, string CCountryNname, int NAllowMultiLogin, int NAllowSingleSession, int NAllowSingleSignOn, int NSMSProvider, string CAsianFOSegmentAccount, string CAsianCurSegmentAccount, string CKraCompanyCode, string CMarStatement1, string CMarStatement2, string CMarStatement3, string CMarStatement4, string CMarStatement5, string COmgeoBrokerAcronym, string CSTPPathForDerFT, string CSTPPathForDerNsdl, string CSTPPathForDerNseIT, string CSTPPathForOmgeoCash, string CSTPPathForOmgeoDer, string COmgeoMachineID, string CNsdlKRACompanyCode, string CDotExKRACompanyCode, string CPathForCams, string Description, string Ccinnumber, string CDelRequestEndTime, string CChequePath, string CNeftPath, string CTransferPath, string cFicode, string cRegioncode, string cBranchcode, string cIpvorgcode, string cEmpCode, double NSEBIMTFNETWORTH, int naspuniqueid, string CIGNOREPANVERIFICATION, string strPledgeRequestTime, string strPledgeReqendTime, int NALTERNETSMSPROVIDER, DateTime DITRSTARTCASHDATE, DateTime DITRENDCASHDATE, DateTime DITRSTARTFODATE, DateTime DITRENDFODATE, DateTime DITRCASHMARKETDATE, DateTime DITRFOMARKETDATE, string strUccregdcutoffTime, string CLDCCMBACKOFFICE, string CNACHNPCINO, string CCONTRACTSTATEMENT1, string CCONTRACTSTATEMENT2, string CCONTRACTSTATEMENT3, string CCONTRACTSTATEMENT4, string CCONTRACTSTATEMENT5)
        {
            // Values must follow the signature order exactly, because they are paired with names
            // by position. An entry that is missing, extra or swapped stores values under the
            // wrong names. Arrays of unequal length passed to unnest are padded with nulls.
            object[] values = {
                CBackupDrive, CRunDate, CRunTime, CHelpOn, CCity, CJurisdiction, CContractBillHeader, CTradeTimePrint, DFinancialStartDate, DFinancialEndDate, CPrt80132,
                DLDStartDate, DLDEndDate, CDosPrintout, CFaYear, CPangir, CLastPage, CFinStatement1, CFinStatement2, CFinStatement3, CFinStatement4, CFinStatement5,
                CSpecial, CASPEmail, CNewVersion, CFinStatement6, CFinStatement7, CFinStatement8, CDMarkSame, CRoundOffNetAmount, CTurnOverBrokJV, CExcludeAuction,
                CContractGenerationAttend, CHDFCepay, CIgnoreProDR, CMarginAcrossCompanies, CHyperThreadedMode, CWebsite, CAllowSpecialJV, CPoaStockAcrossCompanies,
                CPartnerShipFirm, CLDCdslBackOffice, CLDNsdlBackOffice, CBillAbove10000, CDemStatement1, CDemStatement2, CDemStatement3, CDemStatement4,
                CProductSeperateBrokerage, NNbfcNetWorth, NNbfcClientLimit, NNbfcMinimumBalance, NNbfcBreakupValue, CNFDStartTime, CNFDEndTime, DGlobalStartDate,
                DGlobalEndDate, CAsianSegmentAccount, CChangeMasterAcctPosting, CMaintainScripwiseCharges, CEmailId, CInstitutionBrokerCode, CSTPPathForFT,
                CSTPPathForNsdl, CStpPathForNseIT, CCountryNname, NAllowMultiLogin, NAllowSingleSession, NAllowSingleSignOn, NSMSProvider, CAsianFOSegmentAccount,
                CAsianCurSegmentAccount, CKraCompanyCode, CMarStatement1, CMarStatement2, CMarStatement3, CMarStatement4, CMarStatement5, COmgeoBrokerAcronym,
                CSTPPathForDerFT, CSTPPathForDerNsdl, CSTPPathForDerNseIT, CSTPPathForOmgeoCash, CSTPPathForOmgeoDer, COmgeoMachineID, CNsdlKRACompanyCode,
                CDotExKRACompanyCode, CPathForCams, Description, Ccinnumber, CDelRequestEndTime, CChequePath, CNeftPath, CTransferPath, cFicode, cRegioncode,
                cBranchcode, cIpvorgcode, cEmpCode, NSEBIMTFNETWORTH, naspuniqueid, CIGNOREPANVERIFICATION, strPledgeRequestTime, strPledgeReqendTime,
                NALTERNETSMSPROVIDER, DITRSTARTCASHDATE, DITRENDCASHDATE, DITRSTARTFODATE, DITRENDFODATE, DITRCASHMARKETDATE, DITRFOMARKETDATE, strUccregdcutoffTime,
                CLDCCMBACKOFFICE, CNACHNPCINO, CCONTRACTSTATEMENT1, CCONTRACTSTATEMENT2, CCONTRACTSTATEMENT3, CCONTRACTSTATEMENT4, CCONTRACTSTATEMENT5 };
            // GetCurrentMethod resolves to this method, so the names run in declaration order,
            // from "CBackupDrive" first to "CCONTRACTSTATEMENT5" last.
            string[] names = MethodBase.GetCurrentMethod().GetParameters().Select(p => p.Name).ToArray();
            // unnest yields one (name, value) row per array position. The conflict target updates
            // only parametervalue, so saving again overwrites earlier values, and rows whose names
            // are not in the list stay untouched. Dates are stored as yyyy-MM-dd without time, and
            // numbers use invariant formatting, so a double 1234.5 is stored as "1234.5". A null
            // string becomes "" because Convert.ToString returns empty for null.
            ExecuteNonQuery("insert into setupparameters select :firm, :year, n, v from unnest(:names, :vals) as t(n, v) " +
                "on conflict (firmnumber, financialyear, parametername) do update set parametervalue = excluded.parametervalue",
                Param(":firm", User?.FirmNumber), Param(":year", User?.FinancialYear), Param(":names", names),
                Param(":vals", values.Select(v => v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd") : Convert.ToString(v, CultureInfo.InvariantCulture)).ToArray()));
            // The count is the number of arguments, not the number of rows actually changed.
            return names.Length + " setup parameters of firm " + User?.FirmNumber + " saved";
        }
    }
}
