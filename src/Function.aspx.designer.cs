public partial class Admin_DM_Function
{
    protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
    protected global::System.Web.UI.WebControls.TextBox txtSearchKey;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::System.Web.UI.WebControls.LinkButton hlXoa;
    protected global::Telerik.Web.UI.RadGrid RadGrid1;
}
