public partial class VBDi_TrinhLDPhong_CapNhat
{
    protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
    protected global::System.Web.UI.WebControls.Label lblStatus;
    protected global::Telerik.Web.UI.RadComboBox rcbLoaiVanBan;
    protected global::Telerik.Web.UI.RadComboBox rcbCapKy;
    protected global::Telerik.Web.UI.RadComboBox rcbPhongSoanThao;
    protected global::Telerik.Web.UI.RadComboBox rcbLD;
    protected global::Telerik.Web.UI.RadComboBox rcbLDP;
    protected global::System.Web.UI.WebControls.TextBox txtTrichYeu;
    protected global::System.Web.UI.WebControls.TextBox txtYKien;
    protected global::System.Web.UI.WebControls.CheckBox chkIsTraLoiCongVan;
    protected global::System.Web.UI.WebControls.TextBox txtTraLoiCongVan;
    protected global::System.Web.UI.WebControls.HiddenField hdTraLoiCongVanList;
    protected global::System.Web.UI.WebControls.HiddenField hdTraLoiCongVanListOld;
    protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
    protected global::Telerik.Web.UI.RadAsyncUpload rauFiles;
    protected global::Telerik.Web.UI.RadGrid rgDinhKem;
}
