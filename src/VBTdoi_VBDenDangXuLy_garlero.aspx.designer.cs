public partial class VBTdoi_VBDenDangXuLy
{
    protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
    protected global::System.Web.UI.WebControls.TextBox txtSearchKey;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::Telerik.Web.UI.RadGrid RadGrid1;
    protected global::VBDen_wcVBDenNhatKy vDetail;
}
