/*
 * Builds per-client report data for one trade date, in a financial year, after logging in with the
 * credentials each call brings. The client list gives one summary row per client who traded.
 * getManualReport writes one CSV per such client, holding either the ledger or the day's trades,
 * and returns their paths.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class ReportGenerationBLL : bllBase
    {
        /// <summary>
        /// Built without a user, so every method must call UseLogin before querying.
        /// </summary>
        public ReportGenerationBLL() : base(null)
        {
        }

        public List<ManualReport> getManualReportClientDetail(string uid, string pass, string datastring, string FinancialYear, DateTime Date)
        {
            UseLogin(uid, pass, datastring);
            // Turnover sums absolute values, so buys and sells both add to it. The left join keeps
            // trades whose client is missing from clientmaster, leaving name and email null.
            return GetList<ManualReport>(@"select t.firmnumber, t.clientcode, c.clientname, c.email, count(*) trades, sum(abs(t.quantity * t.rate)) turnover
 from trades t left join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode
 where t.financialyear = :fy and t.tradedate = :dt group by 1, 2, 3, 4 order by 1, 2", Param(":fy", FinancialYear), Param(":dt", Date.Date));
        }

        /// <summary>Writes a file a client who traded on the date: for Type "Statement" the client's ledger of the year up to the date,
        /// else the client's trades of the date. Returns their paths.</summary>
        public List<string> getManualReport(string uid, string pass, string datastring, string FinancialYear, DateTime Date, string Type)
        {
            UseLogin(uid, pass, datastring);
            // Any Type other than exactly "Statement" gets the trades query. The ledger is limited
            // to clients who traded on the date.
            DataTable rows = GetDataTable(Type == "Statement" ? @"select firmnumber, clientcode, voucherdate, voucherno, narration, amount from ledger
 where financialyear = :fy and voucherdate <= :dt and (firmnumber, clientcode) in (select firmnumber, clientcode from trades where financialyear = :fy and tradedate = :dt)
 order by 1, 2, 3, entryid" : "select firmnumber, clientcode, scripcode, quantity, rate, brokerage from trades where financialyear = :fy and tradedate = :dt order by 1, 2, tradeid",
                Param(":fy", FinancialYear), Param(":dt", Date.Date));
            var files = new List<string>();
            // Rows are grouped on the first two columns, firm and client, so both queries must
            // keep those first.
            foreach (var client in rows.Rows.Cast<DataRow>().GroupBy(r => r[0] + "_" + r[1]))
            {
                // The name follows Type_firm_client_yyyyMMdd.csv, passed through SafeFileName.
                string name = SafeFileName(Type + "_" + client.Key + "_" + Date.ToString("yyyyMMdd") + ".csv", "");
                // CopyToDataTable keeps each client's columns. The path returned is that of the
                // written file's ZipName.
                files.Add(getDownloadPath(WriteExportFile(name, client.CopyToDataTable(), ",", true).ZipName));
            }
            return files;
        }
    }
}
