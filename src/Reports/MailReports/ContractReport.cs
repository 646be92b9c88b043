namespace FenraTo.Web.Reports.MailReports
{
    /// <summary>The contract report JobService mails with a client's contracts (its DataSource) for the date in pCurrDate.</summary>
    public class ContractReport : DevExpress.XtraReports.UI.XtraReport
    {
        public DevExpress.XtraReports.Parameters.Parameter pCurrDate = new DevExpress.XtraReports.Parameters.Parameter { Name = "pCurrDate" };

        public ContractReport()
        {
            Parameters.AddRange(new[] { pCurrDate });
        }
    }
}
