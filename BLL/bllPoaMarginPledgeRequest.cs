using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Margin pledge requests of POA stock (poatransfer kind P).</summary>
    public class bllPoaMarginPledgeRequest : bllBase
    {
        public bllPoaMarginPledgeRequest(modUser user) : base(user)
        {
        }

        /// <summary>Squares off the file's positions ("client|scrip|quantity|rate" lines) whose pledge OTP was not confirmed: a sale of each in the settlement given.</summary>
        public string OTPNonConfSqOffsave(string tcSebimtfxmlfile, string tcProducttype, DateTime tdTransactiondate, int tnProductcode, string tcSqExchangecode, string tcSqBooktype, string tcSqBooktypecode, int tnSqSettlement, string tcSqExchangeOperation)
        {
            int rows = ReadUpload(tcSebimtfxmlfile).Sum(f => ExecuteNonQuery("INSERT INTO trades (firmnumber, financialyear, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate, productcode) " +
                "VALUES (:firm, :fy, :exch, :book, :settl, :d, :client, :scrip, -CAST(:qty AS numeric), CAST(:rate AS numeric), :product)", Param(":firm", User.FirmNumber), Param(":fy", User.FinancialYear ?? ""),
                Param(":exch", tcSqExchangecode ?? ""), Param(":book", tcSqBooktypecode ?? ""), Param(":settl", tnSqSettlement), Param(":d", tdTransactiondate.Date), Param(":client", f[0].Trim()), Param(":scrip", f[1].Trim()),
                Param(":qty", f[2].Trim()), Param(":rate", f[3].Trim()), Param(":product", tnProductcode.ToString())));
            return rows + " position(s) squared off";
        }

        /// <summary>Records the file's lines as margin pledge requests to the pledgee's account.</summary>
        public string UpdatePoatoMarginPledge(string tcPledgeeDpcode, string tcPledgeeDpid, string tcMarginreqfile, string tcMachinIP, string tcEntryDoneAt, DateTime tdExecutiondate, int tnProductcode)
        {
            return new bllPOAPayin(User).Record("P", ReadUpload(tcMarginreqfile), tdExecutiondate, tdExecutiondate, tcPledgeeDpid, tcPledgeeDpcode, "Margin pledge", tcMachinIP, tcEntryDoneAt) + " pledge request(s) saved";
        }

        /// <summary>The next working day, dd/MM/yyyy.</summary>
        public string getPledgeExecutiondt()
        {
            return Convert.ToString(ExecuteScalar(PoaToBenLogic.NextWorkingDay));
        }

        /// <summary>POA clients' free holdings as of tdMarketdate (clients and scrips of the comma-separated filters, all when empty); with
        /// tnAngleselection 2 the requests saved from tdFromdte to tdTodate instead.</summary>
        public clsZipFile getPoatoMarginPledge(DateTime tdPoadate, string tcScripfilter, string tcClientfilter, DateTime tdMarketdate, string tcPledgeedpcode, string tcPledgeedpid, int tnAngleselection, string tcOptiontype, string tcXmlfile, DateTime tdFromdte, DateTime tdTodate)
        {
            if (tnAngleselection == 2)
                return ToZipFile(GetDataTable("SELECT * FROM poatransfer WHERE firmnumber = :firm AND kind = 'P' AND poadate BETWEEN :f AND :t ORDER BY transferid",
                    Param(":firm", User.FirmNumber), Param(":f", tdFromdte.Date), Param(":t", tdTodate.Date)));
            return ToZipFile(new bllPOAPayin(User).PoaHoldings("", (tcClientfilter ?? "").Replace(" ", ""), tdMarketdate, "(:scrips = '' OR p.scripcode = ANY(string_to_array(:scrips, ',')))",
                Param(":scrips", (tcScripfilter ?? "").Replace(" ", ""))));
        }
    }
}
