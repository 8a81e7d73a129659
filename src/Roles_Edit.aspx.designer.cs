public partial class Admin_Roles_Edit
{
    protected global::System.Web.UI.WebControls.TextBox txtDesciption;
    protected global::System.Web.UI.WebControls.TextBox txtName;
}
