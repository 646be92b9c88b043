using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    public class bllBritevanApi : bllBase
    {
        public bllBritevanApi(modUser user) : base(user)
        {
        }

        /// <summary>Writes the JSON text into a fresh file of the download folder when there is any; the file's path either way.</summary>
        static string JsonFile(string json)
        {
            string path = getDownloadPath(getFileName() + ".json");
            if (json != "")
                File.WriteAllText(path, json);
            return path;
        }

        /// <summary>The client's ledger of the dates, as JSON in the file whose path it returns.</summary>
        public String getFinancialstatement(String tcClientcode, DateTime tdStartdate, DateTime tdEnddate, Int32 TranAccsetcd, string ViewMode, int TradeLimitAllocationAllowed, String TradeRepFrom)
        {
            return JsonFile(new bllAlbeZoTradefile(User).getFinancialstatement(tcClientcode, tdStartdate, tdEnddate, 0, "", 1, ""));
        }

        public string getContractDetails(String tcClientcode, DateTime tdStartdate, DateTime tdEnddate)
        {
            return new bllAlbeZoTradefile(User).getDigitalContract_Api(tcClientcode, tdStartdate, tdEnddate, "", "", null);
        }

        /// <summary>Per exchange, the client's opening balance, debits, credits and closing balance of the dates, as JSON in the file whose path it returns.</summary>
        public String getGlobalCashfostatement(String tcClientcode, DateTime tdStartdate, DateTime tdEnddate)
        {
            return JsonFile(bllAlbeZoTradefile.Json(GetDataTable(@"select coalesce(exchangecode, '') exchangecode, sum(case when voucherdate < :sd then amount else 0 end) opening,
 sum(case when voucherdate >= :sd and amount > 0 then amount else 0 end) debit, sum(case when voucherdate >= :sd and amount < 0 then -amount else 0 end) credit, sum(amount) closing
 from ledger where firmnumber = :firm and clientcode = :client and voucherdate <= :ed group by 1 order by 1",
                Param(":sd", tdStartdate.Date), Param(":ed", tdEnddate.Date), Param(":firm", User.FirmNumber), Param(":client", tcClientcode))));
        }

        /// <summary>Writes a contract file for each settlement (exchange, book type, number) of the client's trades of the day; their paths, the client's mail address in toEmailid.</summary>
        public List<String> BritevanDigtalContract(String tcClientcode, DateTime tdTrandate, ref DataTable toEmailid)
        {
            toEmailid = GetDataTable("select email from clientmaster where firmnumber = :firm and clientcode = :client", Param(":firm", User.FirmNumber), Param(":client", tcClientcode));
            DataTable trades = GetDataTable(@"select exchangecode, booktypecode, settlementno, tradeid, scripcode, quantity, rate, brokerage from trades
 where firmnumber = :firm and clientcode = :client and tradedate = :d order by 1, 2, 3, 4", Param(":firm", User.FirmNumber), Param(":client", tcClientcode), Param(":d", tdTrandate.Date));
            var files = new List<string>();
            foreach (var contract in trades.Rows.Cast<DataRow>().GroupBy(r => r["exchangecode"] + "_" + r["booktypecode"] + "_" + r["settlementno"]))
            {
                DataTable rows = trades.Clone();
                foreach (DataRow row in contract)
                    rows.ImportRow(row);
                files.Add(getDownloadPath(WriteExportFile(SafeFileName("Contract_" + tcClientcode + "_" + contract.Key + "_" + tdTrandate.ToString("yyyyMMdd") + ".csv", "Contract.csv"), rows, ",", true).ZipName));
            }
            return files;
        }
    }
}
