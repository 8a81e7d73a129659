namespace VOfficeProject.VBDi
{
    public partial class ChoPhatHanh
    {
        protected global::System.Web.UI.WebControls.HyperLink hlChuyenXuLy;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
        protected global::System.Web.UI.WebControls.LinkButton lnkThuHoi;
        protected global::System.Web.UI.WebControls.TextBox txtSearchKey;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
        protected global::System.Web.UI.WebControls.Label lblNgayKhoiThao;
        protected global::System.Web.UI.WebControls.Label lblLoaiVanBan;
        protected global::System.Web.UI.WebControls.Label lblLanhDao;
        protected global::System.Web.UI.WebControls.Label lblNoiBanHanh;
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        protected global::System.Web.UI.WebControls.Label lblTraLoiVB;
        protected global::System.Web.UI.WebControls.Label lblDinhKem;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
        protected global::Telerik.Web.UI.RadListView rlvYKienXuLy;
        protected global::Telerik.Web.UI.RadListView rlvNhatKy;
    }
}
