namespace FenraTo.Web.AutoJob
{
    public partial class VarMargin
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
