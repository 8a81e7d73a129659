namespace VOfficeProject.VBDi
{
    public partial class ChuyenVPTrinhKy
    {
        protected global::System.Web.UI.WebControls.HyperLink hlThemMoi;
        protected global::System.Web.UI.WebControls.HyperLink hlChuyenXuLy;
        protected global::System.Web.UI.WebControls.HyperLink hlChoYKien;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
        protected global::System.Web.UI.WebControls.LinkButton lnkThuHoi;
        protected global::System.Web.UI.WebControls.TextBox txtSearchKey;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock2;
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
        protected global::Telerik.Web.UI.RadWindow AddDialog;
        protected global::Telerik.Web.UI.RadWindow ChoYKienDialog;
        protected global::Telerik.Web.UI.RadWindow ChuyenXuLyDialog;
        protected global::Telerik.Web.UI.RadWindow SinhNhatWinDialog;
        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel LoadingPanel1;
        protected global::Telerik.Web.UI.RadSplitter Radsplitter3;
        protected global::Telerik.Web.UI.RadPane Radpane4;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
        protected global::Telerik.Web.UI.RadSplitBar Radsplitbar4;
        protected global::Telerik.Web.UI.RadPane Radpane5;
        protected global::Telerik.Web.UI.RadSplitter Radsplitter11;
        protected global::Telerik.Web.UI.RadPane Radpane11;
        protected global::Telerik.Web.UI.RadTabStrip RadTabStrip1;
        protected global::Telerik.Web.UI.RadPane Radpane1;
        protected global::Telerik.Web.UI.RadMultiPage RadMultiPage1;
        protected global::Telerik.Web.UI.RadPageView PageView1;
        protected global::System.Web.UI.WebControls.Label lblNgayKhoiThao;
        protected global::System.Web.UI.WebControls.Label lblTraLoiVB;
        protected global::System.Web.UI.WebControls.Label lblLoaiVanBan;
        protected global::System.Web.UI.WebControls.Label lblLanhDao;
        protected global::System.Web.UI.WebControls.Label lblNoiBanHanh;
        protected global::System.Web.UI.WebControls.Label lblTrichYeu;
        protected global::System.Web.UI.WebControls.Label lblDinhKem;
        protected global::Telerik.Web.UI.RadTreeView rtvLuongXuLy;
        protected global::Telerik.Web.UI.RadTreeViewContextMenu PheDuyetContextMenu;
        protected global::Telerik.Web.UI.RadTreeViewContextMenu YKienContextMenu;
        protected global::Telerik.Web.UI.RadPageView RadPageView1;
        protected global::Telerik.Web.UI.RadListView rlvYKienXuLy;
        protected global::Telerik.Web.UI.RadPageView RadPageView2;
        protected global::Telerik.Web.UI.RadListView rlvNhatKy;
    }
}
