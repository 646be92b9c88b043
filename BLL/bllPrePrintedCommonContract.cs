using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    /// <summary>The pre-printed contract layouts: common (kind CONTRACT), NCDEX and MCX, per exchange and branch.</summary>
    public class bllPrePrintedCommonContract : bllBase
    {
        public bllPrePrintedCommonContract(modUser user) : base(user)
        {
        }

        public clsZipFile getExchangeBranchCode()
        {
            return ToZipFile(ExchangesAndBranches("", true));
        }

        /// <summary>The commodity exchanges and the branches.</summary>
        public clsZipFile getBranchCode()
        {
            return ToZipFile(ExchangesAndBranches("COM", true));
        }

        /// <summary>The exchanges (all, those of the segment, or with same false the others) and the firm's branches to pick from.</summary>
        internal DataTable ExchangesAndBranches(string segment, bool same)
        {
            return GetDataTable("select 'EXCHANGE' kind, exchangecode code, exchangename codename from exchangemaster where :seg = '' or (segment = :seg) = :same " +
                "union all select 'BRANCH', branchcode, branchname from branchmaster where firmnumber = :firm order by 1, 2", Param(":seg", segment), Param(":same", same), Param(":firm", User?.FirmNumber));
        }

        /// <summary>The exchange and branch's common, NCDEX and MCX contract layouts.</summary>
        public clsZipFile getContractSetup(string tcExchCode, string tcBranchCode)
        {
            return ToZipFile(new BLLPrePrintChequeSetup(User).Layout("exchcode", tcExchCode, tcBranchCode, "CONTRACT", "CONTRACTNCDEX", "CONTRACTMCX"));
        }

        public string SaveContractSetup(List<PrePrintedCommonContractSC> lst, List<PrePrintedCommonContractSC> lstExch, List<PrePrintedCommonContractSC> lstBranch, bool isMergeContractSetting)
        {
            return Save("CONTRACT", isMergeContractSetting, lst, lstExch, lstBranch);
        }

        public string SaveContractNSDXSetup(List<PrePrintedCommonContractNCDEXSC> lst, List<PrePrintedCommonContractNCDEXSC> lstExch, List<PrePrintedCommonContractNCDEXSC> lstBranch, bool isMergeContractSetting)
        {
            return Save("CONTRACTNCDEX", isMergeContractSetting, lst, lstExch, lstBranch);
        }

        public string SaveContractMCXSetup(List<PrePrintedCommonContractMCXSC> lst, List<PrePrintedCommonContractMCXSC> lstExch, List<PrePrintedCommonContractMCXSC> lstBranch, bool isMergeContractSetting)
        {
            return Save("CONTRACTMCX", isMergeContractSetting, lst, lstExch, lstBranch);
        }

        /// <summary>Merged: one common layout for all exchanges and branches.</summary>
        string Save(string kind, bool merged, params IEnumerable<object>[] levels)
        {
            return new BLLPrePrintChequeSetup(User).SaveLayouts(kind, merged, BLLPrePrintChequeSetup.Fields("ExchCode", levels));
        }
    }
}
