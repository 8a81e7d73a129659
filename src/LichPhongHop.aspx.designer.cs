public partial class QuanLyNghiepVu_LichPhongHop
{
    protected global::System.Web.UI.WebControls.Panel Panel1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl mnu;
    protected global::System.Web.UI.WebControls.LinkButton lnkThem;
    protected global::System.Web.UI.WebControls.LinkButton lnkSua;
    protected global::System.Web.UI.WebControls.LinkButton lnkXem;
    protected global::System.Web.UI.WebControls.LinkButton hlXoa;
    protected global::System.Web.UI.WebControls.LinkButton hlDuyet;
    protected global::System.Web.UI.WebControls.LinkButton linkShowTheoTuan;
    protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock2;
    protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
    protected global::Telerik.Web.UI.RadWindow LichTuanDialog;
    protected global::Telerik.Web.UI.RadWindow KetXuatDialog;
    protected global::Telerik.Web.UI.RadWindow AddDialog;
    protected global::Telerik.Web.UI.RadWindow SinhNhatWinDialog;
    protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
    protected global::Telerik.Web.UI.RadAjaxLoadingPanel LoadingPanel1;
    protected global::Telerik.Web.UI.RadGrid RadGrid1;
}
