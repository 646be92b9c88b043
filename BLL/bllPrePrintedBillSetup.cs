using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    /// <summary>The pre-printed bill layouts (kind BILL) and cash bill layouts (BILLCASH), per exchange and branch.</summary>
    public class bllPrePrintedBillSetup : bllBase
    {
        public bllPrePrintedBillSetup(modUser user) : base(user)
        {
        }

        /// <summary>The exchanges other than cash, and the branches.</summary>
        public clsZipFile getBranchCode()
        {
            return ToZipFile(new bllPrePrintedCommonContract(User).ExchangesAndBranches("CM", false));
        }

        public clsZipFile getBranchCodeCash()
        {
            return ToZipFile(new bllPrePrintedCommonContract(User).ExchangesAndBranches("CM", true));
        }

        /// <summary>The exchange and branch's cash bill layout when OptionType is CASH, else its bill layout.</summary>
        public clsZipFile getBillSetup(string tcExchCode, string tcBranchCode, string OptionType)
        {
            string kind = string.Equals(OptionType, "CASH", StringComparison.OrdinalIgnoreCase) ? "BILLCASH" : "BILL";
            return ToZipFile(new BLLPrePrintChequeSetup(User).Layout("exchcode", tcExchCode, tcBranchCode, kind));
        }

        public string SaveBillSetup(List<PrePrintedBillSetupSC> lst, List<PrePrintedBillSetupSC> lstExch, List<PrePrintedBillSetupSC> lstBranch, bool isGlobalSetting)
        {
            return new BLLPrePrintChequeSetup(User).SaveLayouts("BILL", isGlobalSetting, BLLPrePrintChequeSetup.Fields("ExchCode", lst, lstExch, lstBranch));
        }

        public string SaveBillSetupCash(List<PrePrintedBillSetupCashSC> lst, List<PrePrintedBillSetupCashSC> lstExch, List<PrePrintedBillSetupCashSC> lstBranch, bool isGlobalSetting)
        {
            return new BLLPrePrintChequeSetup(User).SaveLayouts("BILLCASH", isGlobalSetting, BLLPrePrintChequeSetup.Fields("ExchCode", lst, lstExch, lstBranch));
        }
    }
}
