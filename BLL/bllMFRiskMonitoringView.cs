/*
 * Serves stock-limit views and the latest trade date for the user's firm, handing the limits to
 * bllStockLimit.
 */
using System;
using Model;

namespace BLL
{
    public class bllMFRiskMonitoringView : bllBase
    {
        public bllMFRiskMonitoringView(modUser user) : base(user)
        {
        }

        public clsZipFile GetStocklimitViewdetails(DateTime dTransactionDate, int nAngleSelection)
        {
            // nAngleSelection 1 passes "scripname" and any other value passes "scripcode"; the
            // user's firm fills both firm arguments.
            return ToZipFile(new bllStockLimit(User).Limits(User.FirmNumber, User.FirmNumber, dTransactionDate, nAngleSelection == 1 ? "scripname" : "scripcode"));
        }

        /// <summary>The firm's last trade date (today when it has none), as dd/MM/yyyy.</summary>
        public string getTransDateDt(out DateTime dTransdate)
        {
            dTransdate = Convert.ToDateTime(ExecuteScalar("select coalesce(max(tradedate), current_date) from trades where firmnumber = :firm", Param(":firm", User.FirmNumber)));
            return dTransdate.ToString("dd/MM/yyyy");
        }
    }
}
