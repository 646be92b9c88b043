/*
 * Records and reports the actual settlement of client funds and securities, with one row per firm,
 * transaction date and client. Saving inserts or updates that one row. The report joins the saved
 * rows to client names and adds a ledger balance taken as of a separate market date. The date list
 * sums up the saved dates up to a cutoff, latest first.
 */
using System;
using Model;

namespace BLL
{
    /// <summary>The actual settlement of clients' funds and securities (actualsettlement), one row a client and settlement date.</summary>
    public class BLLActualsettlementReport : bllBase
    {
        public BLLActualsettlementReport(modUser user) : base(user)
        {
        }

        public string SaveUpdateActualsettlementofclFund(ActualSettlementReportParam mdataParam)
        {
            // The insert runs only when the client exists in the firm's client master. Saving
            // again for the same firm, date and client overwrites the amounts and remarks instead
            // of adding a second row. Both dates are cut to the day so the key matches.
            int rows = ExecuteNonQuery(@"insert into actualsettlement select :firm, :td, :code, :fund, :sec, :settled, :remarks where exists (select 1 from clientmaster where firmnumber = :firm and clientcode = :code)
 on conflict (firmnumber, transactiondate, clientcode) do update set fundbalance = :fund, securityvalue = :sec, settledamount = :settled, remarks = :remarks",
                Param(":firm", User?.FirmNumber), Param(":td", mdataParam.TransactionDate.Date), Param(":code", mdataParam.ClientCode ?? ""), Param(":fund", mdataParam.FundBalance),
                Param(":sec", mdataParam.SecurityValue), Param(":settled", mdataParam.SettledAmount), Param(":remarks", mdataParam.Remarks ?? ""));
            // A row count of zero means the existence check blocked the insert, so it is reported
            // as client not found.
            return "Actual settlement of client " + mdataParam.ClientCode + (rows == 0 ? ": client not found" : " saved");
        }

        /// <summary>The settlement's rows of the date, with each client's ledger balance as of the market date.</summary>
        public clsZipFile getActualsettlementofclfund(DateTime dTransactionDate, DateTime dMarketDate)
        {
            // The ledger balance sums every ledger amount up to the market date and is 0 when the
            // client has no entries.
            return ToZipFile(GetDataTable(@"select a.clientcode, c.clientname, a.fundbalance, a.securityvalue, a.settledamount, a.remarks,
 (select coalesce(sum(amount), 0) from ledger l where l.firmnumber = a.firmnumber and l.clientcode = a.clientcode and l.voucherdate <= :md) ledgerbalance
 from actualsettlement a join clientmaster c using (firmnumber, clientcode) where a.firmnumber = :firm and a.transactiondate = :td order by 1",
                Param(":md", dMarketDate.Date), Param(":firm", User?.FirmNumber), Param(":td", dTransactionDate.Date)));
        }

        /// <summary>The settlement dates saved up to the date, latest first.</summary>
        public clsZipFile getDateforFundAndSecurity(DateTime dTransactionDate)
        {
            return ToZipFile(GetDataTable("select transactiondate, count(*) clients, sum(settledamount) settledamount from actualsettlement where firmnumber = :firm and transactiondate <= :td group by 1 order by 1 desc",
                Param(":firm", User?.FirmNumber), Param(":td", dTransactionDate.Date)));
        }
    }
}
