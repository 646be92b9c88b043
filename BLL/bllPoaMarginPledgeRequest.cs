/*
 * Handles margin pledges of POA stock. It finds POA holdings, optionally filtered by scrip, or
 * lists pledge requests already saved. It records an uploaded request file through
 * bllPOAPayin.Record, and suggests the next working day as the execution date. For positions whose
 * pledge OTP was not confirmed, an upload is written as sell trades in a chosen settlement.
 */
using System;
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

        /// <summary>Sells the file's "client|scrip|quantity|rate" positions (pledge OTP not confirmed) in the settlement given.</summary>
        public string OTPNonConfSqOffsave(string tcSebimtfxmlfile, string tcProducttype, DateTime tdTransactiondate, int tnProductcode, string tcSqExchangecode, string tcSqBooktype, string tcSqBooktypecode, int tnSqSettlement, string tcSqExchangeOperation)
        {
            // Each line becomes one trade whose quantity is negated to make a sale. For example,
            // "C1|S1|50|12.5" inserts -50 at 12.5. Quantity and rate are cast in SQL, so text that
            // is not numeric fails there. Sum adds up the rows each insert affected.
            int rows = ReadUpload(tcSebimtfxmlfile).Sum(f => ExecuteNonQuery("INSERT INTO trades (firmnumber, financialyear, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate, productcode) " +
                "VALUES (:firm, :fy, :exch, :book, :settl, :d, :v0, :v1, -:v2::numeric, :v3::numeric, :product)", Param(":firm", User.FirmNumber), Param(":fy", User.FinancialYear ?? ""),
                Param(":exch", tcSqExchangecode ?? ""), Param(":book", tcSqBooktypecode ?? ""), Param(":settl", tnSqSettlement), Param(":d", tdTransactiondate.Date), Param(":product", tnProductcode.ToString()),
                Param(":v0", f[0].Trim()), Param(":v1", f[1].Trim()), Param(":v2", f[2]), Param(":v3", f[3])));
            return rows + " position(s) squared off";
        }

        public string UpdatePoatoMarginPledge(string tcPledgeeDpcode, string tcPledgeeDpid, string tcMarginreqfile, string tcMachinIP, string tcEntryDoneAt, DateTime tdExecutiondate, int tnProductcode)
        {
            // The requests are stored as kind P, and the execution date is passed for both date
            // arguments.
            return new bllPOAPayin(User).Record("P", ReadUpload(tcMarginreqfile), tdExecutiondate, tdExecutiondate, tcPledgeeDpid, tcPledgeeDpcode, "Margin pledge", tcMachinIP, tcEntryDoneAt) + " pledge request(s) saved";
        }

        public string getPledgeExecutiondt()
        {
            // This reuses the next-working-day query from PoaToBenLogic.
            return Convert.ToString(ExecuteScalar(PoaToBenLogic.NextWorkingDay));
        }

        /// <summary>POA holdings of the clients and scrips listed (all when none); with tnAngleselection 2 the requests saved in the dates.</summary>
        public clsZipFile getPoatoMarginPledge(DateTime tdPoadate, string tcScripfilter, string tcClientfilter, DateTime tdMarketdate, string tcPledgeedpcode, string tcPledgeedpid, int tnAngleselection, string tcOptiontype, string tcXmlfile, DateTime tdFromdte, DateTime tdTodate)
        {
            // Saved requests are filtered by poadate with both ends inclusive.
            if (tnAngleselection == 2)
                return ToZipFile(GetDataTable("SELECT * FROM poatransfer WHERE firmnumber = :firm AND kind = 'P' AND poadate BETWEEN :f AND :t ORDER BY transferid",
                    Param(":firm", User.FirmNumber), Param(":f", tdFromdte.Date), Param(":t", tdTodate.Date)));
            // Spaces are stripped from the filters, so "A, B" becomes "A,B" before it is split on
            // commas. An empty scrip filter matches every scrip.
            return ToZipFile(new bllPOAPayin(User).PoaHoldings("", (tcClientfilter ?? "").Replace(" ", ""), tdMarketdate, "(:scrips = '' OR p.scripcode = ANY(string_to_array(:scrips, ',')))",
                Param(":scrips", (tcScripfilter ?? "").Replace(" ", ""))));
        }
    }
}
