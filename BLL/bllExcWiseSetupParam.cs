/*
 * Reads and writes one firm's setup row per exchange and operation in exchangesetup. Columns is
 * the single list of column names for both directions. GetExcWiseSetupParam selects those columns
 * and renames the result to match them. SetExcWiseSetupParam binds its arguments to them by
 * position, so Columns, the method's arguments and its values array must keep the same order. The
 * save is an upsert keyed on firm, exchange and operation, and its message tells whether the row
 * was added or changed.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>An exchange's setup, one row a firm, exchange and operation, in exchangesetup's columns, which are the Set's arguments.</summary>
    public class bllExcWiseSetupParam : bllBase
    {
        /// <summary>
        /// The order here must match the values array in SetExcWiseSetupParam element for element,
        /// because the values are bound as :p0, :p1 and so on by index. Moving or adding a name
        /// without its value writes data into the wrong columns. The first two names, exchange code
        /// and operation, form the key with the firm and are never updated.
        /// </summary>
        const string Columns = "CExchangeCode,COperation,CReinitializedContracton,CReinitializedBill,CMainMember,CMembershipCode,"
            + "CAuthorizedSignatory1,CAuthorizedSignatory2,CSebiRegistrationNumber,NServiceTax,NDeliveryTurnoverTax,"
            + "NJobbingTurnoverTax,NOtherCharges,CStampOn,NJobStampCharges,CCarryForwardTaxes,CServiceTaxHeader,"
            + "CTurnoverJobTaxHeader,CTurnoverDelTaxHeader,COtherHeader,CStampHeader,CNsdlClientId,CRoundOffTax,CFaYear,"
            + "CFuturesClearingCode,CDadLaonRealized,CNsdlDCcode,CCDslDpId,CCDslDpCode,CBrokerageServTaxIncl,CClubTrade,"
            + "CClubLevel,NPrefTouse,CParentBrokerClubTrade,NDerivativesOtherCharges,NDerivativesStampCharges,"
            + "NFuturesCharges,COtherChargesInrs,CStampChargesInrs,CToChargesInrs,CCBblDpId,CEnableAddition,"
            + "NDeliveryStampCharges,CContractBillCombine,CAutoCreateSeries,CToChargeOnStkPrem,CPrintBalance,"
            + "CAutoCreateScrip,CCdslPrincipalAccount,CNsdlCmBpId,COtherCmBpId,CTaxesOnMarketRate,CAllowCustodianMarkup,"
            + "CServiceTaxRegistrationNumber,CEarlyPayInAccountNumber,CInternalTerminal,CIgnoreTaxesOnCloseOut,NBatId,"
            + "CCdslClearingMemberId,NSttexCashJob,NSttexCashDel,NSttexfutJob,CSttCashDelHeader,CSttCashJobHeader,"
            + "CSttDerJobHeader,COddlotDelCharge,NTMinus,CGlobalMarginSeperate,CMapInId,CDirector1,CDirector2,CDirector3,"
            + "CDirector4,CDirector5,CAuthorizedSignatory3,CAuthorizedSignatory4,NJobStampOCharges,NDeliveryStampOCharges,"
            + "NFuturesOwnCharges,CIgnoreBillCharges,NOptTot,CBookEqualBrokerage,CFMCMembership,CTradingMemberExist,"
            + "NCessCharges,NServTaxOnTurn,NServTaxOnOthers,CComplianceOfficer,CComplianceEmailid,CComplianceContact,"
            + "CExchangeEmailid,DVerifiedDate,Nverified,NVatCharges,CVatHeader";

        public bllExcWiseSetupParam(modUser user) : base(user)
        {
        }

        /// <summary>The exchange's setup for the operation, its columns named as SetExcWiseSetupParam's arguments, in their order.</summary>
        public clsZipFile GetExcWiseSetupParam(string ExchangeCode, string Operation)
        {
            // Columns is joined into the SQL text rather than bound, so it must hold only plain
            // column names; firm, exchange and operation are bound values. The upsert key allows
            // at most one matching row.
            DataTable setup = GetDataTable("select " + Columns + " from exchangesetup where firmnumber = :firm and cexchangecode = :exch and coperation = :op",
                Param(":firm", User?.FirmNumber), Param(":exch", ExchangeCode), Param(":op", Operation));
            string[] names = Columns.Split(',');
            // Renames by position so that the caller sees each column under the exact spelling in
            // Columns, whatever case the query result uses; this relies on the select keeping
            // Columns' order.
            for (int i = 0; i < names.Length; i++)
                setup.Columns[i].ColumnName = names[i];
            return ToZipFile(setup);
        }

        /// <summary>Saves the exchange's setup for the operation: adds the row, or replaces the one there.</summary>
        public string SetExcWiseSetupParam(string CExchangeCode, string COperation, string CReinitializedContracton, string CReinitializedBill, string CMainMember, string CMembershipCode, string CAuthorizedSignatory1, string CAuthorizedSignatory2, string CSebiRegistrationNumber, double NServiceTax, double NDeliveryTurnoverTax, double NJobbingTurnoverTax, double NOtherCharges, string CStampOn, double NJobStampCharges, string CCarryForwardTaxes, string CServiceTaxHeader, string CTurnoverJobTaxHeader, string CTurnoverDelTaxHeader, string COtherHeader, string CStampHeader, string CNsdlClientId, string CRoundOffTax, string CFaYear, string CFuturesClearingCode, string CDadLaonRealized, string CNsdlDCcode, string CCDslDpId, string CCDslDpCode, string CBrokerageServTaxIncl, string CClubTrade, string CClubLevel, int NPrefTouse, string CParentBrokerClubTrade, double NDerivativesOtherCharges, double NDerivativesStampCharges, double NFuturesCharges, string COtherChargesInrs, string CStampChargesInrs, string CToChargesInrs, string CCBblDpId, string CEnableAddition, double NDeliveryStampCharges, string CContractBillCombine, string CAutoCreateSeries, string CToChargeOnStkPrem, string CPrintBalance, string CAutoCreateScrip, string CCdslPrincipalAccount, string CNsdlCmBpId, string COtherCmBpId, string CTaxesOnMarketRate, string CAllowCustodianMarkup, string CServiceTaxRegistrationNumber, string CEarlyPayInAccountNumber, string CInternalTerminal, string CIgnoreTaxesOnCloseOut, int NBatId, string CCdslClearingMemberId, double NSttexCashJob, double NSttexCashDel, double NSttexfutJob, string CSttCashDelHeader, string CSttCashJobHeader, string CSttDerJobHeader, string COddlotDelCharge, int NTMinus, string CGlobalMarginSeperate, string CMapInId, string CDirector1, string CDirector2, string CDirector3, string CDirector4, string CDirector5, string CAuthorizedSignatory3, string CAuthorizedSignatory4, double NJobStampOCharges, double NDeliveryStampOCharges, double NFuturesOwnCharges, string CIgnoreBillCharges, double NOptTot, string CBookEqualBrokerage, string CFMCMembership, string CTradingMemberExist, double NCessCharges, int NServTaxOnTurn, int NServTaxOnOthers, string CComplianceOfficer, string CComplianceEmailid, string CComplianceContact, string CExchangeEmailid, DateTime DVerifiedDate, int Nverified, double NVatCharges, string CVatHeader)
        {
            // One value per name in Columns, in the same order; the date and the numeric fields go
            // in as they are, and only their position ties them to a column.
            object[] values = {
                CExchangeCode, COperation, CReinitializedContracton, CReinitializedBill, CMainMember, CMembershipCode,
                CAuthorizedSignatory1, CAuthorizedSignatory2, CSebiRegistrationNumber, NServiceTax, NDeliveryTurnoverTax,
                NJobbingTurnoverTax, NOtherCharges, CStampOn, NJobStampCharges, CCarryForwardTaxes, CServiceTaxHeader,
                CTurnoverJobTaxHeader, CTurnoverDelTaxHeader, COtherHeader, CStampHeader, CNsdlClientId, CRoundOffTax, CFaYear,
                CFuturesClearingCode, CDadLaonRealized, CNsdlDCcode, CCDslDpId, CCDslDpCode, CBrokerageServTaxIncl, CClubTrade,
                CClubLevel, NPrefTouse, CParentBrokerClubTrade, NDerivativesOtherCharges, NDerivativesStampCharges, NFuturesCharges,
                COtherChargesInrs, CStampChargesInrs, CToChargesInrs, CCBblDpId, CEnableAddition, NDeliveryStampCharges,
                CContractBillCombine, CAutoCreateSeries, CToChargeOnStkPrem, CPrintBalance, CAutoCreateScrip, CCdslPrincipalAccount,
                CNsdlCmBpId, COtherCmBpId, CTaxesOnMarketRate, CAllowCustodianMarkup, CServiceTaxRegistrationNumber,
                CEarlyPayInAccountNumber, CInternalTerminal, CIgnoreTaxesOnCloseOut, NBatId, CCdslClearingMemberId, NSttexCashJob,
                NSttexCashDel, NSttexfutJob, CSttCashDelHeader, CSttCashJobHeader, CSttDerJobHeader, COddlotDelCharge, NTMinus,
                CGlobalMarginSeperate, CMapInId, CDirector1, CDirector2, CDirector3, CDirector4, CDirector5, CAuthorizedSignatory3,
                CAuthorizedSignatory4, NJobStampOCharges, NDeliveryStampOCharges, NFuturesOwnCharges, CIgnoreBillCharges, NOptTot,
                CBookEqualBrokerage, CFMCMembership, CTradingMemberExist, NCessCharges, NServTaxOnTurn, NServTaxOnOthers,
                CComplianceOfficer, CComplianceEmailid, CComplianceContact, CExchangeEmailid, DVerifiedDate, Nverified, NVatCharges,
                CVatHeader
            };
            string[] names = Columns.Split(',');
            // Each value is bound by its index, e.g. CExchangeCode as :p0 and COperation as :p1,
            // and the firm parameter is appended last as :firm.
            OracleParameter[] binds = values.Select((value, i) => Param(":p" + i, value)).Append(Param(":firm", User?.FirmNumber)).ToArray();
            // The update list skips the first two names, exchange and operation, which belong to
            // the conflict key, and sets every other column from excluded, the row this insert
            // proposed. In PostgreSQL, returning xmax = 0 yields true for a freshly inserted row
            // and false for an updated one.
            object added = ExecuteScalar("insert into exchangesetup (firmnumber, " + Columns + ") values (:firm, " + string.Join(", ", names.Select((n, i) => ":p" + i))
                + ") on conflict (firmnumber, cexchangecode, coperation) do update set " + string.Join(", ", names.Skip(2).Select(n => n + " = excluded." + n)) + " returning xmax = 0", binds);
            // true.Equals holds only for a boolean true result, so any other scalar, null
            // included, is reported as "changed".
            return "Setup of " + CExchangeCode + " (" + COperation + ") " + (true.Equals(added) ? "added" : "changed");
        }
    }
}
