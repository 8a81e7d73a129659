namespace VOfficeProject.VBNoiBo {
    
    
    public partial class VBMoiNhap_ThemMoi {
        protected global::Telerik.Web.UI.RadSplitter Radsplitter3;
        protected global::Telerik.Web.UI.RadPane Radpane1;
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::Telerik.Web.UI.RadPane Radpane2;
        protected global::System.Web.UI.WebControls.RadioButtonList rbIsDang;
        protected global::System.Web.UI.WebControls.TextBox txtSoVanBanDen;
        protected global::System.Web.UI.WebControls.TextBox txtSoVanBanGoc;
        protected global::Telerik.Web.UI.RadComboBox rcbLoaiSoVB;
        protected global::Telerik.Web.UI.RadDatePicker rdpNgayBanHanh;
        protected global::Telerik.Web.UI.RadComboBox rcbNoiGui;
        protected global::Telerik.Web.UI.RadDatePicker rdpHanXuLy;
        protected global::Telerik.Web.UI.RadComboBox rcbLoaiVanBan;
        protected global::Telerik.Web.UI.RadComboBox rcbNguoiKy;
        protected global::System.Web.UI.WebControls.TextBox txtTrichYeu;
        protected global::System.Web.UI.WebControls.TextBox txtGhiChu;
        protected global::Telerik.Web.UI.RadAsyncUpload rauFiles;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
    }
}
