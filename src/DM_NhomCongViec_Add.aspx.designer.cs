public partial class Admin_DM_NhomCongViec_Add
{
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.WebControls.TextBox txtMoTa;
}
