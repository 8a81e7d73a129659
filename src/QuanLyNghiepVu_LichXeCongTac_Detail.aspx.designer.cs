public partial class QuanLyNghiepVu_LichXeCongTac_Detail
{
    protected global::Telerik.Web.UI.RadSplitter Radsplitter3;
    protected global::Telerik.Web.UI.RadPane Radpane1;
    protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
    protected global::Telerik.Web.UI.RadPane Radpane2;
    protected global::System.Web.UI.WebControls.TextBox txtNoiDungHop;
    protected global::Telerik.Web.UI.RadDatePicker rdpBatDau;
    protected global::Telerik.Web.UI.RadComboBox rcbTuNgayGio;
    protected global::Telerik.Web.UI.RadComboBox rcbTuNgayPhut;
    protected global::Telerik.Web.UI.RadDatePicker rdpKetThuc;
    protected global::Telerik.Web.UI.RadComboBox rcbDenNgayGio;
    protected global::Telerik.Web.UI.RadComboBox rcbDenNgayPhut;
    protected global::System.Web.UI.WebControls.TextBox txtDiemDon;
    protected global::System.Web.UI.WebControls.TextBox txtDiemDen;
    protected global::Telerik.Web.UI.RadNumericTextBox rntSoNguoiDi;
    protected global::System.Web.UI.WebControls.TextBox txtMucDich;
    protected global::Telerik.Web.UI.RadComboBox rcbXe;
    protected global::Telerik.Web.UI.RadComboBox rcbLaiXe;
    protected global::System.Web.UI.WebControls.TextBox txtKetQua;
    protected global::Telerik.Web.UI.RadComboBox rcbTrangThai;
    protected global::System.Web.UI.WebControls.CheckBox cbIsMessage;
    protected global::System.Web.UI.WebControls.CheckBox rcbSMS;
    protected global::System.Web.UI.WebControls.CheckBox rcbEmail;
    protected global::System.Web.UI.WebControls.Label lblStatus;
    protected global::System.Web.UI.WebControls.CheckBox cbCheckAllLXL;
    protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
}
