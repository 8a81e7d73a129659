public partial class Admin_DM_PhongBan_Add
{
    protected global::System.Web.UI.WebControls.CheckBox cbIsDang;
    protected global::System.Web.UI.WebControls.CheckBox cbTrangThai;
    protected global::System.Web.UI.WebControls.Label lblStatus;
    protected global::Telerik.Web.UI.RadComboBox rcbPhongBanCha;
    protected global::Telerik.Web.UI.RadComboBox rcbTruongPhong;
    protected global::Telerik.Web.UI.RadComboBox rcbUuTienKyVBDi;
    protected global::System.Web.UI.WebControls.TextBox txtDienThoai;
    protected global::System.Web.UI.WebControls.TextBox txtEmail;
    protected global::System.Web.UI.WebControls.TextBox txtFax;
    protected global::System.Web.UI.WebControls.TextBox txtMa;
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.WebControls.TextBox txtThuTu;
    protected global::System.Web.UI.WebControls.TextBox txtWebsite;
}
