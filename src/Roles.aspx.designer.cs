public partial class Admin_Roles
{
    protected global::System.Web.UI.WebControls.LinkButton hlXoa;
    protected global::System.Web.UI.WebControls.TextBox txtSearchKey;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::Telerik.Web.UI.RadCodeBlock RadCodeBlock2;
    protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
    protected global::Telerik.Web.UI.RadWindow AddDialog;
    protected global::Telerik.Web.UI.RadWindow EditDialog;
    protected global::Telerik.Web.UI.RadWindow DetailDialog;
    protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
    protected global::Telerik.Web.UI.RadAjaxLoadingPanel LoadingPanel1;
    protected global::Telerik.Web.UI.RadGrid RadGrid1;
}
