namespace FenraTo.Web.AutoJob
{
    public partial class CodeChange
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
