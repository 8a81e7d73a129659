namespace VOfficeProject
{
    public partial class SignIn
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtUserName;
        protected global::System.Web.UI.WebControls.TextBox txtPassword;
        protected global::System.Web.UI.WebControls.Button btnSignIn;
        protected global::System.Web.UI.WebControls.Label lblMessage;
    }
}
