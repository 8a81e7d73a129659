public partial class Admin_DM_LoaiVanBan_Edit
{
    protected global::System.Web.UI.WebControls.CheckBox cbTrangThai;
    protected global::Telerik.Web.UI.RadComboBox rcbLieuLoaiVB;
    protected global::Telerik.Web.UI.RadComboBox rcbMoTa;
    protected global::System.Web.UI.WebControls.TextBox txtMa;
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.WebControls.TextBox txtThuTu;
}
