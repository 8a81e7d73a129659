public partial class Admin_DM_KyHieuChamCong_Edit
{
    protected global::System.Web.UI.WebControls.TextBox txtMa;
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.WebControls.TextBox txtMoTa;
}
