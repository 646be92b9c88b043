using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllExcWiseSetupParam : bllBase
    {
        public bllExcWiseSetupParam(modUser user) : base(user)
        {
        }

        // TODO GetExcWiseSetupParam (MasterService.GetExcWiseSetupParam in MasterService.2.svc.cs)
        public clsZipFile GetExcWiseSetupParam(string ExchangeCode, string Operation)
        {
            throw new NotImplementedException();
        }

        // TODO SetExcWiseSetupParam (MasterService.SetExcWiseSetupParam in MasterService.2.svc.cs)
        public string SetExcWiseSetupParam(string CExchangeCode, string COperation, string CReinitializedContracton, string CReinitializedBill, string CMainMember, string CMembershipCode, string CAuthorizedSignatory1, string CAuthorizedSignatory2, string CSebiRegistrationNumber, double NServiceTax, double NDeliveryTurnoverTax, double NJobbingTurnoverTax, double NOtherCharges, string CStampOn, double NJobStampCharges, string CCarryForwardTaxes, string CServiceTaxHeader, string CTurnoverJobTaxHeader, string CTurnoverDelTaxHeader, string COtherHeader, string CStampHeader, string CNsdlClientId, string CRoundOffTax, string CFaYear, string CFuturesClearingCode, string CDadLaonRealized, string CNsdlDCcode, string CCDslDpId, string CCDslDpCode, string CBrokerageServTaxIncl, string CClubTrade, string CClubLevel, int NPrefTouse, string CParentBrokerClubTrade, double NDerivativesOtherCharges, double NDerivativesStampCharges, double NFuturesCharges, string COtherChargesInrs, string CStampChargesInrs, string CToChargesInrs, string CCBblDpId, string CEnableAddition, double NDeliveryStampCharges, string CContractBillCombine, string CAutoCreateSeries, string CToChargeOnStkPrem, string CPrintBalance, string CAutoCreateScrip, string CCdslPrincipalAccount, string CNsdlCmBpId, string COtherCmBpId, string CTaxesOnMarketRate, string CAllowCustodianMarkup, string CServiceTaxRegistrationNumber, string CEarlyPayInAccountNumber, string CInternalTerminal, string CIgnoreTaxesOnCloseOut, int NBatId, string CCdslClearingMemberId, double NSttexCashJob, double NSttexCashDel, double NSttexfutJob, string CSttCashDelHeader, string CSttCashJobHeader, string CSttDerJobHeader, string COddlotDelCharge, int NTMinus, string CGlobalMarginSeperate, string CMapInId, string CDirector1, string CDirector2, string CDirector3, string CDirector4, string CDirector5, string CAuthorizedSignatory3, string CAuthorizedSignatory4, double NJobStampOCharges, double NDeliveryStampOCharges, double NFuturesOwnCharges, string CIgnoreBillCharges, double NOptTot, string CBookEqualBrokerage, string CFMCMembership, string CTradingMemberExist, double NCessCharges, int NServTaxOnTurn, int NServTaxOnOthers, string CComplianceOfficer, string CComplianceEmailid, string CComplianceContact, string CExchangeEmailid, DateTime DVerifiedDate, int Nverified, double NVatCharges, string CVatHeader)
        {
            throw new NotImplementedException();
        }
    }
}
