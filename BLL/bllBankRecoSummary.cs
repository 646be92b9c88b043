using System;
using System.Data;
using System.IO;
using Model;

namespace BLL
{
    public class bllBankRecoSummary : bllBase
    {
        public bllBankRecoSummary(modUser user) : base(user)
        {
        }

        /// <summary>Per bank of the firm (and of the commodity firm given) as of asOf: book balance, the open rows' sum and the bank balance.</summary>
        DataTable Summary(DateTime asOf, int recoMade, string year, string commodityFirm)
        {
            return GetDataTable(@"select l.firmnumber, b.bankcode, b.bankname, sum(l.amount) bookbalance, coalesce(sum(l.amount) filter (where " + bllBankRecoStatement.Open + @"), 0) unreconciled,
 sum(l.amount) - coalesce(sum(l.amount) filter (where " + bllBankRecoStatement.Open + @"), 0) bankbalance from ledger l join bankmaster b on b.firmnumber = l.firmnumber and b.bankcode = l.clientcode
 where l.firmnumber in (:firm, :cf) and l.voucherdate <= :d and (:py = '' or l.financialyear = :py) group by 1, 2, 3 order by 1, 2",
                Param(":firm", User.FirmNumber), Param(":cf", commodityFirm ?? ""), Param(":d", asOf.Date), Param(":made", recoMade), Param(":py", year ?? ""));
        }

        /// <summary>Writes the banks' count and total book and bank balances to the file; its name.</summary>
        static string Ack(DataTable rows, string name)
        {
            name = SafeFileName(name, "BankRecoAck.txt");
            File.WriteAllText(getDownloadPath(name), rows.Rows.Count + "," + rows.Compute("sum(bookbalance)", "") + "," + rows.Compute("sum(bankbalance)", ""));
            return name;
        }

        /// <summary>The financial years of the firm's ledger before the user's.</summary>
        public clsZipFile getPreFinancialYear(string tcOption)
        {
            return ToZipFile(GetDataTable("select distinct financialyear from ledger where firmnumber = :firm and financialyear < :fy order by 1 desc", Param(":firm", User.FirmNumber), Param(":fy", User.FinancialYear ?? getCurFinYear())));
        }

        public clsZipFile getDosBankrecoSummary(DateTime tdRecouptodate, int tnRecomade, int tnFileType, int tncopies, string tcFirmname, string tcfilename, out string p_OutputType, int tnDaytodaypledge, string tcCommodityfirmnumber, string PreFinancialYear, int tnMg13varfile)
        {
            return PrintFile(Summary(tdRecouptodate, tnRecomade, PreFinancialYear, tcCommodityfirmnumber), tcfilename, tnFileType, "BankRecoSummary", null, out p_OutputType, tcFirmname, tncopies);
        }

        /// <summary>The summary rows; cFileName1 the summary file, cFilefinalsegregationalloc the open rows of every bank, cAckFileName the totals.</summary>
        public clsZipFile getBankrecoSummaryDetails(ModBankSumParamSC _Param, out string cFileName1, out string cFilefinalsegregationalloc, out string cAckFileName)
        {
            DataTable rows = Summary(_Param.RecoUptoDate, _Param.RecoMade, _Param.PreFinancialYear, _Param.CommodityFirmNumber);
            cFileName1 = WriteReportFile(rows.Copy(), _Param.FileName, "BankRecoSummary.csv", null)?.ZipName ?? "";
            cFilefinalsegregationalloc = WriteReportFile(new bllBankRecoStatement(User).Reco("", _Param.RecoUptoDate, _Param.RecoMade, _Param.PreFinancialYear), "", "BankRecoOpen.csv", null)?.ZipName ?? "";
            cAckFileName = Ack(rows, "");
            return ToZipFile(rows);
        }

        /// <summary>The banks' balances as of the date, written to tcXmlFile (vFileDetail), with the totals in cAckFileName when it is named.</summary>
        public clsZipFile ExportExcBankAccBal(DateTime tdTransactiondate, string tcXmlFile, string tccircularid, string tcDocpath, string tcoptiontype, string cscripcode, int tnNewformat, ModBankSumParamSC _ModParam, out clsZipFile vFileDetail, string cAckFileName)
        {
            _ModParam = _ModParam ?? new ModBankSumParamSC();
            DataTable rows = Summary(tdTransactiondate, _ModParam.RecoMade, _ModParam.PreFinancialYear, _ModParam.CommodityFirmNumber);
            vFileDetail = WriteReportFile(rows.Copy(), tcXmlFile, "BankAccBal.csv", null);
            if (!string.IsNullOrWhiteSpace(cAckFileName))
                Ack(rows, cAckFileName);
            return ToZipFile(rows);
        }
    }
}
