namespace FenraTo.Web.Reports.MailReports
{
    /// <summary>The monthly statement JobService mails with a client's transactions (its DataSource).</summary>
    public class MontholyTransectionDetail : DevExpress.XtraReports.UI.XtraReport
    {
    }
}
