public partial class VBDen_VBDaGiaoXuLy
{
    protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
    protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
    protected global::System.Web.UI.WebControls.LinkButton hlKetThuc;
    protected global::System.Web.UI.WebControls.CheckBox chkUuTienChuaDoc;
    protected global::System.Web.UI.WebControls.TextBox txtSearchKey;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::Telerik.Web.UI.RadGrid RadGrid1;
    protected global::VBDen_wcVBDenNhatKy vDetail;
}
