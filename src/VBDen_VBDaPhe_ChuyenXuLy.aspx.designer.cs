public partial class VBDen_VBDaPhe_ChuyenXuLy
{
    protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
    protected global::System.Web.UI.WebControls.LinkButton hlCNLXL;
    protected global::System.Web.UI.WebControls.Label lblStatus;
    protected global::System.Web.UI.WebControls.RadioButtonList rbIsDang;
    protected global::System.Web.UI.WebControls.TextBox txtSoVanBanDen;
    protected global::System.Web.UI.WebControls.TextBox txtSoVanBanGoc;
    protected global::Telerik.Web.UI.RadDatePicker rdpNgayBanHanh;
    protected global::Telerik.Web.UI.RadAutoCompleteBox racNoiGui;
    protected global::Telerik.Web.UI.RadDatePicker rdpHanXuLy;
    protected global::Telerik.Web.UI.RadComboBox rcbLoaiVanBan;
    protected global::System.Web.UI.WebControls.TextBox txtTrichYeu;
    protected global::System.Web.UI.WebControls.TextBox txtNguoiKy;
    protected global::System.Web.UI.WebControls.TextBox txtChucDanh;
    protected global::System.Web.UI.WebControls.RadioButtonList rblMucMat;
    protected global::System.Web.UI.WebControls.RadioButtonList rblMucKhan;
    protected global::Telerik.Web.UI.RadAsyncUpload rauFiles;
    protected global::Telerik.Web.UI.RadGrid rgDinhKem;
    protected global::Telerik.Web.UI.RadComboBox rcbLD;
    protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
}
