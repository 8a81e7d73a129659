public partial class Admin_Groups_Detail
{
    protected global::System.Web.UI.WebControls.TextBox txtDesciption;
    protected global::System.Web.UI.WebControls.TextBox txtName;
}
