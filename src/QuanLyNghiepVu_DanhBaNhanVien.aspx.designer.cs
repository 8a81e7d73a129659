public partial class QuanLyNghiepVu_DanhBaNhanVien
{
    protected global::System.Web.UI.WebControls.LinkButton hlXoa;
    protected global::System.Web.UI.WebControls.TextBox txtSearchKey;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
    protected global::Telerik.Web.UI.RadGrid RadGrid1;
}
