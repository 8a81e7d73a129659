namespace VOfficeProject.VBKetNoiCuc
{
    public partial class VBCucTraLai_CapNhat
    {
        protected global::Telerik.Web.UI.RadSplitter Radsplitter3;
        protected global::Telerik.Web.UI.RadPane Radpane1;
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::Telerik.Web.UI.RadPane Radpane2;
        protected global::System.Web.UI.WebControls.TextBox txtSoVanBanGoc;
        protected global::Telerik.Web.UI.RadDatePicker rdpNgayBanHanh;
        protected global::Telerik.Web.UI.RadComboBox rcbNoiGui;
        protected global::Telerik.Web.UI.RadComboBox rcbLoaiVanBan;
        protected global::System.Web.UI.WebControls.TextBox txtTrichYeu;
        protected global::System.Web.UI.WebControls.TextBox txtNguoiKy;
        protected global::System.Web.UI.WebControls.TextBox txtChucDanh;
        protected global::Telerik.Web.UI.RadComboBox rcbMucMat;
        protected global::Telerik.Web.UI.RadComboBox rcbMucKhan;
        protected global::System.Web.UI.WebControls.CheckBox cbIsMessage;
        protected global::System.Web.UI.WebControls.CheckBox rcbSMS;
        protected global::System.Web.UI.WebControls.CheckBox rcbEmail;
        protected global::Telerik.Web.UI.RadAsyncUpload rauFiles;
        protected global::Telerik.Web.UI.RadCodeBlock rad_block;
        protected global::Telerik.Web.UI.RadGrid rgDinhKem;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
    }
}
