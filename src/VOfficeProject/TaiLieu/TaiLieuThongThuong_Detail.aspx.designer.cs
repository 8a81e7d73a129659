namespace VOfficeProject.TaiLieu
{
    public partial class TaiLieuThongThuong_Detail
    {
        protected Telerik.Web.UI.RadSplitter Radsplitter3;
        protected Telerik.Web.UI.RadPane Radpane1;
        protected System.Web.UI.WebControls.LinkButton hlSubmit;
        protected Telerik.Web.UI.RadPane Radpane2;
        protected System.Web.UI.WebControls.TextBox txtTenTaiLieu;
        protected Telerik.Web.UI.RadComboBox rcbLinhVuc;
        protected System.Web.UI.WebControls.CheckBox cbCheckAllLXL;
        protected Telerik.Web.UI.RadTreeView rtvLuongXuLy;
        protected System.Web.UI.WebControls.TextBox txtTrichYeu;
        protected Telerik.Web.UI.RadAsyncUpload rauFiles;
        protected Telerik.Web.UI.RadGrid rgDinhKem;
        protected Telerik.Web.UI.RadEditor reNoiDung;
        protected System.Web.UI.WebControls.Label lblStatus;
    }
}
