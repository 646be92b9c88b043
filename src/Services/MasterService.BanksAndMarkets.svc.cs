/*
 * Declares WCF service operations on the partial MasterService class, and every one of them works
 * the same way: it builds a new business object from the BLL namespace, passing currentUser, and
 * returns that object's result unchanged. None of these methods reads or writes a field, so they
 * can be called in any order and share no data with each other except through whatever the
 * business objects persist. Most operations that take a UserAction or an update payload return a
 * string, and the rest return a clsZipFile. Several reads also hand back a RoleButton string
 * array, and often a count, through out parameters, which WCF carries back to the client in the
 * reply message.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Security.Principal;
using System.Web;
using System.Web.Security;

using System.Net.Http.Headers;

using Model;

namespace FenraTo.Web.Services
{
    public partial class MasterService
    {
        #region "Derivative Market"

        /// <summary>
        /// Takes no input, so the zipped result depends only on currentUser and the derivatives
        /// business object. FaultContract(typeof(string)) lets the operation raise a
        /// FaultException&lt;string&gt; that the client receives as a declared, typed SOAP fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getExchangeSecurityCode()
        {
            // A fresh bllDerivativesMarket is built for this one call and dropped afterwards, so
            // any instance state it holds does not carry over to the next request. Every other
            // operation in this class follows the same pattern.
            return new BLL.bllDerivativesMarket(currentUser).getExchangeSecurityCode();
        }

        /// <summary>
        /// Saves a derivative market record from 33 separate arguments, with UserAction passed
        /// last. The string the business call returns is sent to the client unchanged.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SetDerivativeMarketOpr(
               string icinternalcode,
               string icscripname,
               string icscripcode,
               string icdemat,
               string icinstrutype,
               int inmultiplier,
               DateTime idexpirydate,
               int infoperiod,
               string iccashsearchcode,
               int inbaseunit,
               string icunitofmeasurement,
               string icunitoftrading,
               long intradeablelot,
               double inpricenumerator,
               double inpricedenominator,
               double inGeneralnumerator,
               double inGeneraldenominator,
               string icBloombergcode,
               string icCusipcode,
               string icSeedolcode,
               string icReuterscode,
               int inCommodityT2T,
               string icExcludeSTT,
               string icExchstockdetail,
               int inRssFee,
               int inagricommodity,
               string icnowcommoditygroup,
               int inphysical,
               string icshortscripname,
               string icexchangetoken,
               string icclearingcode,
               string icbseftradingcode,
               string UserAction
               )
        {
            // Arguments are passed in exactly the order they arrive. Many neighbours share a type
            // (strings, ints, doubles), so swapping two of them still compiles. Any parameter that
            // is added or moved must be matched by position in SetbllDerivativeMarketOpr as well
            // as in the client proxy.
            return new BLL.bllDerivativesMarket(currentUser).SetbllDerivativeMarketOpr(
                    icinternalcode,
                    icscripname,
                    icscripcode,
                    icdemat,
                    icinstrutype,
                    inmultiplier,
                    idexpirydate,
                    infoperiod,
                    iccashsearchcode,
                    inbaseunit,
                    icunitofmeasurement,
                    icunitoftrading,
                    intradeablelot,
                    inpricenumerator,
                    inpricedenominator,
                    inGeneralnumerator,
                    inGeneraldenominator,
                    icBloombergcode,
                    icCusipcode,
                    icSeedolcode,
                    icReuterscode,
                    inCommodityT2T,
                    icExcludeSTT,
                    icExchstockdetail,
                    inRssFee,
                    inagricommodity,
                    icnowcommoditygroup,
                    inphysical,
                    icshortscripname,
                    icexchangetoken,
                    icclearingcode,
                    icbseftradingcode,
                    UserAction
                    );
        }

        /// <summary>
        /// This is the only operation in the class without a string fault contract, so a
        /// FaultException&lt;string&gt; raised beneath it is not part of its declared contract.
        /// Both search strings are forwarded untouched.
        /// </summary>
        [OperationContract]
        public clsZipFile SearchDerivativeMarket(string lcSearchstring, string lcSubString)
        {
            return new BLL.bllDerivativesMarket(currentUser).SearchDerivativeMarket(lcSearchstring, lcSubString);
        }

        /// <summary>
        /// The operation name and the business method name differ. When tracing, look for
        /// FillBrowseDetailsExchanges, which receives the code as is.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetBrowseExchangeDetails(string code)
        {
            return new BLL.bllDerivativesMarket(currentUser).FillBrowseDetailsExchanges(code);
        }

        /// <summary>
        /// Here p_OutputType is an ordinary input string, unlike the out p_OutputType of the ISIN
        /// and slip book exports further down. All six arguments go through in the order they are
        /// declared.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDerivativeDosFile(string ctxtFilename, string p_OutputType, int tnCopies, string companyName, string lcMainString, int tnFileType)
        {
            return new BLL.bllDerivativesMarket(currentUser).getbllDerivativeDosFile(ctxtFilename, p_OutputType, tnCopies, companyName, lcMainString, tnFileType);
        }

        /// <summary>
        /// Forwards the filter text unchanged to getbllDerivativeSearch. This layer does not check
        /// for null or empty filters.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDerivativeSearch(string lcFilter)
        {
            return new BLL.bllDerivativesMarket(currentUser).getbllDerivativeSearch(lcFilter);
        }

        /// <summary>
        /// Takes no input and maps to GetbllInstrumentName. The clsZipFile it returns is whatever
        /// that call builds for currentUser.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getInstrument()
        {
            return new BLL.bllDerivativesMarket(currentUser).GetbllInstrumentName();
        }
        #endregion
        #region Bank Master

        /// <summary>
        /// RecordNum is nullable. What null, AllRecords and tcOptionType select is decided entirely
        /// by the business call. This operation is served by bllBankMaster.GetNotesPrefix, whose
        /// name does not match the operation, so search for that name when tracing the load.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetBankMasterLoad(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            // The out arguments are passed straight through to the business call, which must
            // assign them. If that call throws, neither count nor RoleButton reaches the client,
            // and the exception surfaces as a fault instead.
            return new BLL.bllBankMaster(currentUser).GetNotesPrefix(RecordNum, AllRecords, tcOptionType, out count, out RoleButton);

        }

        /// <summary>
        /// Takes 21 positional arguments. UserAction is the 11th of them rather than the last, and
        /// that position must be kept in both this signature and the business call. Pincode,
        /// AccountNoLength, NMAPPING, NDUALMAPPING, NATOMBANK and nrtgsamount are ints; everything
        /// else is a string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SetBankMaster(string Oowncode, string Fibsacct, string Address1, string Address2, string Address3, string City, int Pincode, int AccountNoLength, string RTGSBankName, string PaymentMode, string UserAction, string CODINBANKCODE, string CLIENCODE, int NMAPPING, int NDUALMAPPING, int NATOMBANK, string CATOMBANKCODE, string CCOMMONIFSCCODE, string CALPHACC, string CASBABANK, int nrtgsamount)
        {
            // The order matches the signature one for one. Because most values are strings, a swap
            // between neighbours compiles silently.
            return new BLL.bllBankMaster(currentUser).SetBankMaster(Oowncode, Fibsacct, Address1, Address2, Address3, City, Pincode, AccountNoLength, RTGSBankName, PaymentMode, UserAction, CODINBANKCODE, CLIENCODE, NMAPPING, NDUALMAPPING, NATOMBANK, CATOMBANKCODE, CCOMMONIFSCCODE, CALPHACC, CASBABANK, nrtgsamount);
        }

        /// <summary>
        /// Uses bllBankMaster.getBankSearch. The RTGS search below calls a method with the same
        /// name on a different class.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBankSearch(string lcSearchFilter)
        {
            return new BLL.bllBankMaster(currentUser).getBankSearch(lcSearchFilter);
        }


        #endregion

        #region RTGS Bank Master

        /// <summary>
        /// Follows the same load shape as the bank master load: a nullable record number, an
        /// all-records flag and an option type go in, and count and RoleButton come back as out
        /// values.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetRTGSBankMaster(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            return new BLL.bllRTGSBankMaster(currentUser).GetRTGSBankMaster(RecordNum, AllRecords, tcOptionType, out count, out RoleButton);

        }
        /// <summary>
        /// Takes seven string fields for an RTGS bank and then UserAction, all forwarded in
        /// declared order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SetRTGSBankMaster(string RTGSBankName, string IFSCCode, string Branch, string City, string State, string RTGSBankAddress, string MICRcode,string UserAction)
        {
            return new BLL.bllRTGSBankMaster(currentUser).SetRTGSBankMaster(RTGSBankName, IFSCCode, Branch, City, State, RTGSBankAddress, MICRcode, UserAction);
        }
        /// <summary>
        /// The parameter list here mirrors getPaymentDosFile: output file name, copies, company
        /// name, action.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getRTGSBankDosFile(string tcOutputFileName , int tnNoOfCopies, string tcCompnayName, string tcAction)
        {
            // The business call takes the arguments in a different order from this signature, so
            // changing either side needs care. For example, a request (name, 2, company, action)
            // reaches getRTGSBankDosFile as (name, action, 2, company).
            return new BLL.bllRTGSBankMaster(currentUser).getRTGSBankDosFile(tcOutputFileName, tcAction, tnNoOfCopies, tcCompnayName);
        }
        /// <summary>
        /// This calls getBankSearch on bllRTGSBankMaster, not on bllBankMaster, so the two search
        /// operations can return different data for the same filter.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getRTGSBankSearch(string lcSearchFilter)
        {
            return new BLL.bllRTGSBankMaster(currentUser).getBankSearch(lcSearchFilter);
        }

        #endregion

        #region Payment Determination

        /// <summary>
        /// Uses the same load shape as the other master loads. The out count and RoleButton are
        /// filled by bllPaymentDetermination.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetPaymentDetermination(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            return new BLL.bllPaymentDetermination(currentUser).GetPaymentDetermination(RecordNum, AllRecords, tcOptionType, out count, out RoleButton);

        }
        /// <summary>
        /// Forwards to SetPaymentDetermiantion, whose spelling differs from the operation name. Use
        /// that spelling when searching for the business method.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SetPaymentDetermination(string BranchHOCode, string BankCode, string UserAction)
        {
            return new BLL.bllPaymentDetermination(currentUser).SetPaymentDetermiantion(BranchHOCode, BankCode, UserAction);
        }
        /// <summary>
        /// Has the same signature as getRTGSBankDosFile and the same reordering on the way down.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getPaymentDosFile(string tcOutputFileName , int tnNoOfCopies, string tcCompnayName, string tcAction)
        {
            // The action moves from last to second place and the copy count from second to third,
            // as in the RTGS export.
            return new BLL.bllPaymentDetermination(currentUser).getPaymentDosFile(tcOutputFileName, tcAction, tnNoOfCopies, tcCompnayName);
        }
        /// <summary>
        /// Forwards the filter unchanged to getPaymentSearch on the same business class used by the
        /// load and save operations above.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getPaymentSearch(string lcSearchFilter)
        {
            return new BLL.bllPaymentDetermination(currentUser).getPaymentSearch(lcSearchFilter);
        }

        #endregion

        #region Investor Group

        /// <summary>
        /// Uses the same load shape as the other master loads, served here by
        /// bllInvestorGroupMaster.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetInvestorGroup(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            return new BLL.bllInvestorGroupMaster(currentUser).GetInvestorGroup(RecordNum, AllRecords, tcOptionType, out count, out RoleButton);

        }

        /// <summary>
        /// Unlike the RTGS and payment exports, which have an identical parameter list, this one
        /// passes the arguments in declared order. So bllInvestorGroupMaster.getInvestorDosFile
        /// takes copies second and the action last.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getInvestorDosFile(string tcOutputFileName, int tnNoOfCopies, string tcCompnayName, string tcAction)
        {
            return new BLL.bllInvestorGroupMaster(currentUser).getInvestorDosFile(tcOutputFileName, tnNoOfCopies, tcCompnayName, tcAction);
        }

        /// <summary>
        /// Takes thirteen arguments, all strings except the int Pincode, with UserAction last.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SetInvestorGroup(string InvestorGroupID, string InvestorGroupName, string Address, string City, int Pincode, string State, string Country, string Telephone, string Fax, string EmailID, string PanGir, string Mobile, string UserAction)
        {
            return new BLL.bllInvestorGroupMaster(currentUser).SetInvestorGroup(InvestorGroupID, InvestorGroupName, Address, City, Pincode, State, Country, Telephone, Fax, EmailID, PanGir, Mobile, UserAction);
        }


        #endregion

        #region Setup Paramater

        /// <summary>
        /// Both the exchange code and the Operation string are forwarded unchanged. Their meaning
        /// is decided in bllExcWiseSetupParam.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetExcWiseSetupParam(string ExchangeCode, string Operation)
        {
            return new BLL.bllExcWiseSetupParam(currentUser).GetExcWiseSetupParam(ExchangeCode, Operation);
        }

        /// <summary>
        /// Takes 95 positional arguments. The leading letters follow the types: C names are
        /// strings, N names are doubles or ints, and DVerifiedDate is the only DateTime. Since
        /// DateTime is a value type, a date must be supplied even when it is not meaningful to the
        /// caller.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SetExcWiseSetupParam(
                                        string CExchangeCode,
                                        string COperation,
                                        string CReinitializedContracton,
                                        string CReinitializedBill,
                                        string CMainMember,
                                        string CMembershipCode,
                                        string CAuthorizedSignatory1,
                                        string CAuthorizedSignatory2,
                                        string CSebiRegistrationNumber,
                                        double NServiceTax,
                                        double NDeliveryTurnoverTax,
                                        double NJobbingTurnoverTax,
                                        double NOtherCharges,
                                        string CStampOn,
                                        double NJobStampCharges,
                                        string CCarryForwardTaxes,
                                        string CServiceTaxHeader,
                                        string CTurnoverJobTaxHeader,
                                        string CTurnoverDelTaxHeader,
                                        string COtherHeader,
                                        string CStampHeader,
                                        string CNsdlClientId,
                                        string CRoundOffTax,
                                        string CFaYear,
                                        string CFuturesClearingCode,
                                        string CDadLaonRealized,
                                        string CNsdlDCcode,
                                        string CCDslDpId,
                                        string CCDslDpCode,
                                        string CBrokerageServTaxIncl,
                                        string CClubTrade,
                                        string CClubLevel,
                                        int NPrefTouse,
                                        string CParentBrokerClubTrade,
                                        double NDerivativesOtherCharges,
                                        double NDerivativesStampCharges,
                                        double NFuturesCharges,
                                        string COtherChargesInrs,
                                        string CStampChargesInrs,
                                        string CToChargesInrs,
                                        string CCBblDpId,
                                        string CEnableAddition,
                                        double NDeliveryStampCharges,
                                        string CContractBillCombine,
                                        string CAutoCreateSeries,
                                        string CToChargeOnStkPrem,
                                        string CPrintBalance,
                                        string CAutoCreateScrip,
                                        string CCdslPrincipalAccount,
                                        string CNsdlCmBpId,
                                        string COtherCmBpId,
                                        string CTaxesOnMarketRate,
                                        string CAllowCustodianMarkup,
                                        string CServiceTaxRegistrationNumber,
                                        string CEarlyPayInAccountNumber,
                                        string CInternalTerminal,
                                        string CIgnoreTaxesOnCloseOut,
                                        int NBatId,
                                        string CCdslClearingMemberId,
                                        double NSttexCashJob,
                                        double NSttexCashDel,
                                        double NSttexfutJob,
                                        string CSttCashDelHeader,
                                        string CSttCashJobHeader,
                                        string CSttDerJobHeader,
                                        string COddlotDelCharge,
                                        int NTMinus,
                                        string CGlobalMarginSeperate,
                                        string CMapInId,
                                        string CDirector1,
                                        string CDirector2,
                                        string CDirector3,
                                        string CDirector4,
                                        string CDirector5,
                                        string CAuthorizedSignatory3,
                                        string CAuthorizedSignatory4,
                                        double NJobStampOCharges,
                                        double NDeliveryStampOCharges,
                                        double NFuturesOwnCharges,
                                        string CIgnoreBillCharges,
                                        double NOptTot,
                                        string CBookEqualBrokerage,
                                        string CFMCMembership,
                                        string CTradingMemberExist,
                                        double NCessCharges,
                                        int NServTaxOnTurn,
                                        int NServTaxOnOthers,
                                        string CComplianceOfficer,
                                        string CComplianceEmailid,
                                        string CComplianceContact,
                                        string CExchangeEmailid,
                                        DateTime DVerifiedDate,
                                        int  Nverified,
                                        double NVatCharges,
                                        string CVatHeader)
        {
            // Mirrors the 95-parameter list position for position. A changed count fails to
            // compile, but two same-typed neighbours swapped, such as CDirector1 and CDirector2,
            // compile and store values in the wrong settings. Edit both lists together.
            return new BLL.bllExcWiseSetupParam(currentUser).SetExcWiseSetupParam( 
                                                        CExchangeCode,
                                                        COperation,
                                                        CReinitializedContracton,
                                                        CReinitializedBill,
                                                        CMainMember,
                                                        CMembershipCode,
                                                        CAuthorizedSignatory1,
                                                        CAuthorizedSignatory2,
                                                        CSebiRegistrationNumber,
                                                        NServiceTax,
                                                        NDeliveryTurnoverTax,
                                                        NJobbingTurnoverTax,
                                                        NOtherCharges,
                                                        CStampOn,
                                                        NJobStampCharges,
                                                        CCarryForwardTaxes,
                                                        CServiceTaxHeader,
                                                        CTurnoverJobTaxHeader,
                                                        CTurnoverDelTaxHeader,
                                                        COtherHeader,
                                                        CStampHeader,
                                                        CNsdlClientId,
                                                        CRoundOffTax,
                                                        CFaYear,
                                                        CFuturesClearingCode,
                                                        CDadLaonRealized,
                                                        CNsdlDCcode,
                                                        CCDslDpId,
                                                        CCDslDpCode,
                                                        CBrokerageServTaxIncl,
                                                        CClubTrade,
                                                        CClubLevel,
                                                        NPrefTouse,
                                                        CParentBrokerClubTrade,
                                                        NDerivativesOtherCharges,
                                                        NDerivativesStampCharges,
                                                        NFuturesCharges,
                                                        COtherChargesInrs,
                                                        CStampChargesInrs,
                                                        CToChargesInrs,
                                                        CCBblDpId,
                                                        CEnableAddition,
                                                        NDeliveryStampCharges,
                                                        CContractBillCombine,
                                                        CAutoCreateSeries,
                                                        CToChargeOnStkPrem,
                                                        CPrintBalance,
                                                        CAutoCreateScrip,
                                                        CCdslPrincipalAccount,
                                                        CNsdlCmBpId,
                                                        COtherCmBpId,
                                                        CTaxesOnMarketRate,
                                                        CAllowCustodianMarkup,
                                                        CServiceTaxRegistrationNumber,
                                                        CEarlyPayInAccountNumber,
                                                        CInternalTerminal,
                                                        CIgnoreTaxesOnCloseOut,
                                                        NBatId,
                                                        CCdslClearingMemberId,
                                                        NSttexCashJob,
                                                        NSttexCashDel,
                                                        NSttexfutJob,
                                                        CSttCashDelHeader,
                                                        CSttCashJobHeader,
                                                        CSttDerJobHeader,
                                                        COddlotDelCharge,
                                                        NTMinus,
                                                        CGlobalMarginSeperate,
                                                        CMapInId,
                                                        CDirector1,
                                                        CDirector2,
                                                        CDirector3,
                                                        CDirector4,
                                                        CDirector5,
                                                        CAuthorizedSignatory3,
                                                        CAuthorizedSignatory4,
                                                        NJobStampOCharges,
                                                        NDeliveryStampOCharges,
                                                        NFuturesOwnCharges,
                                                        CIgnoreBillCharges,
                                                        NOptTot,
                                                        CBookEqualBrokerage,
                                                        CFMCMembership,
                                                        CTradingMemberExist,
                                                        NCessCharges,
                                                        NServTaxOnTurn,
                                                        NServTaxOnOthers,
                                                        CComplianceOfficer,
                                                        CComplianceEmailid,
                                                        CComplianceContact,
                                                        CExchangeEmailid,
                                                        DVerifiedDate,
                                                        Nverified,
                                                        NVatCharges,
                                                        CVatHeader
                                                        );

        }
        #endregion

        #region Distinct Valuation
        /// <summary>
        /// Takes no input. It returns only RoleButton through out, with no count, unlike the paged
        /// master loads.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetDistinctValuation(out string[] RoleButton)
        {
            return new BLL.bllDistinctValuation(currentUser).GetDistinctValuation(out RoleButton);
        }

        /// <summary>
        /// Both strings go to bllDistinctValuation unchanged. How UpdatingString and ROWID are
        /// interpreted is decided there.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string UpDelDistinctValuation(string UpdatingString, string ROWID)
        {
            return new BLL.bllDistinctValuation(currentUser).UpDelDistinctValuation(UpdatingString, ROWID);
        }
        #endregion

        #region ExceptionalDealerBranch
        /// <summary>
        /// This operation is served by bllPaymentDetermination rather than a class of its own.
        /// Changes to that class therefore affect payment determination as well.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetExceptionalDealerBranch(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            return new BLL.bllPaymentDetermination(currentUser).GetExceptionalDealerBranch(RecordNum, AllRecords, tcOptionType, out count, out RoleButton);

        }

        /// <summary>
        /// Also served by bllPaymentDetermination. It takes no input and returns the zipped branch
        /// codes.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBranchCodes()
        {
            return new BLL.bllPaymentDetermination(currentUser).getBranchCodes();

        }
        /// <summary>
        /// Passes the from and to branch codes, a validity date and UserAction in order. No date or
        /// branch checks happen at this layer.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SetExceptionalDealerBranch(string FromBranch, string ToBranch, DateTime ValidityDate, string UserAction)
        {
            return new BLL.bllPaymentDetermination(currentUser).SetExceptionalDealerBranch(FromBranch, ToBranch, ValidityDate, UserAction);
        }

        #endregion

        #region Corporate CTCL
        /// <summary>
        /// Uses the same load shape as the other master loads, served by bllCorporateCtctlDealer.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetCorporateCTCLDealer(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            return new BLL.bllCorporateCtctlDealer(currentUser).GetCorporateCTCLDealer(RecordNum, AllRecords, tcOptionType, out count, out RoleButton);

        }
        /// <summary>
        /// Maps to GetBranchDealerCode, whose capitalisation differs from the operation name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBranchDealerCode()
        {
            return new BLL.bllCorporateCtctlDealer(currentUser).GetBranchDealerCode();
        }

        /// <summary>
        /// Passes three CTCL codes and UserAction in declared order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SetCorporateCTCLDealer(string CTCLGroupCode, string CTCLDealerCode, string CTCLCurrDealerCode, string UserAction)
        {
            return new BLL.bllCorporateCtctlDealer(currentUser).SetCorporateCTCLDealer(CTCLGroupCode, CTCLDealerCode, CTCLCurrDealerCode, UserAction);
        }

        #endregion

        #region FTPrefrenceRiskTemplate
        /// <summary>
        /// Takes only an option type and returns RoleButton through out, with no record number or
        /// count.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetFTPrefrenceRiskTempMaster(string tcOptionType, out string[] RoleButton)
        {
            return new BLL.bllFTPrefrenceRiskTempMaster(currentUser).GetFTPrefrenceRiskTempMaster(tcOptionType, out RoleButton);

        }

        /// <summary>
        /// Passes a single ModFTPrefRiskTemplate model instead of separate values. New fields
        /// belong on that type, which WCF must be able to serialize as an operation parameter.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SetFTPrefrenceRiskTempMaster(ModFTPrefRiskTemplate vFTParam, string UserAction)
        {
            return new BLL.bllFTPrefrenceRiskTempMaster(currentUser).SetFTPrefrenceRiskTempMaster(vFTParam, UserAction);

        }

        /// <summary>
        /// Sends one string to the business object and returns its zipped answer rather than a
        /// status string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile CheckConcateString(string ConcateString)
        {
            return new BLL.bllFTPrefrenceRiskTempMaster(currentUser).CheckConcateString(ConcateString);

        }


        #endregion

        #region AccountOpeningLetter
        /// <summary>
        /// Takes no input and maps to getDocument on bllAccountOpeningLetter.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDocument()
        {
            return new BLL.bllAccountOpeningLetter(currentUser).getDocument();
        }
        /// <summary>
        /// Maps to GetClientListTable. The two dates are forwarded as given, and this layer does
        /// not check that StartDate is before EndDate.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetClientListTableAccount(DateTime StartDate, DateTime EndDate)
        {
            return new BLL.bllAccountOpeningLetter(currentUser).GetClientListTable(StartDate, EndDate);
        }
        #endregion

        #region Blocking/ Debarred Account
        /// <summary>
        /// Uses the same load shape as the other master loads, forwarding to GetDebarredDetails
        /// with the record number and out values.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetDebarredEntity(int? vRecordnumber, bool AllRecords, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            return new BLL.bllDebarredEntity(currentUser).GetDebarredDetails(vRecordnumber, AllRecords, tcOptionType, out vCount, out RoleButton);
        }
        /// <summary>
        /// Passes the parameter object and the action string through to UpdateDebarredEntity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string UpdateDebarredEntity(Model.Paramaters.DebarredEntityParam vDebarredEntity, string useraction)
        {
            return new BLL.bllDebarredEntity(currentUser).UpdateDebarredEntity(vDebarredEntity, useraction);
        }
        /// <summary>
        /// Maps to GetDebarredAccCriteria, which differs only in capitalisation from the operation
        /// name.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDebarredAccCriteria(string searchCriteria)
        {
            return new BLL.bllDebarredEntity(currentUser).GetDebarredAccCriteria(searchCriteria);
        }


        #endregion

        #region Client Bank Accounts

        /// <summary>
        /// RecordNumber here is a plain int, not int? as in the other loads, so a client cannot
        /// send null. A client code filter is passed with it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClients(int RecordNumber, string strClientCode, out int TotalCount, out string[] RoleButton)
        {
            return new BLL.bllClientBankAccounts(currentUser).getClients(RecordNumber, strClientCode, out TotalCount, out RoleButton);
        }

        /// <summary>
        /// Forwards the client code unchanged and returns that client's bank details as a
        /// clsZipFile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClientBankDetails(string strClientCode)
        {
            return new BLL.bllClientBankAccounts(currentUser).getClientBankDetails(strClientCode);
        }

        /// <summary>
        /// Maps to UpdateBankDetails. It takes a ClientBankDetails object plus a grid-rows string,
        /// and unlike most saves it takes no UserAction.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string UpdateClientBankDetails(ClientBankDetails o, string strGridRows)
        {
            return new BLL.bllClientBankAccounts(currentUser).UpdateBankDetails(o, strGridRows);
        }

        /// <summary>
        /// Despite its name, this operation is served by bllClientBankAccounts.getBankNames, not by
        /// bllBankMaster.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBankMaster()
        {
            return new BLL.bllClientBankAccounts(currentUser).getBankNames();
        }

        #endregion

        #region DPMaster
        /// <summary>
        /// Maps to GetDpDetails. Note that the separate getDpDetails operation below calls
        /// bllDpMaster.getDpDetails, a different, case-distinct method.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetDpMaster(int? vRecordnumber, bool AllRecords, string tcOptiontype, out int vCount, out string[] RoleButton)
        {
            return new BLL.bllDpMaster(currentUser).GetDpDetails(vRecordnumber, AllRecords, tcOptiontype, out vCount, out RoleButton);
        }
        /// <summary>
        /// Passes the DpMasterParam object and the action string through to UpdateDpMaster.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string UpdateDpMaster(Model.Paramaters.DpMasterParam vDpMaster, string useraction)
        {
            return new BLL.bllDpMaster(currentUser).UpdateDpMaster(vDpMaster, useraction);
        }
        /// <summary>
        /// Maps to GetDpAccCriteria, differing only in capitalisation from the operation name.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDpAccCriteria(string searchCriteria)
        {
            return new BLL.bllDpMaster(currentUser).GetDpAccCriteria(searchCriteria);
        }
        /// <summary>
        /// Takes no input and maps to GetDpLookupDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetDpLookup()
        {
            return new BLL.bllDpMaster(currentUser).GetDpLookupDetails();
        }
        /// <summary>
        /// The option name is forwarded to GetInternalCode, which is singular in the business
        /// layer.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetInternalCodes(string tcOptionName) 
        {
            return new BLL.bllDpMaster(currentUser).GetInternalCode(tcOptionName);
        }
        /// <summary>
        /// This calls the lowercase getDpDetails on bllDpMaster, which takes output-file arguments.
        /// C# treats it as a different method from the GetDpDetails used by GetDpMaster.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDpDetails(string tcMainString, string tcOutputFileName, int tnNoOfCopies, string tcCompnayName, string tcAction)
        {
            return new BLL.bllDpMaster(currentUser).getDpDetails(tcMainString, tcOutputFileName, tnNoOfCopies, tcCompnayName, tcAction);
        }
        #endregion

        #region Isin Master
        /// <summary>
        /// Forwards the main string and returns RoleButton through out, with no count.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetISINMasterDetails(string tcMainstring, out string[] RoleButton)
        {
            return new BLL.bllISINMaster(currentUser).GetISINMasterDetails(tcMainstring, out RoleButton);

        }


        /// <summary>
        /// Takes fourteen inputs, mostly range bounds and int flags, plus an out p_OutputType. The
        /// output type is produced by the business call and returned to the client, not supplied by
        /// it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetDosISINMaster(string tcfilename, string ctxtAlphaSelFrom, string ctxtAlphaSelTo, string ctxtCompNamFrom, string ctxtCompNamTo, string UDSstr, int tncopies, int tnFileType, int redAlpha, int redRange, int redUds, int chkEntAcc, int chkAlphaSel, string tcFirmname, out string p_OutputType)
        {
            return new BLL.bllISINMaster(currentUser).GetDosISINMaster(tcfilename, ctxtAlphaSelFrom, ctxtAlphaSelTo, ctxtCompNamFrom, ctxtCompNamTo, UDSstr, tncopies, tnFileType, redAlpha, redRange, redUds, chkEntAcc, chkAlphaSel, tcFirmname, out p_OutputType);
        }

        /// <summary>
        /// Forwards the int selector and the main string in order to Getcompanylisttbl.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Getcompanylisttbl(int tnAngleselection, string tcMainstring)
        {
            return new BLL.bllISINMaster(currentUser).Getcompanylisttbl(tnAngleselection, tcMainstring);
        }

        /// <summary>
        /// Despite the Get prefix, this runs ExProcISINMast with the parameter object and
        /// UserAction. It returns a status string rather than data.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string GetExProcISINMast(ISINMasterParam vGetProcISINMasterParam, string UserAction)
        {
            return new BLL.bllISINMaster(currentUser).ExProcISINMast(vGetProcISINMasterParam, UserAction);
        }


        #endregion 

        #region Slip Book Master
        /// <summary>
        /// Maps to getslipbook on bllSlipBookMaster and returns RoleButton through out.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSlipBookMaster(out string[] RoleButton)
        {
            return new BLL.bllSlipBookMaster(currentUser).getslipbook(out RoleButton);
        }

        /// <summary>
        /// As with the ISIN export, p_OutputType is an out value filled by the business call. The
        /// other eight arguments are forwarded in declared order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetDosSlipMaster(string ccboDepository, string ccboDepositoryBooktype, string tcfilename,
                                int tncopies, int tnFileType, int nchkentDepo,
                                int nchkentSliptype, string tcFirmname, out string p_OutputType)
        {
            return new BLL.bllSlipBookMaster(currentUser).GetDosSlipMaster(ccboDepository, ccboDepositoryBooktype, tcfilename,
                                tncopies, tnFileType, nchkentDepo,
                                nchkentSliptype, tcFirmname, out p_OutputType);
        }


        /// <summary>
        /// Despite the Get prefix, this executes ExProcSlipBookMast with the parameter object and
        /// UserAction, and returns its string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string GetExProcSlipBookMast(slipbookdetailsParam vGetProcSlipBookExeParm, string UserAction)
        {
            return new BLL.bllSlipBookMaster(currentUser).ExProcSlipBookMast(vGetProcSlipBookExeParm, UserAction);
        }

        #endregion

        #region VouchareSeries Master
        /// <summary>
        /// Takes no input except the out RoleButton, and maps to getVovSeriesMaster.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getVovSeriesMaster(out string[] RoleButton)
        {
            return new BLL.bllVoucharSeriesMaster(currentUser).getVovSeriesMaster(out RoleButton);
        }

        /// <summary>
        /// Despite the Get prefix, this runs ExProcVovSeriesMast with the series parameter object
        /// and UserAction.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string GetExProcVovSeriesMast(GetVoucharSeriesParam vGetProcVovSeriesMastExeParm, string UserAction)
        {
            return new BLL.bllVoucharSeriesMaster(currentUser).ExProcVovSeriesMast(vGetProcVovSeriesMastExeParm, UserAction);
        }

        /// <summary>
        /// Takes a bank code and forwards it to getClientlisttable on bllVoucharSeriesMaster.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClientlisttable(string lcBankcode)
        {
            return new BLL.bllVoucharSeriesMaster(currentUser).getClientlisttable(lcBankcode);
        }
        #endregion

        #region BranchCTCLimit
        /// <summary>
        /// Takes no input and returns RoleButton through out. It is served by bllBranchCTCLlimit,
        /// spelled as the class is named.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBranchCTCLimit( out string[] RoleButton)
        {
            return new BLL.bllBranchCTCLlimit(currentUser).getBranchCTCLimit( out RoleButton);
        }


        #endregion
    }


}
