namespace VOfficeProject.TaiLieu
{
    public partial class VanBanPhapQuyDetailUpdate
    {
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock1;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor hlBack;
        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel LoadingPanel1;
        protected global::System.Web.UI.WebControls.RadioButtonList rblHieuLuc;
        protected global::System.Web.UI.WebControls.TextBox txtTenTaiLieu;
        protected global::System.Web.UI.WebControls.TextBox txtSoHieuVB;
        protected global::Telerik.Web.UI.RadDatePicker rdpNgayBanHanh;
        protected global::Telerik.Web.UI.RadDatePicker rdpNgayHieuLuc;
        protected global::Telerik.Web.UI.RadDatePicker rdpNgayHetHieuLuc;
        protected global::Telerik.Web.UI.RadComboBox rcbLinhVuc;
        protected global::Telerik.Web.UI.RadComboBox rcbLoaiVB;
        protected global::Telerik.Web.UI.RadAutoCompleteBox racNoiGui;
        protected global::System.Web.UI.WebControls.TextBox txtNguoiKy;
        protected global::Telerik.Web.UI.RadEditor reNoiDung;
        protected global::Telerik.Web.UI.RadAsyncUpload rauFiles;
        protected global::Telerik.Web.UI.RadGrid rgDinhKem;
        protected global::System.Web.UI.WebControls.CheckBox cbCheckAllLXL;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
        protected global::Telerik.Web.UI.RadGrid rgVanBanLienQuan;
        protected global::System.Web.UI.WebControls.Button btn;
        protected global::System.Web.UI.WebControls.HiddenField Id_VanBanCha;
        protected global::System.Web.UI.WebControls.HiddenField Id_ThongTinLienQuan;
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
        protected global::Telerik.Web.UI.RadWindow RadWindow1;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
    }
}
