namespace FenraTo.Web.AutoJob
{
    public partial class EquateMarginUpload
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
