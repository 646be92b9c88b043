/*
 * Declares the WCF service contract that clients call remotely; each operation takes all of its
 * inputs as parameters and returns one string. The operations group by signature: manual imports
 * that pass a stored file name together with the client's original file name, Auto_ imports keyed
 * by a transaction date and an exchange code, SMS_ operations keyed by dates and switches, and a
 * few standalone calls. Most operations begin with financial year and firm number. Dates, and many
 * switches, are plain strings, so the contract does no format checking and parsing is left to the
 * implementing class.
 */
using System.ServiceModel;

namespace FenraTo.Web.Services
{
    /// <summary>
    /// WCF builds each operation's default action and message element names from the contract,
    /// method and parameter names, so renaming any of them changes the wire format and breaks
    /// client proxies that are already generated.
    /// </summary>
    [ServiceContract]
    public interface ILDSifiService
    {
        /// <summary>
        /// This is the only operation in this contract that takes no arguments, so it cannot vary
        /// by financial year or firm.
        /// </summary>
        [OperationContract]
        string GetDatabase();
        /// <summary>
        /// The file arrives as two names, tCFILENAME and tOrignalfilename, not as content; most
        /// manual imports below repeat this pairing of a stored name with an original name.
        /// </summary>
        [OperationContract]
        string ImportBankReconcilationFiles(string tFinancialYear, string tFirmNumber, string tCACCOUNTNO, string tcBankcode, string tCFILENAME, string tDBANKRECOIMPORTDATE, string tFileType, string tOOWNCODE, string tOrignalfilename);

        /// <summary>
        /// tNAddToHavala and tNAddToOblig are strings here, while Auto_ImportMarketRate takes the
        /// matching values as int, so the two import paths need the same switches in different
        /// types.
        /// </summary>
        [OperationContract]
        string ImportClosingMarketRates(string tFinancialYear, string tFirmNumber, string tCEXCHANGE, string tCSEGMENTPERMITTED, string tCOPERATION, string tCBOOKTYPECODE, string tNSettlement, string tCFILETYPE, string tNAddToHavala, string tNAddToOblig, string tCBOOKTYPE, string tdTransactiondate, string tcFilename, string tOrignalfilename);
        /// <summary>
        /// ImportSTTFiles and ImportExchangeObligation have the same parameter list, name for name
        /// and in the same order.
        /// </summary>
        [OperationContract]
        string ImportSTTFiles(string tFinancialYear, string tFirmNumber, string tEXCHCODE, string tOPERATION, string tGROUPNAME, string tVALLAN, string tCSEGMENTPERMITTED, string tNOMNESYSFILE, string tGROUPCODE, string tdTransactiondate, string tfilename, string tOrignalfilename);
        /// <summary>
        /// Auto_ImportExchangeObligation takes int switches and a date instead of these file names
        /// and group fields.
        /// </summary>
        [OperationContract]
        string ImportExchangeObligation(string tFinancialYear, string tFirmNumber, string tEXCHCODE, string tOPERATION, string tGROUPNAME, string tVALLAN, string tCSEGMENTPERMITTED, string tNOMNESYSFILE, string tGROUPCODE, string tdTransactiondate, string tfilename, string tOrignalfilename);
        /// <summary>
        /// This is the longest signature in the contract. Besides the main file pair it carries
        /// tcMargPledgeFilename with its own original name and a third name in
        /// tcUnpledgecuspaFileName, and most switches are int rather than string.
        /// </summary>
        [OperationContract]
        string ImportPOABenStocks(string tFinancialYear, string tFirmNumber, string tcDepository, string tcPoacode, string tnignoreholidays, string tnnsdledpm, string tdTransactiondate, string tcFilename, string tOrignalfilename, int lnPersonalFee, int inintraday, string tcMargPledgeFilename, string tMargPledgeOrignalfilename, int nIgnoreinactive, int inindp37file, int nIgnorenonpoa, int inIncludesaturday, int SpeedECSV, int SHCILNSDLPledge, int incommonfileformat, int tnFastMethod, string tcUnpledgecuspaFileName, string tcInvokCUSPA, int nIncrementalfile, int nBankTieUpFile);
        /// <summary>
        /// tNVALUFACTR is a string here but a double in Auto_ImportVarMarginDetails, the haircut
        /// switches change from string to int there, and tNNIFTYSCRIP has no counterpart in that
        /// signature.
        /// </summary>
        [OperationContract]
        string ImportVARMargin(string tFinancialYear, string tFirmNumber, string tEXCHCODE, string tOPERATION, string tGROUPNAME, string tNVALUFACTR, string tNMUTUALFUNDHC, string tNAPPCOLHAIRCUT, string tNEXCHHAIRCUT, string tNT2TSCRIP, string tNNIFTYSCRIP, string tGROUPCODE, string tdTransactiondate, string tfilename, string tOrignalfilename);
        [OperationContract]
        string ImportHavalaRates(string tFinancialYear, string tFirmNumber, string tOPERATION, string tCproddesc, string tEXCHCODE, string tGROUPCODE, string tGROUPNAME, string tVALLAN, string tNVALUFACTR, string tNPREVYRSETT, string tdTransactiondate, string tfilename, string tOrignalfilename);
        /// <summary>
        /// tNAPPROVEDSCRIPS and tNCOLLSCRIPS are passed as strings, not int.
        /// </summary>
        [OperationContract]
        string ImportIlliquidScrips(string tFinancialYear, string tFirmNumber, string tExchCode, string tNAPPROVEDSCRIPS, string tNCOLLSCRIPS, string tdTransactiondate, string tfilename, string tOrignalfilename);
        /// <summary>
        /// ImportNAVDetails and ImportSEBIMTFScrips share this parameter list exactly.
        /// </summary>
        [OperationContract]
        string ImportNAVDetails(string tFinancialYear, string tFirmNumber, string tExchCode, string tOperation, string tfilename, string tOrignalfilename);
        /// <summary>
        /// This import has no exchange code or transaction date; Stockhold is its only argument
        /// besides year, firm and the file pair.
        /// </summary>
        [OperationContract]
        string ImportAdhocAmount(string tFinancialYear, string tFirmNumber, string Stockhold, string tfilename, string tOrignalfilename);
        [OperationContract]
        string ImportNoDeliveryFiles(string tFinancialYear, string tFirmNumber, string tExchCode, string tGROUPCODE, string tGROUPNAME, string tVALLAN, string tdTransactiondate, string tfilename, string tOrignalfilename);
        [OperationContract]
        string ImportSEBIMTFScrips(string tFinancialYear, string tFirmNumber, string tExchCode, string tOperation, string tfilename, string tOrignalfilename);
        /// <summary>
        /// tDEXCUTIONDT takes the place that the other imports give to tdTransactiondate.
        /// </summary>
        [OperationContract]
        string ImportCommodityPosition(string tFinancialYear, string tFirmNumber, string tExchCode, string tOperation, string tGroupName, string tGroupCode, string tVallan, string tCSEGMENTPERMITTED, string tDEXCUTIONDT, string tfilename, string tOrignalfilename);

        /// <summary>
        /// tNAPPLYREVERSEMARGIN is a string here, while ImportMG13File takes the same switch as an
        /// int.
        /// </summary>
        [OperationContract]
        string ImportMG17File(string tFinancialYear, string tFirmNumber, string tExchCode, string tOperation, string tGroupCode, string tVallan, string tNAPPLYREVERSEMARGIN, string tdTransactiondate, string tfilename, string tOrignalfilename);

        /// <summary>
        /// This import takes no exchange code.
        /// </summary>
        [OperationContract]
        string ImportRTGSNEFTCode(string tFinancialYear, string tFirmNumber, string tdTransactiondate, string tcFilename, string tOrignalfilename);

        /// <summary>
        /// ImportRMSFee and ImportRBIRate share this parameter list exactly.
        /// </summary>
        [OperationContract]
        string ImportRMSFee(string tFinancialYear, string tFirmNumber, string tCEXCHANGE, string tCOPERATION, string tCBOOKTYPECODE, string tNSettlement, string tdTransactiondate, string tcFilename, string tOrignalfilename);

        [OperationContract]
        string ImportRBIRate(string tFinancialYear, string tFirmNumber, string tCEXCHANGE, string tCOPERATION, string tCBOOKTYPECODE, string tNSettlement, string tdTransactiondate, string tcFilename, string tOrignalfilename);

        /// <summary>
        /// This operation takes tcurladdress with tcfilename and no original file name, and
        /// tnextraspanmargin is one of only two double parameters in the contract.
        /// </summary>
        [OperationContract]
        string Auto_ImportProvisionalMarginFiles(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange,
             int tnnewformat,
             int tnpeakformat,
             int tnexchangepledgestocks,
             double tnextraspanmargin,
             int tnexcludemcxcurpremium,
             int tnparentbrokermargin,
             int tnbeneficiarymargincr,
            int tnscipvarmargin,
             int tnincludemtmmargin,
             int tningnoresebimtfstocks,
             int tnonlyapprovedscrip, string tcurladdress, string tcfilename);
        /// <summary>
        /// This operation takes no file name; tnIncludecustodian is its only int switch.
        /// </summary>
        [OperationContract]
        string VallanTally(string tFinancialYear, string tFirmNumber, string tCEXCHANGE, string tdTransactiondate, int tnIncludecustodian);

        /// <summary>
        /// tnCorporateaction is an int switch while OptionName is a string.
        /// </summary>
        [OperationContract]
        string ImportTransferNSEbooktype(string tFinancialYear, string tFirmNumber, string tExchCode, string tOperation, int tnCorporateaction, string OptionName, string tfilename, string tOrignalfilename);

        [OperationContract]
        string ImportMG13File(string tFinancialYear, string tFirmNumber, string tExchCode, string tOperation, string tGroupCode, int tnmcxcurpremium, int tnapplyreversemargin, int tnbenmargincredit, int tnscripvarmargin, int tnincludemtmmargin, int tnignoresebimtfstock, string tdTransactiondate, string tfilename, string tOrignalfilename);
        /// <summary>
        /// The switches here are int, as they are in Auto_ImportHairCutFile, which takes them in
        /// the same order.
        /// </summary>
        [OperationContract]
        string ImportHairCut(string tFinancialYear, string tFirmNumber, string tExchCode, int tnImpTZScrip, string tdTransactiondate, string tfilename, string tOrignalfilename, int tnApprovedScrip, int tnmutualver, int inapplytopledgescrips, int tnISINimport);

        /// <summary>
        /// Here the exchange code follows year and firm; Auto_ImportFandOContractMultiplier takes
        /// the exchange first.
        /// </summary>
        [OperationContract]
        string F_OContractMultiplier(string tFinancialYear, string tFirmNumber, string tExchCode, string tfilename, string tOrignalfilename);

        /// <summary>
        /// This operation takes no file name, only a type string and a date.
        /// </summary>
        [OperationContract]
        string ImportDPPledgeReco(string tFinancialYear, string tFirmNumber, string tDPType, string tdTransactiondate);

        /// <summary>
        /// Every switch in this signature is an int.
        /// </summary>
        [OperationContract]
        string Auto_ImportExchangeObligation(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange, int DOBGFILE, int nProv, int nAddToHavala, int nAddToMarket);

        [OperationContract]
        string Auto_ImportExchangeSTT(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange, int nProv);

        /// <summary>
        /// Auto_ImportExchangeMG13File, Auto_ImportTokenMasterFile and Auto_ImportExchangeStampFile
        /// share this parameter list exactly.
        /// </summary>
        [OperationContract]
        string Auto_ImportExchangeMG13File(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange);

        [OperationContract]
        string Auto_ImportTokenMasterFile(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange);

        /// <summary>
        /// The default of false for tcFiledown lets C# callers that compile against this interface
        /// omit the argument; the default is not carried in the service metadata.
        /// </summary>
        [OperationContract]
        string Auto_ImportMarketRate(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange, int NAddToHavala, int NAddToOblig, bool tcFiledown = false);

        [OperationContract]
        string Auto_ImportExchangeStampFile(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange);

        /// <summary>
        /// Parameter order differs from the other Auto_ imports: tcExchange comes before year and
        /// firm, and there is no transaction date.
        /// </summary>
        [OperationContract]
        string Auto_ImportFandOContractMultiplier(string tcExchange, string tFinancialYear, string tFirmNumber);

        [OperationContract]
        string Auto_ImportHairCutFile(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange, int nImportTZscrip, int nApprovedscrip, int nMutualvar, int nApplytopoapledgeeligiblemaster, int tnISINimport);

        /// <summary>
        /// tNVALUFACTR is a double here, not a string.
        /// </summary>
        [OperationContract]
        string Auto_ImportVarMarginDetails(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange, int nProv, double tNVALUFACTR, int tNMUTUALFUNDHC, int tNAPPCOLHAIRCUT, int tNEXCHHAIRCUT, int tNT2TSCRIP);

        [OperationContract]
        string Auto_ImportSnapShotPeakMarginFile(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange, int tnSnapshot);

        /// <summary>
        /// FileType comes first, ahead of year and firm.
        /// </summary>
        [OperationContract]
        string Auto_ImportCommon(int FileType, string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange);
        /// <summary>
        /// This operation takes no exchange code.
        /// </summary>
        [OperationContract]
        string Auto_ImportCommonScripMaster(string tFinancialYear, string tFirmNumber, string dTransactionDate);

        /// <summary>
        /// The exchange codes come as six separate string slots rather than as a list.
        /// </summary>
        [OperationContract]
        string SMS_ExLedBal(string tFinancialYear, string tFirmNumber, string tdFinStartDt, string tdFinEndDt, string tcFirstexchange, string tcSecondexchange, string tcThirdexchange, string tcFourthexchange, string tcFifthexchange, string tcSixthexchange);

        /// <summary>
        /// SMS_ReceiptPayment, SMS_ChequeDishonour and SMS_BirthDate share this parameter list
        /// exactly.
        /// </summary>
        [OperationContract]
        string SMS_ReceiptPayment(string tFinancialYear, string tFirmNumber, string tdTransactiondate);

        [OperationContract]
        string SMS_ChequeDishonour(string tFinancialYear, string tFirmNumber, string tdTransactiondate);

        [OperationContract]
        string SMS_AccountsOpening(string tFinancialYear, string tFirmNumber, string tdAcOpeningdate);

        [OperationContract]
        string SMS_DormantAccounts(string tFinancialYear, string tFirmNumber, string tdTransactiondate, int tnTotaldays, int tnIncludepreviousyear, int tnoption, int tnIncludeInstclient);

        /// <summary>
        /// tnAngleselection is a string here but an int in SMS_ClientControlStatement.
        /// </summary>
        [OperationContract]
        string SMS_ShortageDeliveryOutward_Final(string tFinancialYear, string tFirmNumber, string tnAngleselection, string tcShortagecriteria, string tdTransactiondate, string tdMarketdate);

        /// <summary>
        /// tnIncludejv and tnClearbalance are strings, while the later switches in this list are
        /// int.
        /// </summary>
        [OperationContract]
        string SMS_BillSummary(string tFinancialYear, string tFirmNumber, string tnIncludejv, string tnClearbalance, string tdTransactiondate, int tnIncludefinancialbalance, int tnIncludeMargin, int tnIncludefomarginaccount);

        [OperationContract]
        string SMS_TradesNetPosition(string tFinancialYear, string tFirmNumber, string tnAngleselection, string tlIncludebf, string tdTransactiondate, int tnOptionsatprevclose);

        [OperationContract]
        string SMS_BirthDate(string tFinancialYear, string tFirmNumber, string tdTransactiondate);

        /// <summary>
        /// Five separate date strings come before the int switches.
        /// </summary>
        [OperationContract]
        string SMS_ClientControlStatement(string tFinancialYear, string tFirmNumber, string tdStartdate, string tdEnddate, string tdSpandate, string tdPoadate, string tdMarketdate, int tnUptodate, int tnApplycredit, int tnIncludebenbalance, int tnIgnoresubbroker, int tnAngleselection, int tnApprovedscrips, int tnIncludecashmargin);

        /// <summary>
        /// The parameter names here are short, and year and firm do not lead the list as they do in
        /// most other operations, so callers must follow this order.
        /// </summary>
        [OperationContract]
        string Bill(string ex, string dt, string fy, string fn, int bt);
    }
}
