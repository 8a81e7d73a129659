public partial class Admin_Users_Add
{
    protected global::System.Web.UI.WebControls.CheckBox cbIsActive;
    protected global::System.Web.UI.WebControls.CheckBox cbIsPersonal;
    protected global::System.Web.UI.WebControls.CheckBox cbIsUnit;
    protected global::Telerik.Web.UI.RadDatePicker rdpSinhNhat;
    protected global::Telerik.Web.UI.RadListBox rlChucVu;
    protected global::Telerik.Web.UI.RadListBox rlDVTrucThuoc;
    protected global::Telerik.Web.UI.RadListBox rlPhongBan;
    protected global::System.Web.UI.WebControls.TextBox txtDT;
    protected global::System.Web.UI.WebControls.TextBox txtDiaChi;
    protected global::System.Web.UI.WebControls.TextBox txtEmail;
    protected global::System.Web.UI.WebControls.TextBox txtHoDem;
    protected global::System.Web.UI.WebControls.TextBox txtMoTa;
    protected global::System.Web.UI.WebControls.TextBox txtPassword2;
    protected global::System.Web.UI.WebControls.TextBox txtPasword;
    protected global::System.Web.UI.WebControls.TextBox txtTen;
    protected global::System.Web.UI.WebControls.TextBox txtTenNguoiDung;
    protected global::System.Web.UI.WebControls.TextBox txtTenTaiKhoan;
}
