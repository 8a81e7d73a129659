namespace VOfficeProject.Mobile.VBDen
{
    public partial class LienThongVaoSo
    {
        protected global::System.Web.UI.WebControls.LinkButton hlSubmit;
        protected global::System.Web.UI.WebControls.LinkButton hlClose;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::System.Web.UI.WebControls.RadioButtonList rbIsDang;
        protected global::System.Web.UI.WebControls.TextBox txtSoVanBanDen;
        protected global::System.Web.UI.WebControls.TextBox txtSoVanBanGoc;
        protected global::Telerik.Web.UI.RadDatePicker rdpNgayBanHanh;
        protected global::System.Web.UI.WebControls.TextBox txtNoiGui;
        protected global::Telerik.Web.UI.RadDatePicker rdpHanXuLy;
        protected global::Telerik.Web.UI.RadComboBox rcbLoaiVanBan;
        protected global::System.Web.UI.WebControls.TextBox txtTrichYeu;
        protected global::Telerik.Web.UI.RadComboBox rcbMucMat;
        protected global::Telerik.Web.UI.RadComboBox rcbMucKhan;
        protected global::Telerik.Web.UI.RadGrid rgDinhKem;
        protected global::Telerik.Web.UI.RadAsyncUpload rauFiles;
        protected global::System.Web.UI.WebControls.CheckBox cbIsSyncLTB;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
    }
}
