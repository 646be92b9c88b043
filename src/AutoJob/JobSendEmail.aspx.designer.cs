namespace FenraTo.Web.AutoJob
{
    public partial class JobSendEmail
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
