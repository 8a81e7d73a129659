namespace VOfficeProject.VBDen
{
    public partial class VBTuDaiDien_VaoSo
    {
        protected Telerik.Web.UI.RadSplitter Radsplitter3;
        protected Telerik.Web.UI.RadPane Radpane1;
        protected System.Web.UI.WebControls.LinkButton hlSubmit;
        protected Telerik.Web.UI.RadPane Radpane2;
        protected System.Web.UI.WebControls.RadioButtonList rbIsDang;
        protected System.Web.UI.WebControls.TextBox txtSoVanBanDen;
        protected System.Web.UI.WebControls.TextBox txtSoVanBanGoc;
        protected Telerik.Web.UI.RadDatePicker rdpNgayBanHanh;
        protected Telerik.Web.UI.RadAutoCompleteBox racNoiGui;
        protected Telerik.Web.UI.RadDatePicker rdpHanXuLy;
        protected Telerik.Web.UI.RadComboBox rcbLoaiVanBan;
        protected System.Web.UI.WebControls.TextBox txtTrichYeu;
        protected System.Web.UI.WebControls.TextBox txtNguoiKy;
        protected System.Web.UI.WebControls.TextBox txtChucDanh;
        protected Telerik.Web.UI.RadComboBox rcbMucMat;
        protected Telerik.Web.UI.RadComboBox rcbMucKhan;
        protected Telerik.Web.UI.RadAsyncUpload rauFiles;
        protected Telerik.Web.UI.RadGrid rgDinhKem;
        protected System.Web.UI.WebControls.Label lblStatus;
        protected Telerik.Web.UI.RadTreeView rtvLuongXuLy;
    }
}
