using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllDashBoard : bllBase
    {
        public bllDashBoard(modUser user) : base(user)
        {
        }

        // TODO CDSLClientInformation (MasterService.DPClientInformation in QweryDataService.cs)
        public clsZipFile CDSLClientInformation(int vFirmNumber, string p_ClientCode, DateTime vCDSLFromDate, DateTime vCDSLToDate, string p_FinancialYear, bool vCDSLAllHolding, out byte[] vSignature)
        {
            vSignature = default(byte[]);
            throw new NotImplementedException();
        }

        // TODO GetCDSLClosingDate22 (MasterService.GetCDSLClosingDate22 in QweryDataService.cs)
        public string GetCDSLClosingDate22(out DateTime vClosingDate)
        {
            vClosingDate = default(DateTime);
            throw new NotImplementedException();
        }

        // TODO GetCDSLFinancialStatement (MasterService.DPClientWiseLedger in QweryDataService.cs)
        public clsZipFile GetCDSLFinancialStatement(int vFirmNumber, string p_FromClientCode, DateTime p_FromTransactionDate, DateTime p_ToTransactionDate, string p_FinancialYear)
        {
            throw new NotImplementedException();
        }

        // TODO GetCDSLHolding (MasterService.DPClientWiseHolding in QweryDataService.cs)
        public clsZipFile GetCDSLHolding(int vFirmNumber, string p_FromClientCode, DateTime p_HoldingDate, DateTime p_ClosingDate, string p_FinYear, string p_cBoidMultiple)
        {
            throw new NotImplementedException();
        }

        // TODO GetCDSLParam (MasterService.GetDPParam in QweryDataService.cs)
        public clsZipFile GetCDSLParam(string tcDpId, string Clientcode, bool vIsFinanciaYear, bool vIsDpDetails, bool vIsHoldingDates, out string vError)
        {
            vError = default(string);
            throw new NotImplementedException();
        }

        // TODO GetCDSLSlipBookDetails (MasterService.DPClientInstructions in QweryDataService.cs)
        public clsZipFile GetCDSLSlipBookDetails(int vFirmNumber, string p_ClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO GetCDSLTransaction (MasterService.DPClientWiseTransaction in QweryDataService.cs)
        public clsZipFile GetCDSLTransaction(int vFirmNumber, string p_FromClientCode, DateTime p_FromTransactionDate, DateTime p_ToTransactionDate, string p_FinYear, bool IsCDSL)
        {
            throw new NotImplementedException();
        }

        // TODO GetClientImages (MasterService.GetClientImages in QweryDataService.cs)
        public clsZipFile GetClientImages(string vClientCode, int vFirmNo, string vDpBoid, string vSoftwareType)
        {
            throw new NotImplementedException();
        }

        // TODO GetClientInformation (MasterService.GetClientInformation in QweryDataService.cs)
        public clsZipFile GetClientInformation(string vClientCode, string Optype)
        {
            throw new NotImplementedException();
        }

        // TODO GetClientNotes (MasterService.GetClientNotes in QweryDataService.cs)
        public clsZipFile GetClientNotes(string vClientCode, string vSoftwareType)
        {
            throw new NotImplementedException();
        }

        // TODO GetDashBoardSelectionCriteria (MasterService.GetDashBoardSelectionCriteria in QweryDataService.cs)
        public clsZipFile GetDashBoardSelectionCriteria(modDashBoard vDashBoardCriteria, DateTime dTransactiondate)
        {
            throw new NotImplementedException();
        }

        // TODO GetDashBoradClientListTable (MasterService.GetDashBoradClientListTable in QweryDataService.cs)
        public clsZipFile GetDashBoradClientListTable(int nAngleSelection, string cOrderCriteria, string cMainString, string cSubString)
        {
            throw new NotImplementedException();
        }

        // TODO GetNSDLParam (MasterService.GetDPParam in QweryDataService.cs)
        public clsZipFile GetNSDLParam(string Clientcode, bool vIsFinanciaYear, bool vIsDpDetails, bool vIsHoldingDates, out string vError)
        {
            vError = default(string);
            throw new NotImplementedException();
        }

        // TODO IVRLogDetails (MasterService.IVRLogDetails in QweryDataService.cs)
        public clsZipFile IVRLogDetails(DateTime tdStartDate, DateTime tdEndDate, string LDClientCode, string CDSLCode, string NSDLCode)
        {
            throw new NotImplementedException();
        }

        // TODO NSDLClientInformation (MasterService.DPClientInformation in QweryDataService.cs)
        public clsZipFile NSDLClientInformation(string p_ClientCode, bool p_IsHolding, bool p_IsTransaction, bool p_IsLedgerBalance, bool p_IsInstruction, bool p_IsFees, bool p_IsSignature, bool p_IsDemat, bool p_IsRemat, string p_FinancialYear, bool IsNSDL, int vFirmNumber, string vDp_ID, bool vCDSLAllHolding, DateTime vCDSLFromDate, DateTime vCDSLToDate, out byte[] vSignature, out string vError)
        {
            vSignature = default(byte[]);
            vError = default(string);
            throw new NotImplementedException();
        }

        // TODO NSDLClientInstructions (MasterService.DPClientInstructions in QweryDataService.cs)
        public clsZipFile NSDLClientInstructions(string p_ClientCode, DateTime p_FromInstructionDate, DateTime p_ToInstructionDate, int p_FormSlipNo, int p_ToSlipNo, string p_SettlementNo, int p_InstructionsType, string p_FinancialYear, bool IsNSDL, int vFirmNumber, string vDp_ID, out string vError)
        {
            vError = default(string);
            throw new NotImplementedException();
        }

        // TODO NSDLClientWiseHolding (MasterService.DPClientWiseHolding in QweryDataService.cs)
        public clsZipFile NSDLClientWiseHolding(DateTime p_HoldingDate, DateTime p_ClosingDate, string p_FromClientCode, string p_ToClientCode, string p_FinYear, bool p_Ledgerbal, bool p_NoHolding, bool IsNSDL, int vFirmNumber, string vDp_ID, out string vError)
        {
            vError = default(string);
            throw new NotImplementedException();
        }

        // TODO NSDLClientWiseLedger (MasterService.DPClientWiseLedger in QweryDataService.cs)
        public clsZipFile NSDLClientWiseLedger(DateTime p_FromTransactionDate, DateTime p_ToTransactionDate, string p_FromClientCode, string p_ToClientCode, Int64 p_SortOrder, string p_FinancialYear, bool IsNSDL, int vFirmNumber, string vDp_ID, out string vError)
        {
            vError = default(string);
            throw new NotImplementedException();
        }

        // TODO NSDLClientWiseTransaction (MasterService.DPClientWiseTransaction in QweryDataService.cs)
        public clsZipFile NSDLClientWiseTransaction(DateTime p_FromTransactionDate, DateTime p_ToTransactionDate, string p_FromClientCode, string p_ToClientCode, int p_SortOrder, string p_FinYear, bool p_HoldingLedgerbal, bool p_NoHolding, bool IsNSDL, int vFirmNumber, string vDp_ID, out string vError)
        {
            vError = default(string);
            throw new NotImplementedException();
        }

        // TODO Nbfcctrl (MasterService.Nbfcctrl in QweryDataService.cs)
        public clsZipFile Nbfcctrl(int tnClearbalance, int tnClearstocks, string tcFirmFilter, DateTime tdPoadate, DateTime tdFinancedate, DateTime tdMarketdate, int tnTransfermodeclearance, string tcClientcode)
        {
            throw new NotImplementedException();
        }

        // TODO getMiscDetails (MasterService.getMiscDetails in QweryDataService.cs)
        public clsZipFile getMiscDetails(string tcClientCode, MISCDetails MISCDataContext)
        {
            throw new NotImplementedException();
        }
    }
}
