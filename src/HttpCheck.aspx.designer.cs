namespace FenraTo.Web
{
    public partial class HttpCheck
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.TextBox proxyip;

        protected global::System.Web.UI.WebControls.TextBox proxyport;

        protected global::System.Web.UI.WebControls.TextBox ApiUrl;

        protected global::System.Web.UI.WebControls.TextBox ZipFile;

        protected global::System.Web.UI.WebControls.Button Submit;
    }
}
