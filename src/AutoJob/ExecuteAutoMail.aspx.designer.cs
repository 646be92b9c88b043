namespace FenraTo.Web.AutoJob
{
    public partial class ExecuteAutoMail
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label Label1;
    }
}
