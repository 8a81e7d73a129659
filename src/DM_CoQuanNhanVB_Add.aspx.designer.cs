public partial class Admin_DM_CoQuanNhanVB_Add
{
    protected global::System.Web.UI.WebControls.CheckBox cbTrangThai;
    protected global::Telerik.Web.UI.RadComboBox rcbDonViCha;
    protected global::Telerik.Web.UI.RadComboBox rcbTinhThanh;
    protected global::System.Web.UI.WebControls.TextBox txtDienThoai;
    protected global::System.Web.UI.WebControls.TextBox txtEmail;
    protected global::System.Web.UI.WebControls.TextBox txtFax;
    protected global::System.Web.UI.WebControls.TextBox txtMa;
    protected global::System.Web.UI.WebControls.TextBox txtMoTa;
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.WebControls.TextBox txtTenNguoiLienHe;
    protected global::System.Web.UI.WebControls.TextBox txtThuTu;
    protected global::System.Web.UI.WebControls.TextBox txtWebsite;
}
