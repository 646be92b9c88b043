namespace FenraTo.Web.AutoJob
{
    public partial class BenCharges
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
