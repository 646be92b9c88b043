namespace FenraTo.Web.AutoJob
{
    public partial class BrokerageSlabChange
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
