namespace FenraTo.Web.AutoJob
{
    public partial class impNsepos
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
