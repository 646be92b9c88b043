/*
 * Reads and saves a firm's single row of software settings in softwarebehaviour, keyed by firm
 * number, and reports the user's rights on that screen. The save writes one column per method
 * parameter. It derives the column names at run time from the parameter names and pairs them by
 * position with a hand-built value array. Renaming, reordering or adding a parameter therefore
 * changes what is written, and the array must be kept in step.
 */
using System;
using System.Linq;
using System.Reflection;
using Model;

namespace BLL
{
    public class bllSoftwareBehaviour : bllBase
    {
        public bllSoftwareBehaviour(modUser user) : base(user)
        {
        }

        /// <summary>The user's rights on the screen; the text says when there is none.</summary>
        public string CheckSwBehaviourRole(out string[] RoleButton)
        {
            // An empty result string means the user has at least one right on the screen.
            RoleButton = RoleButtons("Software Behaviour");
            return RoleButton.Length == 0 ? "No rights on Software Behaviour for " + User?.UserName : "";
        }

        /// <summary>The firm's row of settings.</summary>
        public clsZipFile GetSotwareBehaviour(int? RecordNum, bool AllRecords, out int count)
        {
            // The firm's row is passed to PagedLoad with RecordNum and AllRecords, and count is
            // whatever PagedLoad reports.
            return PagedLoad(GetDataTable("select * from softwarebehaviour where firmnumber = :firm", Param(":firm", User?.FirmNumber)), RecordNum, AllRecords, out count);
        }

        /// <summary>Saves the values as the firm's row, each in the column its parameter names.</summary>
        public string SetSoftwareBehaviour(int PanCompulsory, int ThirdPartyCheque, int CheckDuplicateReceiptCheque, int CurrencyMinimum,
            int DerivativesMinimum, double IncDecMarketRate, double IncDecBrokerage, double IncDecNetrate, int HtmlPassword, int TurnBrokMinimum,
            int UsePanAsPassword, int InstitutionRateUpdate, int DisAllowCashInstrate, int DisAllowFoInstrate, int FlashZeroBrokerage, int BseAutoCustodian,
            int RunTurnForInstitution, int ClientExternalInterface, int RestrictAcctAccess, int ChkMakerReceiptAtho, int ChkMakerPaymentAtho,
            int StateStampCharges, int GraceOnRunning, double MaxBrokAllowed, int CheckerAllowDelete, int DratLeastAvg, double ProMarkUp, int IncludeBF,
            int PanConfirmation, int InclGlobBrok, int FoAllowNegative, int GenerateClientCode, string FinanceDrColorIndicator, string FinanceCrColorIndicator,
            int PanCategoryWise, int PrintReceiptVoucher, int PrintPaymentVoucher, int PrintJournalVoucher, int ChkMakerJournalAtho, int ExchangeLogoOptional,
            int GenerateFamilyCode, string HostName, string LoginUser, string LoginPassword, int PortNumber, int SplitSpanMVM, int IgnorePostingOfCharges,
            int IgnoreFirmName, int KycNumberOfDays, int CCMCheckerMaker, int DaysBeforeValidity, int RunSepForMut, string SMTPServer, string SMTPLoginName,
            string SMTPLoginPassword, int SMTPPortNumber, double UnrealizedCredit, int ContractAutoSequenceNumber, int UseInLDFTPTransfer,
            double GlobalBenToPoolChg, double OFFMarketChg, double IntSettleChg, string PANVerifAddr, int GlobalProductCharge, int Jvsegment,
            int nAllowOtherIncomeinmis, string HostName1, string LoginUser1, string LoginPassword1, int PortNumber1, int nTplus2ageing, double nTdspercentage,
            DateTime dClientValidCutoffdate, int nCclposting, int nSPLCLICustodian, string Cqrcodeprovider, int nMultiDPOTP, int NMFSTTDISPLAY,
            int NGLOBALSUBPOSTING, int NRUNLOTFORINSTITUTION, int NCOOMCLRCCCASHFO, int NSAMEONLINEINTRABROK, int NPROFEEONSUBBROK, int NPRODUCTMTFPLEDGE,
            int NDAYDUPLICATEUTRNO, int NINTERESTSUBBROK, int NONETOONEJV, int NINSTSHORTCODEFIELD, int NFASTPAYMENTIMPORT, int NIGNOREBROKONZERORATE,
            int NBILLTRIGGERDISABLE, int NPROCFEEACROSS, int NIGNOREZEROFINPOSTING, int NORDERBROKACROSSTRAN, int NDPCASPERCCVALUATION, int NONESIDETIMEWISE)
        {
            // The order here must match the parameter list exactly. values[i] is bound as :p{i}
            // and lands in columns[i], so a swap stores a value in the wrong column without any
            // error. For example, swapping the first two entries would save ThirdPartyCheque into
            // pancompulsory.
            object[] values = { PanCompulsory, ThirdPartyCheque, CheckDuplicateReceiptCheque, CurrencyMinimum, DerivativesMinimum, IncDecMarketRate,
                IncDecBrokerage, IncDecNetrate, HtmlPassword, TurnBrokMinimum, UsePanAsPassword, InstitutionRateUpdate, DisAllowCashInstrate,
                DisAllowFoInstrate, FlashZeroBrokerage, BseAutoCustodian, RunTurnForInstitution, ClientExternalInterface, RestrictAcctAccess,
                ChkMakerReceiptAtho, ChkMakerPaymentAtho, StateStampCharges, GraceOnRunning, MaxBrokAllowed, CheckerAllowDelete, DratLeastAvg,
                ProMarkUp, IncludeBF, PanConfirmation, InclGlobBrok, FoAllowNegative, GenerateClientCode, FinanceDrColorIndicator,
                FinanceCrColorIndicator, PanCategoryWise, PrintReceiptVoucher, PrintPaymentVoucher, PrintJournalVoucher, ChkMakerJournalAtho,
                ExchangeLogoOptional, GenerateFamilyCode, HostName, LoginUser, LoginPassword, PortNumber, SplitSpanMVM, IgnorePostingOfCharges,
                IgnoreFirmName, KycNumberOfDays, CCMCheckerMaker, DaysBeforeValidity, RunSepForMut, SMTPServer, SMTPLoginName, SMTPLoginPassword,
                SMTPPortNumber, UnrealizedCredit, ContractAutoSequenceNumber, UseInLDFTPTransfer, GlobalBenToPoolChg, OFFMarketChg, IntSettleChg,
                PANVerifAddr, GlobalProductCharge, Jvsegment, nAllowOtherIncomeinmis, HostName1, LoginUser1, LoginPassword1, PortNumber1,
                nTplus2ageing, nTdspercentage, dClientValidCutoffdate, nCclposting, nSPLCLICustodian, Cqrcodeprovider, nMultiDPOTP, NMFSTTDISPLAY,
                NGLOBALSUBPOSTING, NRUNLOTFORINSTITUTION, NCOOMCLRCCCASHFO, NSAMEONLINEINTRABROK, NPROFEEONSUBBROK, NPRODUCTMTFPLEDGE,
                NDAYDUPLICATEUTRNO, NINTERESTSUBBROK, NONETOONEJV, NINSTSHORTCODEFIELD, NFASTPAYMENTIMPORT, NIGNOREBROKONZERORATE,
                NBILLTRIGGERDISABLE, NPROCFEEACROSS, NIGNOREZEROFINPOSTING, NORDERBROKACROSSTRAN, NDPCASPERCCVALUATION, NONESIDETIMEWISE };
            // Each parameter name, lower-cased, is used as a column name. For example,
            // PanCompulsory becomes pancompulsory and NONESIDETIMEWISE becomes nonesidetimewise.
            // Renaming a parameter therefore renames the column the save targets.
            string[] columns = MethodBase.GetCurrentMethod().GetParameters().Select(p => p.Name.ToLowerInvariant()).ToArray();
            // This is an upsert on firmnumber. A firm with no row gets one inserted; otherwise
            // every listed column is overwritten from excluded, the row that was proposed for
            // insert. Placeholders run :p0, :p1 … one per column, with :firm added last.
            ExecuteNonQuery("insert into softwarebehaviour (firmnumber, " + string.Join(", ", columns) + ") values (:firm, " + string.Join(", ", columns.Select((c, i) => ":p" + i)) +
                ") on conflict (firmnumber) do update set " + string.Join(", ", columns.Select(c => c + " = excluded." + c)),
                values.Select((v, i) => Param(":p" + i, v)).Concat(new[] { Param(":firm", User?.FirmNumber) }).ToArray());
            // The message is returned whenever the statement completes; it does not depend on the
            // row count.
            return "Software behaviour of firm " + User?.FirmNumber + " saved";
        }
    }
}
