namespace FenraTo.Web
{
    public partial class ExecuteIequate
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
