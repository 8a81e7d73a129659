namespace VOfficeProject.VBDen
{
    public partial class VBTuDaiDien_CapNhat
    {
        protected global::Telerik.Web.UI.RadSplitter Radsplitter3;
        protected global::Telerik.Web.UI.RadPane Radpane1;
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::Telerik.Web.UI.RadPane Radpane2;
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
        protected global::Telerik.Web.UI.RadComboBox rcbMucMat;
        protected global::Telerik.Web.UI.RadComboBox rcbMucKhan;
        protected global::Telerik.Web.UI.RadAsyncUpload rauFiles;
        protected global::Telerik.Web.UI.RadGrid rgDinhKem;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
    }
}
