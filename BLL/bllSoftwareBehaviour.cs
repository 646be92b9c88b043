using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllSoftwareBehaviour : bllBase
    {
        public bllSoftwareBehaviour(modUser user) : base(user)
        {
        }

        // TODO CheckSwBehaviourRole (MasterService.CheckSwBehaviourRole in MasterService.svc.cs)
        public string CheckSwBehaviourRole(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetSotwareBehaviour (MasterService.GetSotwareBehaviour in MasterService.svc.cs)
        public clsZipFile GetSotwareBehaviour(int? RecordNum, bool AllRecords, out int count)
        {
            count = default(int);
            throw new NotImplementedException();
        }

        // TODO SetSoftwareBehaviour (MasterService.SetSoftwareBehaviour in MasterService.svc.cs)
        public string SetSoftwareBehaviour(int PanCompulsory, int ThirdPartyCheque, int CheckDuplicateReceiptCheque, int CurrencyMinimum, int DerivativesMinimum, double IncDecMarketRate, double IncDecBrokerage, double IncDecNetrate, int HtmlPassword, int TurnBrokMinimum, int UsePanAsPassword, int InstitutionRateUpdate, int DisAllowCashInstrate, int DisAllowFoInstrate, int FlashZeroBrokerage, int BseAutoCustodian, int RunTurnForInstitution, int ClientExternalInterface, int RestrictAcctAccess, int ChkMakerReceiptAtho, int ChkMakerPaymentAtho, int StateStampCharges, int GraceOnRunning, double MaxBrokAllowed, int CheckerAllowDelete, int DratLeastAvg, double ProMarkUp, int IncludeBF, int PanConfirmation, int InclGlobBrok, int FoAllowNegative, int GenerateClientCode, string FinanceDrColorIndicator, string FinanceCrColorIndicator, int PanCategoryWise, int PrintReceiptVoucher, int PrintPaymentVoucher, int PrintJournalVoucher, int ChkMakerJournalAtho, int ExchangeLogoOptional, int GenerateFamilyCode, string HostName, string LoginUser, string LoginPassword, int PortNumber, int SplitSpanMVM, int IgnorePostingOfCharges, int IgnoreFirmName, int KycNumberOfDays, int CCMCheckerMaker, int DaysBeforeValidity, int RunSepForMut, string SMTPServer, string SMTPLoginName, string SMTPLoginPassword, int SMTPPortNumber, double UnrealizedCredit, int ContractAutoSequenceNumber, int UseInLDFTPTransfer, double GlobalBenToPoolChg, double OFFMarketChg, double IntSettleChg, string PANVerifAddr, int GlobalProductCharge, int Jvsegment, int nAllowOtherIncomeinmis, string HostName1, string LoginUser1, string LoginPassword1, int PortNumber1, int nTplus2ageing, double nTdspercentage, DateTime dClientValidCutoffdate, int nCclposting, int nSPLCLICustodian, string Cqrcodeprovider, int nMultiDPOTP, int NMFSTTDISPLAY, int NGLOBALSUBPOSTING, int NRUNLOTFORINSTITUTION, int NCOOMCLRCCCASHFO, int NSAMEONLINEINTRABROK, int NPROFEEONSUBBROK, int NPRODUCTMTFPLEDGE, int NDAYDUPLICATEUTRNO, int NINTERESTSUBBROK, int NONETOONEJV, int NINSTSHORTCODEFIELD, int NFASTPAYMENTIMPORT, int NIGNOREBROKONZERORATE, int NBILLTRIGGERDISABLE, int NPROCFEEACROSS, int NIGNOREZEROFINPOSTING, int NORDERBROKACROSSTRAN, int NDPCASPERCCVALUATION, int NONESIDETIMEWISE)
        {
            throw new NotImplementedException();
        }
    }
}
