public partial class Admin_DM_PhongHop_Detail
{
    protected global::System.Web.UI.WebControls.CheckBox cbTrangThai;
    protected global::System.Web.UI.WebControls.Label lblStatus;
    protected global::System.Web.UI.WebControls.TextBox txtMa;
    protected global::System.Web.UI.WebControls.TextBox txtMoTa;
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.WebControls.TextBox txtThuTu;
}
