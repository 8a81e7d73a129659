public partial class ChangePassword
{
    protected global::System.Web.UI.WebControls.Label lblStatus;
    protected global::System.Web.UI.WebControls.TextBox txtNewPassword;
    protected global::System.Web.UI.WebControls.TextBox txtNewPasswordComfirm;
    protected global::System.Web.UI.WebControls.TextBox txtPassword;
}
