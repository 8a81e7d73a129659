namespace VOfficeProject.VBDi
{
    public partial class TrinhLDPhong_ThemMoi
    {
        protected global::Telerik.Web.UI.RadSplitter Radsplitter3;
        protected global::Telerik.Web.UI.RadPane Radpane1;
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::Telerik.Web.UI.RadPane Radpane2;
        protected global::System.Web.UI.WebControls.CheckBox chkIsTraLoiCongVan;
        protected global::System.Web.UI.WebControls.TextBox txtTraLoiCongVan;
        protected global::System.Web.UI.WebControls.HiddenField hdTraLoiCongVanList;
        protected global::System.Web.UI.WebControls.HiddenField hdTraLoiCongVanListOld;
        protected global::System.Web.UI.WebControls.TextBox txtTrichYeu;
        protected global::Telerik.Web.UI.RadComboBox rcbLoaiVanBan;
        protected global::Telerik.Web.UI.RadComboBox rcbCapKy;
        protected global::Telerik.Web.UI.RadComboBox rcbPhongSoanThao;
        protected global::Telerik.Web.UI.RadComboBox rcbLD;
        protected global::System.Web.UI.WebControls.TextBox txtYKien;
        protected global::Telerik.Web.UI.RadAsyncUpload rauFiles;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::Telerik.Web.UI.RadComboBox rcbLDP;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
    }
}
