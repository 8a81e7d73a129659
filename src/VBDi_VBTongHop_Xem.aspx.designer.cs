public partial class VBDi_VBTongHop_Xem
{
    protected global::System.Web.UI.WebControls.TextBox txtTrichYeu;
    protected global::Telerik.Web.UI.RadComboBox rcbLoaiVanBan;
    protected global::Telerik.Web.UI.RadComboBox rcbLD;
    protected global::System.Web.UI.WebControls.TextBox txtYKien;
    protected global::Telerik.Web.UI.RadAsyncUpload rauFiles;
    protected global::Telerik.Web.UI.RadGrid rgDinhKem;
    protected global::System.Web.UI.WebControls.CheckBox cbCheckAllLXL;
    protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
    protected global::System.Web.UI.WebControls.CheckBox cbCheckAllCDVNC;
    protected global::Telerik.Web.UI.RadTreeView rtvCacDonViNgoaiCuc;
}
